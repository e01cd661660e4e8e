// Stand-in for the TabTale PSDK (TabTale.Plugins.PSDK): the services the game calls, set up but with no
// ad ever ready, since no ad network can be reached.
using System;

namespace TabTale.Plugins.PSDK
{
	public enum AppLifeCycleResumeState { ALCRS_NONE, ALCRS_NEW_SESSION, ALCRS_RESTART_APP, ALCRS_RESUME }

	public interface IPsdkRewardedAds
	{
		bool IsAdReady();
		bool IsAdPlaying();
		bool ShowAd();
	}

	public interface IPsdkAppLifeCycleManager
	{
		void SetConfigParams(long newSessionTime, long restartTime);
	}

	public class PsdkSingleton<T> where T : class, new()
	{
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}

	public class PsdkStartupListnerService
	{
		public event Action onPsdkReady;
	}

	public class PsdkEventSystem
	{
		public event Action<AppLifeCycleResumeState> onResumeEvent;
	}

	public class PsdkRewardedAdsListnerService : PsdkSingleton<PsdkRewardedAdsListnerService>
	{
		public event Action adWillShowEvent;
		public event Action<bool> adDidClosedWithResultEvent;
		public event Action adIsNotReadyEvent;
		public event Action adIsReadyEvent;
	}

	class NoRewardedAds : IPsdkRewardedAds
	{
		public bool IsAdReady() { return false; }
		public bool IsAdPlaying() { return false; }
		public bool ShowAd() { return false; }
	}

	class LifeCycle : IPsdkAppLifeCycleManager
	{
		public void SetConfigParams(long newSessionTime, long restartTime) { }
	}

	public class PSDKMgr : PsdkSingleton<PSDKMgr>
	{
		readonly IPsdkRewardedAds ads = new NoRewardedAds();
		readonly IPsdkAppLifeCycleManager lifeCycle = new LifeCycle();
		public bool Setup(string config, string language) { Console.WriteLine("PSDK setup (no ads here)"); return true; }
		public IPsdkRewardedAds GetRewardedAdsService() { return ads; }
		public IPsdkAppLifeCycleManager GetAppLifecycleManager() { return lifeCycle; }
		public void AppIsReady() { }
	}
}

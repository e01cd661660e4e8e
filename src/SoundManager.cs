/*
 * Plays sound effects and music through a growing pool of AudioSources on this object, reused by
 * clip name. A source is created on first request, from "_Project/Audio/" plus the name, but only
 * for names listed in clips. Each play raises a counter, and Update flushes idle sources once that
 * counter passes maxAudioClips, unless a pause snapshot is pending. Update also drives lip sync
 * for the clip chosen by PlaySoundWithMouthFlap, turning the clip's output loudness into
 * talkOpenAmount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	
	private string currentMusicName = string.Empty;
	public string mouthFlapSound = string.Empty;
	
	private List<AudioSource> sources = null; // list of audio sources
	
	private Tweener stopMusicTween;
	
	/// <summary>
	/// Seconds since the current mouth-flap clip started, used to time the mouth-hiding windows.
	/// </summary>
	private float mouthFlapTime;
	
	/// <summary>
	/// Default limit; Start replaces it with the "maxAudioClips" setting, which falls back to 25.
	/// </summary>
	private int maxAudioClips = 20;
	
	// LOOKUP MAP OF ALL CLIPS - USED TO SEE IF IT'S IN THE PROPER BUNCH
	public List<string> clips; 
	
	// SAVE THE STATE OF THE AUDIO BEFORE DISABLING
	public List<bool> pausedClips;
	
	
	//------------
	// LIP SYNC
	
	private int audioClipCount = 0;
	/// <summary>
	/// Creates the pool in Awake so that other objects calling PlaySound from their Start find it
	/// ready.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		
		sources = new List<AudioSource>();
		
	}

	void Start () {
		
		maxAudioClips = (int) ParseManager.GetVariable("maxAudioClips", 25);
		
	}
	
	public void PlaySound ( string soundName, float pitch)
	{
		if (soundName != string.Empty)
				{
			// Names containing "RandomRepeat_" play even when sound effects are turned off.
			if (TempVariables.Instance.soundfxOn || (soundName.Contains("RandomRepeat_"))) {
				
				audioClipCount++;
				// Find correct audio source
				foreach (AudioSource source in sources)
				{
					// Reuses the source that already holds this clip and restarts it from 0, which
					// cuts off any playback still in progress.
					if (source.clip.name == soundName)
					{
						source.time = 0;
						// The requested pitch is halved; for example, 2.0 plays at 1.0 and 1.0
						// plays at 0.5.
						source.pitch = pitch / 2.0f;
						source.volume = 1.0f;
						source.loop = false;
						source.Play();
						
						return;
					}
				}
				
				// Names not found in clips are dropped without playing anything.
				for(int i=0; i<clips.Count; i++) {
					if(clips[i] == soundName) {
						
						AudioSource newSource = gameObject.AddComponent<AudioSource>();
						
						newSource.clip = (AudioClip)  UnityEngine.Resources.Load("_Project/Audio/" + soundName);
						
						newSource.pitch = pitch / 2.0f;
						newSource.volume = 1.0f;
						newSource.loop = false;
						
						newSource.Play();
						
						sources.Add(newSource);
						
						break;
					}
				}
			}
		}
	}
	
	public void PlaySound ( string soundName)
	{
		if (soundName != string.Empty)
		{
			if (TempVariables.Instance.soundfxOn || (soundName.Contains("RandomRepeat_"))) {
				
				audioClipCount++;
				// Find correct audio source
				foreach (AudioSource source in sources)
				{
					// "tick" never reuses a source, so each call adds a new source and ticks can
					// overlap.
					if (source.clip.name == soundName && soundName != "tick")
					{
						source.time = 0;
						source.pitch = 1.0f;
						source.volume = 1.0f;
						source.loop = false;
						source.Play();
						
						return;
					}
				}
				
				for(int i=0; i<clips.Count; i++) {
					if(clips[i] == soundName) {
						
						AudioSource newSource = gameObject.AddComponent<AudioSource>();
						newSource.clip = (AudioClip)  UnityEngine.Resources.Load("_Project/Audio/" + soundName);
						
						newSource.pitch = 1.0f;
						newSource.volume = 1.0f;
						newSource.loop = false;
						
						newSource.Play();
						
						sources.Add(newSource);
						break;
					}
				}
			}
		}
	}
	
	public void PlayMusic ( string musicName )
	{
				
		if (musicName != string.Empty && TempVariables.Instance.musicOn) {
			
			audioClipCount++;
			// Stops the previous track before switching currentMusicName to the new one.
			StopMusic(1.0f);
			
			currentMusicName = musicName;
			
			// Find correct audio source
			foreach (AudioSource source in sources)
			{
				if (source.clip.name == musicName)
				{
					source.time = 0;
					source.pitch = 1.0f;
					source.volume = 1.0f;
					source.loop = false;
					source.Play();
					return;
					
				}
			}
			
			for(int i=0; i<clips.Count; i++) {
				if(clips[i] == musicName) {
					AudioSource newSource = gameObject.AddComponent<AudioSource>();
					newSource.clip = (AudioClip) UnityEngine.Resources.Load("_Project/Audio/" + musicName);
					
					newSource.pitch = 1.0f;
					newSource.volume = 1.0f;
					newSource.loop = false;
					
					newSource.Play();
					
					
					sources.Add(newSource);
					break;
				}
			}
			
		}else {
			
			// When music is off or the name is empty, any pending volume tween is killed and the
			// current track is brought back to full volume over 0.25 s.
			if(stopMusicTween != null) {
				
				stopMusicTween.Kill();
				
				foreach (AudioSource source in sources)
				{
					if (source.clip.name == currentMusicName)
					{
						stopMusicTween = HOTween.To(source, 0.25f, new TweenParms().Prop("volume", 1));
					}
				}
				
			}
		}
	}

	public void StopMusic ( float fadeOutTime )
	{
		
		if(currentMusicName != string.Empty) {

			foreach (AudioSource source in sources)
			{
				// Stops the first source playing the current track right away.
				if (source.clip.name == currentMusicName)
				{
					source.Stop();
					return;
				}
			}
			
		}
	}
	
	public void StopSound ( string soundName)
	{
		foreach (AudioSource source in sources)
		{
			// The clip check skips sources that have no clip.
			if(source.clip) {
				if (source.clip.name == soundName && source.isPlaying)
				{
					source.Stop();
				}
			}
		}
	}
	
	public void StopAllSound ()
	{
		foreach (AudioSource source in sources)
		{
			if(source.clip) {
				// Stops every playing source except the current music track.
				if(currentMusicName == string.Empty || source.clip.name != currentMusicName) {
					if (source.isPlaying) source.Stop();
				}
			}
		}
	}

	public bool IsSoundPlaying ( string soundName )
	{
		
		foreach (AudioSource source in sources)
		{
			if(source.clip) {
				if (source.clip.name == soundName && source.isPlaying)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	public void PlaySoundWithMouthFlap(string soundName) {
		
		// Stops the previous mouth-flap clip, so only one voice line drives the mouth at a time.
		StopSound(mouthFlapSound);
		
		mouthFlapSound = soundName;
		
		PlaySound(mouthFlapSound);
		
		mouthFlapTime = 0.0f;
		// Update keeps isTalking set until the clip stops playing.
		TempVariables.Instance.isTalking = true;
		rmsValues = new List<float>();
	}

	private List<float> rmsValues = new List<float>();
	private List<float> average = new List<float>();
	
	public void FadeOutXmasMusic() {
		foreach (AudioSource source in sources)
		{
			if(source.clip) {
				if (source.clip.name == "XmasMusic" && source.isPlaying)
				{
					StopSound("XmasMusic");
					break;
				}
			}
		}
	}
	
	void Update () {
		
		// Sets the ringer flag again every frame.
		SetSilentRinger();

		if(mouthFlapSound != string.Empty) {
			
			if(IsSoundPlaying(mouthFlapSound)) {
				mouthFlapTime += Time.deltaTime;
				
				bool hideMouth = false;
				
				// During these fixed windows of each RandomRepeat clip, the tongue is shown and
				// the mouth is closed; for example, RandomRepeat_2 does this from 1.25 s to 1.75
				// s.
				if(mouthFlapSound == "RandomRepeat_1") {
					if(mouthFlapTime >= 2.7f && mouthFlapTime <= 3.25f) hideMouth = true;
					
				}else if(mouthFlapSound == "RandomRepeat_2") {
					if(mouthFlapTime >= 1.25f && mouthFlapTime <= 1.75f) hideMouth = true;
					
				}else if(mouthFlapSound == "RandomRepeat_3") {
					if(mouthFlapTime >= 3.15f && mouthFlapTime <= 4) hideMouth = true; //(3.15 - 4)
				}
				
				if(hideMouth) {
					MonsterObject.Instance.tongue.SetActive(true);
					TempVariables.Instance.talkOpenAmount = 0f;
				}else {
					MonsterObject.Instance.tongue.SetActive(false);
				
					ManageMouthPlayback();
				}
				
				
					
			}else {
				// Once the clip has ended, the lip-sync state is reset and the tongue is hidden.
				mouthFlapSound = string.Empty;
				TempVariables.Instance.isTalking = false;
				samples = null;
				MonsterObject.Instance.tongue.SetActive(false);
			}
		}
		
		// CHECK HOW MANY AUDIO CLIPS WE HAVE... IF TOO MUCH, FLUSH THEM
		if(audioClipCount > maxAudioClips && pausedClips == null) {
			CleanSources();
		}
	}
	
	//---------
	
	float[] samples; // audio clip sample data 
	float[] spectrum;
	
	private float rmsValue;  // sound level - RMS
	private float fps;       // fps for information
	
	public void PauseAllSounds() {
		
		// Records one flag per source, in pool order, marking which sources were playing and are
		// now paused.
		pausedClips = new List<bool>();
		
		foreach (AudioSource source in sources)
		{
			if (source.clip && source.isPlaying)
			{
				source.Pause();
				pausedClips.Add(true);
			}else {
				pausedClips.Add(false);
			}
		}
	}
	
	public void ResumeAllSounds() {
		
		for(int i=0; i<sources.Count; i++) {
			// Only indexes covered by the snapshot are resumed; sources added after the pause are
			// left alone.
			if(pausedClips != null && i<pausedClips.Count) {
				if(pausedClips[i]) {
					sources[i].Play();
				}
			}
		}
		
		pausedClips = null;
	}
	
	public void SetSilentRinger() {
		
		TempVariables.Instance.hasSetRingerSwitch = true;
		
	}
	
	/// <summary>
	/// Sets the mouth opening from the loudness of the mouth-flap clip's most recent output.
	/// </summary>
	private void ManageMouthPlayback () {
		AudioSource aS =null;
		
		foreach (AudioSource source in sources)
		{
			if (source.clip && source.clip.name == mouthFlapSound)
			{
				aS = source;
				samples = new float[aS.timeSamples]; // initialize the samples array size
        		spectrum = new float[aS.timeSamples]; // initialize the spectrum array size
				break;
			}
		}

       	float rmsSum = 0;
		int numArrayElements = 40;
		samples = new float[numArrayElements];
        // Reads the latest 40 output samples from channel 0; for example, samples that all equal
        // ±0.05 give an RMS of 0.05.
        aS.GetOutputData(samples, 0); // fill array with samples
        for (int i = 0; i < numArrayElements; i++)
        {
            rmsSum += samples[i]*samples[i]; // sum squared samples
        }
        // rms = square root of average
        rmsValue = Mathf.Sqrt(rmsSum / numArrayElements); 

		// Clamped to 0.04, so the 0.05 example opens the mouth to 0.04.
		TempVariables.Instance.talkOpenAmount = Mathf.Clamp(rmsValue, 0f, 0.04f);
	}
	
	private void CleanSources() {
		List<AudioSource> keepSources = new List<AudioSource>();
		// Walks backward, so removing entries doesn't shift the positions still to be visited.
		for(int i=sources.Count-1; i>=0; i--) {
			if(!(sources[i] as AudioSource).isPlaying) {
				// Idle sources release their clip asset and are destroyed; playing sources stay in
				// the pool.
				Resources.UnloadAsset(sources[i].clip);
				sources[i].clip = null;
				GameObject.Destroy(sources[i].clip);
				Destroy(sources[i]);
				sources.Remove(sources[i]);
				
			}else {
				keepSources.Add(sources[i]);
			}
		}
		
		Resources.UnloadUnusedAssets();
		
		// Resets the counter, so the next flush happens only after more than maxAudioClips further
		// plays.
		audioClipCount = 0;
	}
	
}

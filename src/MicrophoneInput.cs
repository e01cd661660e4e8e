/*
 * Listens to the microphone through a muted, looping 10-second clip and turns speech into
 * pitched-up playback. Each frame it takes the RMS loudness and keeps a rolling baseline of up to
 * 15 readings. Loudness above the baseline plus the threshold for 0.15 seconds, while the monster
 * idles at home, starts a recording on a new clip. Recording ends after 10 seconds, 0.5 seconds of
 * quiet, or a tap, which discards it. Playback first plays the clip section before recording began
 * and then the recording, while RMS drives the mouth. playbackTime above zero selects the playback
 * branch, and isRecording selects the recording branch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MicrophoneInput : MonoBehaviour 
{
	[HideInInspector]
	public static MicrophoneInput inst ;
	
	//Settings
	const int qSamples = 1024; // array size
	const float maxRecTime = 10.0f; // 10 sec length recording

	const string micName = "Built-in Microphone";

	//Audio stuff
	AudioClip clip;
	AudioClip starterClip;
	AudioClip recordedClip;
	AudioSource audioSource;
	
	float[] samples;
	float[] spectrum;
	float rmsValue;
	float fps;
	float loudness;
	
	List<float> rmsValues = new List<float>();
	List<float> average = new List<float>();
	
	int minFreq ;
	int maxFreq;
	
	float startTime;
	float endTime;
	float recordedEndTime;
	
	float quietFrameTime;
	float loudFrameTime;
	
	float recordingStartVolume =0;
	
	//Ints & Floats
	public float threshold = 0.7f;
	float recTime = 0.0f;
	float playbackTime = 0f;
	float totalPlaybackTime = 0f;
	
	bool toInterrupt = false;
	
	//Bools
	
	bool isBeingRude = false;
	bool isRecording = false;
	
	bool playingFirstPart = false;
	
	public const float sensitivity = 100;
	int loudnessZeroCount = 0;
	int useFreq = 52000;

	
	void Start()
	{
		if (audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource>();
		inst = this;
		// The sample rate is the midpoint of the device range, for example 8000 and 48000 give
		// 28000. When the range reports zero, 52000 is used.
		Microphone.GetDeviceCaps(micName,out minFreq, out maxFreq);
		
		useFreq = (minFreq+maxFreq) / 2;
		if (useFreq == 0) {
			useFreq = 52000;
		}
		
		StartCoroutine(ResetToListen());
		
		samples = new float[qSamples];
		spectrum = new float[qSamples];
		
		// The remote setting replaces the field's default, with 0.5 if it is missing.
		threshold = ParseManager.GetVariable("MicrophoneThreshold",0.5f);

	}
	
	void Update () {
		// Listening and playback are both skipped in dev builds and during the tutorial.
		if(!TempVariables.IsDevBuild && !TempVariables.tutorialActive){

			if (playbackTime > 0 ){
				ManageMouthPlayback2();//Sets open amount

				playbackTime -= Time.deltaTime;

				// The first part ends once playback passes endTime, where recording began; it then
				// switches to the recorded clip from its start.
				if(playingFirstPart){
					if(audioSource.time > endTime){
						audioSource.clip = recordedClip;
						audioSource.time = 0;
						audioSource.Play();
						playingFirstPart = false;
					}
				}
				
				
				// A tap also ends playback, but the achievement is only given when the time runs
				// out.
				if(playbackTime <= 0 || (!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched())){
					if(playbackTime <= 0)
						Achievements.UnlockAchievement(AchievementList.IsThisThingOn);
					StartCoroutine(ResetToListen());
					TempVariables.Instance.isTalking = false;
					playbackTime = 0;
					TempVariables.Instance.talkOpenAmount = 0f;
					playingFirstPart = false;
				}
				
				// When the total playback is at least 0.5 seconds, playback is cut once half of it
				// has passed: with a 4-second total, at 2 seconds remaining. A random repeat line
				// is then played.
				if(toInterrupt){
					//The shut up phase
					if(totalPlaybackTime >= 0.5f && playbackTime/totalPlaybackTime <= 0.5){
						playbackTime = 0;
						audioSource.Stop();
						SoundManager.Instance.PlaySoundWithMouthFlap("RandomRepeat_"+Random.Range(1,4));
						StartCoroutine(ResetToListen());
						
					}
				}
			}else{
                // Scales RMS by 100: an RMS of 0.1 gives a loudness of 10.
                loudness = GetVolume() * sensitivity;
				
				if(!isRecording && playbackTime <= 0 && !TempVariables.Instance.isTalking){
					string anim = MonsterAnimator.Instance.currentAnim;
					if(TempVariables.Instance.currentState == CurrentState.HOME && TopMenu.inst.GetRoom() == Room.Home && loudness > 0f && SoundManager.Instance.mouthFlapSound == string.Empty && average.Count > 0 &&(anim == AnimationCode.Idle || anim == AnimationCode.LookAround || anim == AnimationCode.ShakeLegs)){
						float averageLoudness = average.Average();
						// The baseline plus the threshold is stored so that it also serves as the
						// quiet level during recording.
						if(loudness > averageLoudness+threshold){
							recordingStartVolume = averageLoudness+threshold;
							
							// On the first loud frame, the start point is set 0.25 seconds back in
							// the listen clip, clamped at 0. For example, 3.1 gives 2.85.
							if(loudFrameTime ==0)
								startTime = Mathf.Max (audioSource.time-0.25f,0);
							loudFrameTime += Time.deltaTime;
							if(loudFrameTime >= 0.15f){
								loudFrameTime=0;
								quietFrameTime =0;
								isRecording = true;
								StartRecording();
							}
							loudnessZeroCount = 0;
						}else{
							loudFrameTime=0;
						}
					}else{
						// Readings join the baseline only on frames where the listen conditions
						// fail, including while it is still empty. Zero readings are counted
						// instead.
						if(loudness > 0){
							average.Add(loudness);
							if(average.Count > 15){
								average.RemoveAt(0);
							}
						}else{
							// The count is only reset by a loud frame or here. After ten zero
							// readings, the source is destroyed and Start rebuilds it and restarts
							// listening.
							loudnessZeroCount++;
							if(loudnessZeroCount == 10){
								Destroy(audioSource);
								audioSource = null;
								Start ();
								loudnessZeroCount = 0;
							}
						}
					}
				}else{
					average.Clear();
					recTime-=Time.deltaTime;
					if(recTime <= 0){
						StopRecording();
					}else{
						// Loudness below the level that started the recording, held for 0.5
						// seconds, ends the take.
						if(loudness < recordingStartVolume){
							quietFrameTime+= Time.deltaTime;
							if(quietFrameTime >= 0.5f){
								StopRecording();
							}
						}else{
							quietFrameTime=0;
						}
						if(isRecording && (!TouchManager.Inst.isTouching() && TouchManager.Inst.isTouched())){
							InteruptRecording();

						}
					}
				}
			}
        }
    }
	
	/// <summary>
	/// The microphone is released on pause; on resume, Start sets everything up again.
	/// </summary>
	void OnApplicationPause( bool isPausing )
    {
        if ( isPausing )
        {
            Microphone.End(micName);
        }
        else
        {
            Start();
        }
    }
	
	/// <summary>
	/// Returns the RMS of the 40 newest output samples on channel 0. For example, all samples at
	/// 0.1 give 0.1.
	/// </summary>
	float GetVolume()
	{
		
		float v = 0f;
		int size = 40;
		samples = new float[size];
		audioSource.GetOutputData(samples, 0);
		for (int i = 0; i < size; i++)
		{
			v += samples[i] * samples[i];
		}
		float rmsValue = Mathf.Sqrt(v / size);
		
		return rmsValue;
	}

	public bool GetIsRecording () {
		return isRecording;
	}
	
	/// <summary>
	/// Play waits until the microphone has written data, then the baseline is cleared so it
	/// rebuilds from fresh readings.
	/// </summary>
	IEnumerator ResetToListen () {
		
		audioSource.Stop();
		Microphone.End(micName);
		audioSource.clip = Microphone.Start(micName, true, 10, useFreq);
		audioSource.loop = true;
		audioSource.mute = true;
		audioSource.pitch = 1;
		audioSource.volume = 1;
		while(!(Microphone.GetPosition(micName) > 0)){
			yield return null;
		}
		
		
		audioSource.Play ();
		average.Clear ();
	}
	
    void StartRecording()
    {
        MonsterInteraction.inst.ResetWalkAwayTimer();
		recTime = maxRecTime;
		isRecording = true;
		TempVariables.Instance.isTalking = false;
		fps = 1/Time.deltaTime;

		if(MonsterAnimator.Instance.currentAnim != AnimationCode.ListenLoop)
			MonsterAnimator.Instance.PlayAnim ( AnimationCode.ListenLoop);
		
		// endTime marks where the loud section began in the listen clip. It is never earlier than
		// startTime: for example, time 3.25 and start 2.85 give 3.25.
		endTime = Mathf.Max(audioSource.time,startTime);
		
		// The listen clip is kept here because the source is given a new microphone clip for the
		// recording.
		starterClip = audioSource.clip;

		audioSource.Stop();
		Microphone.End(micName);
		audioSource.clip = Microphone.Start(micName, true, 10, useFreq);
		audioSource.loop = true;
		audioSource.mute = true;
		audioSource.pitch = 1;
		audioSource.volume = 1;
		while(!(Microphone.GetPosition(micName) > 0)){
			
		}
		audioSource.Play ();
    }

	void InteruptRecording () {
		if(MonsterAnimator.Instance.currentAnim == AnimationCode.ListenLoop)
			MonsterAnimator.Instance.PlayAnim ( AnimationCode.Idle );
		TempVariables.Instance.isTalking = false;
		recTime = 0;
		isRecording = false;
		StartCoroutine(ResetToListen());	
	}
    void StopRecording()
    {
		if(isRecording){
			MonsterAnimator.Instance.PlayAnim ( AnimationCode.Idle );
			
			recordedEndTime = audioSource.time;
		    Microphone.End(micName);
			// The elapsed recording time must be read before recTime is zeroed. It is divided by
			// the pitch multiplier, because higher pitch plays faster: 4 seconds at a multiplier
			// of 2 gives 2.
			playbackTime = maxRecTime - recTime;
			
			
			TempVariables.Instance.isTalking = true;
			recTime =0;
			isRecording = false;
			
			if(recTime!=maxRecTime){
				recordedClip = audioSource.clip;
				
				
				audioSource.clip = starterClip;
				audioSource.time = startTime;
				audioSource.loop = false;
				audioSource.mute = false;
				audioSource.pitch = ParseManager.GetVariable("RepeatPitchMultiplier",2);
				playbackTime/= ParseManager.GetVariable("RepeatPitchMultiplier",2);
				totalPlaybackTime = playbackTime;
				audioSource.volume = 1;
				audioSource.Play();
				
				// The int range excludes its upper bound, so with N from settings the chance of an
				// interruption is 1 in N (0 to 4 with the default 5).
				int v = Random.Range(0,(int)ParseManager.GetVariable("OneInValueToInterruptVoiceRecording",5));
				if(v == 1){
					toInterrupt = true;
				}else{
					toInterrupt = false;
				}
				playingFirstPart = true;
			}
		}
		
		
    }
	
	void ManageMouthPlayback2 () {
		
		samples = new float[audioSource.timeSamples];
        spectrum = new float[audioSource.timeSamples];
		
		float v = 0f;
		int size = 40;
		samples = new float[size];
		audioSource.GetOutputData(samples, 0);
		for (int i = 0; i < size; i++)
		{
			v += samples[i] * samples[i];
		}
		float rmsValue = Mathf.Sqrt(v / size);
		
		// Mouth opening is the playback RMS, clamped to between 0 and 0.04.
		TempVariables.Instance.talkOpenAmount = Mathf.Clamp (rmsValue,0,0.04f);
		
	}
	
	private int brokenMicFrames = 0;
}

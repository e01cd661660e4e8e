// Stand-in for the Unity engine's legacy Animation, audio and microphone, headless: clips keep time
// (a missing clip is a blank one-second clip), sources play for their clip's length and hand out the clip's
// samples, and the microphone records the samples of the WAV file the start program names. Nothing sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
		internal bool Loops { get { WrapMode w = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong; } }
	}

	public class Animation : Behaviour, IEnumerable, ITicking, ICloned
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public bool animatePhysics;

		// A clip the object lacks is a blank one-second clip.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState { owner = this, name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}
		void ICloned.Cloned(ICloned original)
		{
			states = new Dictionary<string, AnimationState>();
			foreach (var kv in ((Animation)original).states)
				states[kv.Key] = new AnimationState { owner = this, name = kv.Key, clip = kv.Value.clip, speed = kv.Value.speed, wrapMode = kv.Value.wrapMode, layer = kv.Value.layer };
		}
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

		public bool Play() { return Play(clip != null ? clip.name : states.Keys.FirstOrDefault() ?? "Default"); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			s.weight = 1f;
			if (s.time >= s.length && !s.Loops) s.time = 0;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name, mode); }
		public void Blend(string name, float weight = 1f, float fade = 0.3f) { this[name].enabled = true; }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }
		public void Rewind(string name) { this[name].time = 0; }
		public void Sample() { }

		// A clip that does not loop reaches the end, holds normalizedTime at 1 and stops playing.
		void ITicking.Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (!s.Loops && s.time >= s.length) { s.time = s.length; s.enabled = false; }
			}
		}
	}

	public class AudioClip : Object
	{
		internal float[] data;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		public bool isReadyToPlay { get { return true; } }
		public static AudioClip Create(string name, int samples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = samples, channels = channels, frequency = frequency, data = new float[samples * channels] };
		}
		public bool GetData(float[] target, int offset)
		{
			Microphone.Fill(this);
			for (int i = 0; i < target.Length; i++) target[i] = data.Length == 0 ? 0 : data[(offset * channels + i) % data.Length];
			return true;
		}
		public bool SetData(float[] source, int offset)
		{
			for (int i = 0; i < source.Length && data.Length > 0; i++) data[(offset * channels + i) % data.Length] = source[i];
			return true;
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour, ITicking
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panStereo, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f, spread;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, bypassEffects;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		float position;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public float time
		{
			get { return position; }
			set { position = value; }
		}
		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(position * clip.frequency); }
			set { position = clip == null ? 0 : (float)value / clip.frequency; }
		}
		public void Play() { playing = clip != null; if (position >= Length) position = 0; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float scale) { if (clip == null) clip = c; Play(); }
		public void Stop() { playing = false; position = 0; }
		public void Pause() { playing = false; }
		float Length { get { return clip == null ? 0 : clip.length; } }

		// The samples around the play position, from the clip's data.
		public void GetOutputData(float[] samples, int channel)
		{
			if (clip == null || !playing) { Array.Clear(samples, 0, samples.Length); return; }
			int start = Math.Max(0, timeSamples - samples.Length);
			float[] buf = new float[samples.Length * clip.channels];
			clip.GetData(buf, start);
			for (int i = 0; i < samples.Length; i++) samples[i] = buf[i * clip.channels + Math.Min(channel, clip.channels - 1)] * volume;
		}

		void ITicking.Tick(float dt)
		{
			if (!playing || clip == null) return;
			position += Headless.FrameTime * Math.Abs(pitch);
			if (position >= Length)
			{
				if (loop && Length > 0) position %= Length;
				else { playing = false; position = 0; }
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// The microphone hears the WAV file the start program names (Microphone.Say); silence otherwise.
	public static class Microphone
	{
		static AudioClip recording;
		static float started;
		static int filled;
		static float[] heard = new float[0];
		static int heardRate = 44100;
		static float heardAt;
		public static string[] devices { get { return new[] { "Headless Microphone" }; } }

		public static void Say(string wavFile)
		{
			byte[] b = File.ReadAllBytes(wavFile);
			int channels = BitConverter.ToInt16(b, 22);
			heardRate = BitConverter.ToInt32(b, 24);
			int bits = BitConverter.ToInt16(b, 34);
			int p = 12;
			while (p + 8 <= b.Length && System.Text.Encoding.ASCII.GetString(b, p, 4) != "data") p += 8 + BitConverter.ToInt32(b, p + 4);
			int len = Math.Min(BitConverter.ToInt32(b, p + 4), b.Length - p - 8), step = bits / 8 * channels;
			heard = new float[len / step];
			for (int i = 0; i < heard.Length; i++)
			{
				int o = p + 8 + i * step;
				heard[i] = bits == 16 ? BitConverter.ToInt16(b, o) / 32768f : (b[o] - 128) / 128f;
			}
			heardAt = Time.realtimeSinceStartup;
		}

		public static void GetDeviceCaps(string device, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
		public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
		{
			if (frequency <= 0) frequency = 44100;
			recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
			started = Time.realtimeSinceStartup;
			filled = 0;
			return recording;
		}
		public static void End(string device) { Fill(); recording = null; }
		public static bool IsRecording(string device) { return recording != null; }

		// The record position, one frame ahead so that it is never 0 once recording.
		public static int GetPosition(string device)
		{
			if (recording == null) return 0;
			Fill();
			return (int)((Time.realtimeSinceStartup - started + Headless.FrameTime) * recording.frequency) % recording.samples;
		}

		// The live recording holds what was heard up to now.
		internal static void Fill(AudioClip clip) { if (clip == recording) Fill(); }

		static void Fill()
		{
			if (recording == null) return;
			int f = recording.frequency, n = recording.samples;
			int upTo = (int)((Time.realtimeSinceStartup - started + Headless.FrameTime) * f);
			for (int i = Math.Max(filled, upTo - n); i < upTo; i++)
			{
				float t = started + (float)i / f - heardAt;
				int src = (int)(t * heardRate);
				recording.data[i % n] = src >= 0 && src < heard.Length ? heard[src] : 0f;
			}
			filled = Math.Max(filled, upTo);
		}
	}
}

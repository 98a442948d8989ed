using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. Kept across scene loads, so the music goes on from the
/// home scene into the game. Clips are loaded from Resources at "Sound/" + the key's name; keys
/// named BGM_ are music, the others sound effects.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	/// <summary>
	/// Resources folder of the clips.
	/// </summary>
	private const string SOUND_PATH = "Sound/";

	/// <summary>
	/// Name prefix of the music keys.
	/// </summary>
	private const string BGM_PREFIX = "BGM_";

	private float seVolume = 1f;
	private float bgmVolume = 1f;

	/// <summary>
	/// Loops the music.
	/// </summary>
	private AudioSource bgmSource;

	/// <summary>
	/// Plays the one-shot effects, several at a time.
	/// </summary>
	private AudioSource oneShotSource;

	/// <summary>
	/// One source per effect started with Play, so Stop can end it.
	/// </summary>
	private Dictionary<AudioKey, AudioSource> seSources = new Dictionary<AudioKey, AudioSource>();

	private Dictionary<AudioKey, AudioClip> clips = new Dictionary<AudioKey, AudioClip>();

	/// <summary>
	/// Effect volume, 0 to 1.
	/// </summary>
	public float SE {
		set {
			seVolume = Mathf.Clamp01(value);
			OneShotSource.volume = seVolume;
			foreach (AudioSource source in seSources.Values) {
				source.volume = seVolume;
			}
		}
	}

	/// <summary>
	/// Music volume, 0 to 1.
	/// </summary>
	public float BGM {
		set {
			bgmVolume = Mathf.Clamp01(value);
			BgmSource.volume = bgmVolume;
		}
	}

	private new void Awake()
	{
		// A second SoundManager (the home scene loaded again) removes itself and leaves the kept one
		// playing.
		if (!CheckInstance()) {
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Music loops on the music source, replacing the track playing; the same track already playing
	/// goes on. An effect plays once on its own source.
	/// </summary>
	public void Play(AudioKey key)
	{
		AudioClip clip = GetClip(key);
		if (IsBGM(key)) {
			if (BgmSource.isPlaying && BgmSource.clip == clip) {
				return;
			}
			BgmSource.clip = clip;
			BgmSource.loop = true;
			BgmSource.volume = bgmVolume;
			BgmSource.Play();
		} else {
			AudioSource source = GetSESource(key);
			source.clip = clip;
			source.loop = false;
			source.volume = seVolume;
			source.Play();
		}
	}

	/// <summary>
	/// Stops the track or the effect started with Play.
	/// </summary>
	public void Stop(AudioKey key)
	{
		if (IsBGM(key)) {
			if (BgmSource.clip == GetClip(key)) {
				BgmSource.Stop();
			}
		} else if (seSources.ContainsKey(key)) {
			seSources[key].Stop();
		}
	}

	/// <summary>
	/// Plays the clip once at the effect volume.
	/// </summary>
	public void PlayOneShot(AudioKey key)
	{
		OneShotSource.volume = seVolume;
		OneShotSource.PlayOneShot(GetClip(key));
	}

	/// <summary>
	/// Whether the track, or the effect started with Play, is playing.
	/// </summary>
	public bool IsPlaying(AudioKey key)
	{
		if (IsBGM(key)) {
			return BgmSource.isPlaying && BgmSource.clip == GetClip(key);
		}
		return seSources.ContainsKey(key) && seSources[key].isPlaying;
	}

	private AudioSource BgmSource {
		get {
			if (bgmSource == null) {
				bgmSource = CreateSource();
				bgmSource.volume = bgmVolume;
			}
			return bgmSource;
		}
	}

	private AudioSource OneShotSource {
		get {
			if (oneShotSource == null) {
				oneShotSource = CreateSource();
				oneShotSource.volume = seVolume;
			}
			return oneShotSource;
		}
	}

	private AudioSource GetSESource(AudioKey key)
	{
		if (!seSources.ContainsKey(key)) {
			seSources[key] = CreateSource();
		}
		return seSources[key];
	}

	private AudioSource CreateSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}

	private AudioClip GetClip(AudioKey key)
	{
		if (!clips.ContainsKey(key)) {
			clips[key] = Resources.Load<AudioClip>(SOUND_PATH + key.ToString());
		}
		return clips[key];
	}

	private static bool IsBGM(AudioKey key)
	{
		return key.ToString().StartsWith(BGM_PREFIX);
	}
}

using UnityEngine;

/// <summary>
/// Plays clips on one music channel and three effect channels, the AudioSources of one object made
/// on first use (and made again after a scene load has destroyed it). Volumes run 0-100.
/// </summary>
public static class SoundTool {
	private static GameObject _soundObject;
	private static AudioSource _bgmSource;
	private static AudioSource[] _seSources;

	private static void Init(){
		if(_soundObject != null){
			return;
		}
		_soundObject = new GameObject("SoundTool");
		_bgmSource = _soundObject.AddComponent(typeof(AudioSource)) as AudioSource;
		_seSources = new AudioSource[3];
		for(int i=0; i<3; i++){
			_seSources[i] = _soundObject.AddComponent(typeof(AudioSource)) as AudioSource;
		}
	}

	private static void Play(AudioSource source, AudioClip clip, int volume, float pitch, bool loop){
		source.Stop();
		source.clip = clip;
		source.volume = volume / 100f;
		source.pitch = pitch;
		source.loop = loop;
		source.Play();
	}

	public static void PlaySoundBGM(AudioClip clip, int volume, float pitch, bool loop){
		Init();
		Play(_bgmSource, clip, volume, pitch, loop);
	}

	public static void PlaySoundSE(AudioClip clip, int volume, float pitch, bool loop){
		Init();
		Play(_seSources[0], clip, volume, pitch, loop);
	}

	public static void PlaySoundSE2(AudioClip clip, int volume, float pitch, bool loop){
		Init();
		Play(_seSources[1], clip, volume, pitch, loop);
	}

	public static void PlaySoundSE3(AudioClip clip, int volume, float pitch, bool loop){
		Init();
		Play(_seSources[2], clip, volume, pitch, loop);
	}

	/// <summary>
	/// Stops the music.
	/// </summary>
	public static void StopSound(){
		Init();
		_bgmSource.Stop();
	}

	public static void StopSE(){
		Init();
		for(int i=0; i<3; i++){
			_seSources[i].Stop();
		}
	}

	public static void setVolumeBGM(int volume){
		Init();
		_bgmSource.volume = volume / 100f;
	}

	public static void setVolumeSE(int volume){
		Init();
		for(int i=0; i<3; i++){
			_seSources[i].volume = volume / 100f;
		}
	}
}

/*
 * Keeps one audio controller that survives scene loads, starts looped background music when it
 * starts, and plays music or sound sources only while the matching PlayerPrefs switch reads 0.
 */
using UnityEngine;
using System.Collections;

public class AudioManager :MonoBehaviour
{
	public static AudioManager instance;
	public  AudioClip bgAudio1;
	public  AudioClip bgAudio2;
	public  AudioClip bgAudio3;
	public  AudioClip bgAudio4;
	public  AudioSource bgAudioSource;
	public  AudioSource otherAudioSource;
	public AudioSource winAS;

	private AudioClip[] bgClips;
	public bool stopMusic;
	public bool stopSound;

	void Awake()
	{
		// Each Awake overwrites the static reference, so the most recently awakened copy is the
		// one callers reach.
		instance = this;

	}
	void Start()
	{
		bgClips = new AudioClip[4]{bgAudio1,bgAudio2,bgAudio3,bgAudio4};
		DontDestroyOnLoad(gameObject);
		// This first play does not check the stopMusic preference, unlike PlayBgAudio and
		// PlayMusic.
		bgAudioSource.Play();

		bgAudioSource.loop = true;
	}

	public void PlayBgAudio()
	{
		// An unset key reads as 0, so music plays until the preference is saved as non-zero.
		if(PlayerPrefs.GetInt("stopMusic") == 0)
		{
			bgAudioSource.Play();
		}
	}

	IEnumerator RandomPlayMusic()
	{

		while(!stopMusic)
		{
			bgAudioSource.Play();
			yield return new WaitForSeconds(bgAudioSource.clip.length + 1);
		}
	}	

	public void PlayPlayerAudio(AudioSource adSource)
	{
		if(PlayerPrefs.GetInt("stopSound") == 0)
		{
			adSource.Play();
		}
	}

	public void PlayMusic(AudioSource musicAudioSource)
	{
		if (PlayerPrefs.GetInt ("stopMusic") == 0) 
		{
			musicAudioSource.Play ();
		}
	}
	public void StopBgMusic()
	{
		bgAudioSource.Stop ();
	}
}

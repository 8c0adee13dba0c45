using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music and sound effects of the table, played on audio sources of its own. Keys are Resources
/// paths of the clips, such as "ShowhandSounds/click".
/// </summary>
public static class GAudio {

	static GameObject audioObj;
	static AudioSource bgmSource;
	static AudioSource sfxSource;
	static GAudioRunner runner;
	static float bgmVolume = 1f;
	static float sfxVolume = 1f;
	static Dictionary<string, float> sfxPlayTimes = new Dictionary<string, float>();

	/// <summary>
	/// Runs the music fade; it lives on the audio object.
	/// </summary>
	class GAudioRunner : MonoBehaviour {
	}

	/// <summary>
	/// Creates the audio object on first use, and again when it has been destroyed. It is kept
	/// across scene loads.
	/// </summary>
	static void init()
	{
		if(audioObj != null) return;

		audioObj = new GameObject("_GAudio");
		Object.DontDestroyOnLoad(audioObj);
		bgmSource = audioObj.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.volume = bgmVolume;
		sfxSource = audioObj.AddComponent<AudioSource>();
		sfxSource.volume = sfxVolume;
		runner = audioObj.AddComponent<GAudioRunner>();
		sfxPlayTimes.Clear();
	}

	public static void playBGM(string key)
	{
		init();
		runner.StopAllCoroutines();
		bgmSource.volume = bgmVolume;
		bgmSource.clip = Resources.Load<AudioClip>(key);
		bgmSource.Play();
	}

	/// <summary>
	/// Lowers the music to silence over fadeDuration seconds, then stops it.
	/// </summary>
	public static void stopBGM(float fadeDuration)
	{
		init();
		runner.StopAllCoroutines();
		runner.StartCoroutine(fadeOutBGM(fadeDuration));
	}

	static IEnumerator fadeOutBGM(float duration)
	{
		float from = bgmSource.volume;
		float time = 0;
		while(time < duration)
		{
			time += Time.deltaTime;
			bgmSource.volume = from * Mathf.Max(0f, 1f - time / duration);
			yield return null;
		}
		bgmSource.Stop();
		bgmSource.volume = bgmVolume;
	}

	public static void setBGMVolume(float volume)
	{
		init();
		bgmVolume = volume;
		bgmSource.volume = volume;
	}

	public static void setSFXVolume(float volume)
	{
		init();
		sfxVolume = volume;
		sfxSource.volume = volume;
	}

	public static void playSFX(string key)
	{
		init();
		sfxPlayTimes[key] = Time.time;
		sfxSource.PlayOneShot(Resources.Load<AudioClip>(key));
	}

	/// <summary>
	/// Plays the sound unless the same key was played less than interval seconds ago, for sounds
	/// that tweens fire many times in a row.
	/// </summary>
	public static void playSFX(string key, float interval)
	{
		init();
		float last;
		if(sfxPlayTimes.TryGetValue(key, out last) && Time.time - last < interval) return;
		playSFX(key);
	}
}

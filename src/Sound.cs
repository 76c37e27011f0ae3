/*
 * Caches clips from Resources/Sounds by name and plays them all on one AudioSource, made on the
 * first load and kept across scenes; a clip must be loaded before it is played.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BGM and sound effects, on one AudioSource kept across scenes.
/// </summary>
public class Sound
{
	private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	private static AudioSource source;

	public static void LoadBgm(string name)
	{
		LoadSe (name);
	}

	public static void LoadSe(string name)
	{
		clips [name] = Resources.Load<AudioClip> ("Sounds/" + name);
		if (source == null)
		{
			GameObject go = new GameObject ("Sound");
			Object.DontDestroyOnLoad (go);
			source = go.AddComponent<AudioSource> ();
		}
	}

	public static void PlayBgm(string name, int loops)
	{
		source.clip = clips [name];
		// Only loops == -1 repeats; any other count plays once.
		source.loop = loops == -1;
		source.Play ();
	}

	public static void StopBgm()
	{
		source.Stop ();
	}

	public static void PlaySe(string name)
	{
		source.PlayOneShot (clips [name]);
	}
}

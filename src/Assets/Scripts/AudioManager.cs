/*
 * Creates one shared instance when the class is first used. Sound prefabs are loaded on the first
 * Play of each name and cached, so later calls reuse the same AudioSource. They sit under one root
 * object that survives scene loads. Muting stops every cached sound, and while muted Play and Stop
 * do nothing and IsPlaying reports false.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager{

	static AudioManager instance = new AudioManager ();

	public bool muted;

	private Dictionary<string, GameObject> sounds;

	private GameObject root;

	private AudioManager()
	{
		sounds = new Dictionary<string, GameObject> ();

		root = new GameObject ("audioRoot");
		Object.DontDestroyOnLoad (root);
	}


	public static AudioManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void Play(string sound)
	{
		 if(muted == false)
		{
			if(sounds.ContainsKey(sound) == false)
			{
				// The asset path is "Audio/" plus the name, so Play("jump") loads "Audio/jump";
				// the loaded object needs an AudioSource for the Play call below.
				GameObject clip = (GameObject)Object.Instantiate(Resources.Load ("Audio/"+sound));
				clip.transform.parent = root.transform;
				sounds.Add (sound, clip);
			}

			sounds [sound].GetComponent<AudioSource>().Play();
		}
	}

	public void Stop(string sound)
	{
		if(muted == false && sounds.ContainsKey(sound) == true)
		{
			sounds [sound].GetComponent<AudioSource>().Stop();
		}
	}

	public void Clear()
	{
	}

	public void ToggleMute()
	{
		Instance.muted = !Instance.muted;

		if(instance.muted == true)
		{
			foreach(KeyValuePair<string, GameObject> sound in sounds)
			{
				sound.Value.GetComponent<AudioSource>().Stop();
			}
		}
	}

	public bool IsPlaying(string sound)
	{
		if(muted == false && sounds.ContainsKey(sound) == true)
		{
			return sounds[sound].GetComponent<AudioSource>().isPlaying;
		}

		return false;
	}
}

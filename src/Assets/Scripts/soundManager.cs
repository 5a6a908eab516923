/*
 * Plays a fixed list of audio clips through one AudioSource per clip. setAudios builds a child
 * object named "sounds" holding the sources, in the same order as the sounds array, so a sound's
 * array index is its id for playSound, stopSound and pauseSound. The loop flag splits the sources
 * into two volume groups: looping clips count as background music and the rest as sound effects.
 * Start builds the sources and then plays id 0.
 */
using UnityEngine;

[System.Serializable]
public class sound 
{
	public AudioClip clip;
	public bool loop;
}

[System.Serializable]
public class soundManager : MonoBehaviour
{
	public sound[] sounds;
	private AudioSource[] audioSources;
	
	public virtual void setAudios()
	{
		var soundGo = new GameObject();
		soundGo.transform.parent = transform;
		soundGo.name = "sounds";
		
		// Every other method indexes audioSources, so this must run before any of them.
		audioSources = new AudioSource[sounds.Length];
		for(var i = 0; i < sounds.Length; i++)
		{
			audioSources[i] = (AudioSource)soundGo.AddComponent(typeof(AudioSource));
			audioSources[i].playOnAwake = false;
			audioSources[i].clip = sounds[i].clip;
			audioSources[i].loop = sounds[i].loop;
		}
	}
	
	/// <summary>
	/// v is a percentage: 50 becomes volume 0.5. Only non-looping sources are changed.
	/// </summary>
	public virtual void setSoundVol(int v)
	{
		Debug.Log("사운드 볼륨 : " + v);
		for(var i = 0; i < sounds.Length; i++)
		{
			if(!audioSources[i].loop)
			{
				audioSources[i].volume = v * 0.01f;
			}
		}
	}
	
	/// <summary>
	/// Same percentage scale as setSoundVol, but only looping sources are changed.
	/// </summary>
	public virtual void setBgmVol(int v)
	{
		Debug.Log("배경음 볼륨 : " + v);
		for(var i = 0; i < sounds.Length; i++)
		{
			if(audioSources[i].loop)
			{
				audioSources[i].volume = v * 0.01f;
			}
		}
	}
	
	public virtual void soundPause(bool b)
	{
		for(var i = 0; i < sounds.Length; i++)
		{
			if(b)
			{
				audioSources[i].Pause();
			}
			else
			{
				audioSources[i].UnPause();
			}
		}
	}
	
	public virtual void playSound(int id)
	{
		audioSources[id].Play();
	}
	
	public virtual void stopSound(int id)
	{
		audioSources[id].Stop();
	}
	
	public virtual void pauseSound(int id)
	{
		audioSources[id].Pause();
	}
	
	public virtual void Start ()
	{
		setAudios();
		// Needs at least one entry in sounds, or index 0 is out of range.
		playSound(0);
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
}

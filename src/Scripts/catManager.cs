/*
 * Plays or cross-fades named clips on the object's Animation, records the clip name in curAniClip,
 * and shows or hides the child magnetEffect.
 */
using UnityEngine;

[System.Serializable]
public class catManager : MonoBehaviour
{
	public string curAniClip;
	
	public virtual void aniPlay (string clipName)
	{
		curAniClip = clipName;
		GetComponent<Animation>().Play(clipName);
	}
	
	public virtual void aniCrossFade (string clipName, float fadeLength)
	{
		curAniClip = clipName;
		GetComponent<Animation>().CrossFade(clipName, fadeLength);
	}
	
	public virtual void activeMagnetEffect (bool b)
	{
		transform.Find("magnetEffect").gameObject.SetActive(b);
	}
}

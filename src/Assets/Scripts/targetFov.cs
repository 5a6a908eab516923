/*
 * Eases mainCam's field of view to a target over a set time. It uses the same sine ease-out as the
 * transform animator: fovAni records the start, the target and the time, and Update interpolates,
 * then snaps and sets aniEnd. mainCam is assigned by Main, which finds the object named "mainCam",
 * and every other method reads it.
 */
using UnityEngine;

[System.Serializable]
public class targetFov : MonoBehaviour
{
	public Camera mainCam;
	
	float aniStartTime;
	bool aniFov;
	float startFov;
	float endFov;
	float aniSpeed;
	
	public bool aniEnd;
	
	public targetFov()
	{
		aniEnd = true;
	}
	
	public virtual void fovAni (float tFov, float speed)
	{
		aniEnd = false;
		aniFov = false;
		
		// A target equal to the current view leaves the camera untouched, but aniEnd still goes
		// false until the time has elapsed.
		if(tFov != mainCam.fieldOfView)
		{
			aniFov = true;
		}
		
		startFov = mainCam.fieldOfView;
		
		endFov = tFov;
		
		aniSpeed = speed;
		
		aniStartTime = Time.time;
	}
	
	public virtual void Start ()
	{
		startFov = mainCam.fieldOfView;
		endFov = mainCam.fieldOfView;
	}
	
	public virtual void Update ()
	{
		if(Time.time < aniStartTime + aniSpeed)
		{
			if(aniFov)
			{
				mainCam.fieldOfView = startFov + (endFov - startFov) * Mathf.Sin((Time.time - aniStartTime) / aniSpeed * Mathf.Asin(1));
			}
		}
		else
		{
			if(!aniEnd)
			{
				if(aniFov)
				{
					mainCam.fieldOfView = endFov;
					aniFov = false;
				}
				
				aniEnd = true;
			}
		}
	}
	
	public virtual void Main ()
	{
		mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
	}
}

using UnityEngine;

[System.Serializable]
public class targetFov : MonoBehaviour
{
	public Camera mainCam;
	
	float aniStartTime;
	bool aniFov;
	float startFov;
	float ba;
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
		
		if(tFov != mainCam.fieldOfView)
		{
			aniFov = true;
		}
		
		startFov = mainCam.fieldOfView;
		
		ba = tFov;
		
		aniSpeed = speed;
		
		aniStartTime = Time.time;
	}
	
	public virtual void Start ()
	{
		startFov = mainCam.fieldOfView;
		ba = mainCam.fieldOfView;
	}
	
	public virtual void Update ()
	{
		if(Time.time < aniStartTime + aniSpeed)
		{
			if(aniFov)
			{
				mainCam.fieldOfView = startFov + (ba - startFov) * Mathf.Sin((Time.time - aniStartTime) / aniSpeed * Mathf.Asin(1));
			}
		}
		else
		{
			if(!aniEnd)
			{
				if(aniFov)
				{
					mainCam.fieldOfView = ba;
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

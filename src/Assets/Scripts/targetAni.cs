/*
 * Eases this object's local position, Euler angles and scale from their current values to targets
 * over a set time. A call to ani records the start and target values and the start time. Each
 * Update then interpolates with a sine ease-out, factor sin(p·π/2) for progress p from 0 to 1, so
 * at half time the object is about 70.7% of the way there. When the time is up, the first Update
 * snaps every animated part to its target and sets aniEnd, which other scripts can poll. Angles
 * are kept in currentAngle in the range -180 to 180 and are chosen to take the shorter way round.
 */
using UnityEngine;

[System.Serializable]
public class targetAni : MonoBehaviour
{
	float aniStartTime;
	bool aniPos;
	bool aniAngle;
	bool aniScale;
	
	Vector3 startPos;
	Vector3 startAngle;
	Vector3 startScale;
	
	/// <summary>
	/// Tracked angle in the range -180 to 180. It is used as the start of the next rotation instead
	/// of re-reading localEulerAngles, which reports 0 to 360.
	/// </summary>
	public Vector3 currentAngle;
	
	Vector3 targetPos;
	public Vector3 targetAngle;
	
	Vector3 targetScale;
	
	float aniSpeed;
	
	public bool aniEnd;
	
	public targetAni()
	{
		aniEnd = true;
	}

	public virtual void ani (Vector3 tPos, Vector3 tAngle, Vector3 tScale, float speed)
	{
		aniEnd = false;
		aniPos = false;
		aniAngle = false;
		aniScale = false;
		
		// Only parts that differ from their target are animated. The angle check compares against
		// the raw 0 to 360 Euler values.
		if(tPos != transform.localPosition)
		{
			aniPos = true;
		}
		if(tAngle != transform.localEulerAngles)
		{
			aniAngle = true;
		}
		if(tScale != transform.localScale)
		{
			aniScale = true;
		}
		
		targetAngle = tAngle;
		if(targetAngle.x > 180)
		{
			targetAngle.x -= 360;
		}
		if(targetAngle.y > 180)
		{
			targetAngle.y -= 360;
		}
		if(targetAngle.z > 180)
		{
			targetAngle.z -= 360;
		}
		
		startPos = transform.localPosition;
		startAngle = currentAngle;
		startScale = transform.localScale;
		
		targetPos = tPos;
		targetScale = tScale;
		
		// Shorter-path choice: from 170 toward 200, the target first becomes -160, a difference of
		// -330. Adding 360 gives 200 and a difference of 30, so the object turns 30° instead of
		// 330°.
		if(Mathf.Abs(targetAngle.x - startAngle.x - 360) < Mathf.Abs(targetAngle.x - startAngle.x))
		{
			targetAngle.x -= 360;
		}
		else if(Mathf.Abs(targetAngle.x - startAngle.x + 360) < Mathf.Abs(targetAngle.x - startAngle.x))
		{
			targetAngle.x += 360;
		}
		if(Mathf.Abs(targetAngle.y - startAngle.y - 360) < Mathf.Abs(targetAngle.y - startAngle.y))
		{
			targetAngle.y -= 360;
		}
		else if(Mathf.Abs(targetAngle.y - startAngle.y + 360) < Mathf.Abs(targetAngle.y - startAngle.y))
		{
			targetAngle.y += 360;
		}
		if(Mathf.Abs(targetAngle.z - startAngle.z - 360) < Mathf.Abs(targetAngle.z - startAngle.z))
		{
			targetAngle.z -= 360;
		}
		else if(Mathf.Abs(targetAngle.z - startAngle.z + 360) < Mathf.Abs(targetAngle.z - startAngle.z))
		{
			targetAngle.z += 360;
		}
		
		aniSpeed = speed;
		
		aniStartTime = Time.time;
	}

	public virtual void Start ()
	{
		currentAngle = transform.localEulerAngles;
		
		if(currentAngle.x > 180)
		{
			currentAngle.x -= 360;
		}
		if(currentAngle.y > 180)
		{
			currentAngle.y -= 360;
		}
		if(currentAngle.z > 180)
		{
			currentAngle.z -= 360;
		}
		
		startPos = transform.localPosition;
		startAngle = transform.localEulerAngles;
		startScale = transform.localScale;
		
		targetPos = transform.localPosition;
		targetAngle = transform.localEulerAngles;
		targetScale = transform.localScale;
	}
	
	public virtual void Update ()
	{
		// Before any call to ani, aniStartTime and aniSpeed are both 0, so this is false. aniEnd
		// starts true, so nothing is touched.
		if(Time.time < aniStartTime + aniSpeed)
		{
			if(aniPos)
			{
				// Mathf.Asin(1) is π/2. At elapsed time equal to aniSpeed the factor reaches 1.
				transform.localPosition = startPos + (targetPos - startPos) * Mathf.Sin((Time.time - aniStartTime) / aniSpeed * Mathf.Asin(1));
			}
			if(aniAngle)
			{
				currentAngle = startAngle + (targetAngle - startAngle) * Mathf.Sin((Time.time - aniStartTime) / aniSpeed * Mathf.Asin(1));
				transform.localEulerAngles = currentAngle;
			}
			if(aniScale)
			{
				transform.localScale = startScale + (targetScale - startScale) * Mathf.Sin((Time.time - aniStartTime) / aniSpeed * Mathf.Asin(1));
			}
		}
		else
		{
			// This branch runs once per animation. It snaps to the exact target, because the last
			// eased frame usually stops short of it.
			if(!aniEnd)
			{
				if(aniPos)
				{
					transform.localPosition = targetPos;
					aniPos = false;
				}
				if(aniAngle)
				{
					transform.localEulerAngles = targetAngle;
					currentAngle = targetAngle;
					aniAngle = false;
				}
				if(aniScale)
				{
					transform.localScale = targetScale;
					aniScale = false;
				}
				
				aniEnd = true;
			}
		}
	}
}

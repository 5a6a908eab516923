/*
 * Eases the bird's x position and x-axis angle each frame toward that frame's targetReciver goal,
 * or else toward the cat's x and -mapPivotAngle.
 */
using UnityEngine;

[System.Serializable]
public class birdRoot : MonoBehaviour
{
	public GameObject controlPoint;
	public Transform bird;
	public float mapPivotAngle;
	
	playManager playMgr;
	bool hasTarget;
	Vector2 target;
	float angle;
	
	//컨트롤 타일 (열, 각도)
	public virtual void targetReciver (float x, float a)
	{
		target = new Vector2(x, a);
		hasTarget = true;
	}
	
	public virtual void Update ()
	{
		//목표가 없으면 캣 옆으로 돌아감
		Vector2 goal = hasTarget ? target : new Vector2(playMgr.catPos.x, -mapPivotAngle);
		float k = 1 / (1 + 0.1f / Time.deltaTime);
		// Wraps the gap into -180..180: goal 350 with angle 10 gives -20, so it turns the short
		// way; k is 1/7 at 1/60 s.
		float d = ((goal.y - angle) % 360 + 540) % 360 - 180;
		angle += d * k;
		Vector3 v = transform.localPosition;
		v.x += (goal.x - v.x) * k;
		transform.localPosition = v;
		transform.localEulerAngles = new Vector3(angle, 0, 0);
		hasTarget = false;
	}
	
	public virtual void Main ()
	{
		playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
	}
}

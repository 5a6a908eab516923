/*
 * Shows the play manager's current distance with an "m" suffix in this object's TextMesh, and
 * updates it every frame.
 */
using UnityEngine;
using System;
[Serializable]
public class uiTextDistance : MonoBehaviour
{
	public playManager playMgr;

	public TextMesh tm;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		tm.text = playMgr.currentDistance + "m";
	}

	public virtual void Main()
	{
		playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
		tm = (TextMesh)GetComponent(typeof(TextMesh));
	}
}

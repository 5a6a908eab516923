/*
 * Spawns, animates and recycles copies of orgObj as camera-facing particles. createParticle reuses
 * a pooled inactive copy or instantiates one under particlesParent, randomizes its lifetime, angle
 * and speed, and adds it to the live list. Update spawns at intervals while on, or one burst when
 * on turns true, then pools expired particles and scales, rotates and advances the rest.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class litePartcleEmitter : MonoBehaviour
{
	public GameObject orgObj;

	public bool on;

	private bool prevOn;

	public float particlesCreateInterval;

	public float particlesLifeDurationMin;

	public float particlesLifeDurationMax;

	public Vector3 particlesScaleMin;

	public Vector3 particlesScaleMax;

	public Vector3 particlesAngleMin;

	public Vector3 particlesAngleMax;

	public float particlesAngleSpeedMin;

	public float particlesAngleSpeedMax;

	public float particlesStartPos;

	private UnityScript.Lang.Array particlesArr;

	/// <summary>
	/// Pool of deactivated particles; createParticle takes from its end before instantiating.
	/// </summary>
	private UnityScript.Lang.Array recycleParticlesArr;

	private GameObject particlesParent;

	private float nextCreateParticleTime;

	private particleData pd;

	private float pdCurrentTime;

	public createTypes createType;

	public int createParticleCount;

	public int maxParticleCount;

	public litePartcleEmitter()
	{
		particlesCreateInterval = 0.016f;
		particlesLifeDurationMin = 0.5f;
		particlesLifeDurationMax = 1f;
		particlesScaleMin = new Vector3(0f, 0f, 0f);
		particlesScaleMax = new Vector3(1f, 1f, 1f);
		particlesAngleMin = new Vector3(-20f, -20f, 0f);
		particlesAngleMax = new Vector3(0f, 20f, 0f);
		particlesAngleSpeedMin = 5f;
		particlesAngleSpeedMax = 10f;
		particlesArr = new UnityScript.Lang.Array();
		recycleParticlesArr = new UnityScript.Lang.Array();
		createParticleCount = 1;
		maxParticleCount = 40;
	}

	/// <summary>
	/// Rebuilds the mesh from the untouched original vertices each call, so repeated scaling never
	/// compounds.
	/// </summary>
	public virtual void scaleParticle(particleData pd, Vector3 scaleValue)
	{
		for (int i = 0; i < pd.orgMeshVertices.Length; i++)
		{
			pd.meshVertices[i].x = pd.orgMeshVertices[i].x * scaleValue.x;
			pd.meshVertices[i].y = pd.orgMeshVertices[i].y * scaleValue.y;
			pd.meshVertices[i].z = pd.orgMeshVertices[i].z * scaleValue.z;
		}
		pd.mesh.vertices = pd.meshVertices;
	}

	public virtual void active(bool b)
	{
		if (b)
		{
			on = true;
		}
		else
		{
			on = false;
		}
	}

	public virtual void createParticle()
	{
		// At the cap no particle is made, so a burst may create fewer than asked.
		if (particlesArr.length >= maxParticleCount)
		{
			return;
		}
		particleData particleData = null;
		if (recycleParticlesArr.length == 0)
		{
			particleData = new particleData();
			particleData.obj = (GameObject)UnityEngine.Object.Instantiate(orgObj, this.transform.position, this.transform.rotation);
			particleData.obj.AddComponent<litePartcleLookAtCam>();
			particleData.obj.transform.parent = particlesParent.transform;
			if (particleData.obj.GetComponent(typeof(MeshFilter)))
			{
				particleData.mesh = ((MeshFilter)particleData.obj.GetComponent(typeof(MeshFilter))).mesh;
				// Original vertices stay as the scaling base; the second array is the working
				// buffer written back to the mesh.
				particleData.orgMeshVertices = particleData.mesh.vertices;
				particleData.meshVertices = particleData.mesh.vertices;
			}
			particleData.obj.active = true;
		}
		else
		{
			particleData = (particleData)recycleParticlesArr[recycleParticlesArr.length - 1];
			recycleParticlesArr.pop();
			particleData.obj.active = true;
			// Only position is reset on reuse; rotation stays as it was set when the particle
			// expired.
			particleData.obj.transform.position = this.transform.position;
		}
		particleData.startTime = Time.time;
		// Each random value lies between its min and max, e.g. a life of 0.5 to 1 second by
		// default.
		particleData.lifeDuration = particlesLifeDurationMin + (particlesLifeDurationMax - particlesLifeDurationMin) * UnityEngine.Random.value;
		particleData.currentAngle.x = particlesAngleMin.x + (particlesAngleMax.x - particlesAngleMin.x) * UnityEngine.Random.value;
		particleData.currentAngle.y = particlesAngleMin.y + (particlesAngleMax.y - particlesAngleMin.y) * UnityEngine.Random.value;
		particleData.currentAngle.z = particlesAngleMin.z + (particlesAngleMax.z - particlesAngleMin.z) * UnityEngine.Random.value;
		particleData.speed = particlesAngleSpeedMin + (particlesAngleSpeedMax - particlesAngleSpeedMin) * UnityEngine.Random.value;
		particleData.obj.transform.Translate(0f, 0f, -particlesStartPos);
		particlesArr.push(particleData);
	}

	public virtual void Start()
	{
		if (createType == createTypes.once)
		{
			for (int i = 0; i < createParticleCount; i++)
			{
				createParticle();
			}
		}
	}

	public virtual void Update()
	{
		if (on)
		{
			if (createType == createTypes.continuous)
			{
				if (prevOn != on)
				{
					// Backdates the schedule by one interval so the first frame after switching on
					// spawns at once.
					nextCreateParticleTime = Time.time - particlesCreateInterval;
				}
				if (nextCreateParticleTime <= Time.time)
				{
					// Count is elapsed intervals times createParticleCount, clamped to 3 below:
					// with interval 0.016 and 0.034 s past the due time, ceil(2.125)=3 batches of
					// 1.
					int createCount = (int)(Mathf.Ceil((Time.time - nextCreateParticleTime) / particlesCreateInterval) * createParticleCount);
					if (createCount > 3)
					{
						createCount = 3;
					}
					for (int i = 0; i < createCount; i++)
					{
						createParticle();
					}
					nextCreateParticleTime = Time.time + particlesCreateInterval;
				}
			}
			// A once emitter fires a burst only on the frame on changes to true, then turns itself
			// off.
			if (createType == createTypes.once && prevOn != on)
			{
				for (int j = 0; j < createParticleCount; j++)
				{
					createParticle();
				}
				on = false;
			}
		}
		// Expired particles go to the pool; k is stepped back because RemoveAt shifts the next
		// entry into slot k.
		for (int k = 0; k < particlesArr.length; k++)
		{
			pd = (particleData)particlesArr[k];
			if (pd.startTime + pd.lifeDuration <= Time.time)
			{
				recycleParticlesArr.push(pd);
				particlesArr.RemoveAt(k);
				pd.obj.transform.localEulerAngles = pd.currentAngle;
				pd.obj.active = false;
				k--;
			}
		}
		for (int l = 0; l < particlesArr.length; l++)
		{
			pd = (particleData)particlesArr[l];
			pdCurrentTime = Time.time - pd.startTime;
			float t = pdCurrentTime / pd.lifeDuration;
			// The sine curve grows from the min scale at birth to the max at half life and back to
			// min.
			scaleParticle(pd, particlesScaleMin + (particlesScaleMax - particlesScaleMin) * Mathf.Sin(t * Mathf.PI));
			// Angles are added to the emitter's local rotation each frame, so turning the emitter
			// steers all live particles.
			pd.obj.transform.localEulerAngles = pd.currentAngle + this.transform.localEulerAngles;
			pd.obj.transform.Translate(0f, 0f, pd.speed * Time.deltaTime);
		}
		prevOn = on;
	}

	public virtual void Main()
	{
		particlesParent = new GameObject();
		particlesParent.name = this.gameObject.name + "(particles)";
	}
}

/*
 * Turns a mesh object into a pressable UI element with an optional text label and a gauge. Main
 * gathers the game manager, the text loader, the targetAni component and, when there is a
 * MeshFilter, the mesh and its vertex color buffer. Start builds a child TextMesh from the uiText
 * settings. Update scrolls and tints the gauge, and fetches the CSV text again when the loader's
 * language changes. A press shrinks the sprite and plays a sound, and a release restores the scale
 * and sends the configured message to targetObj.
 */
using UnityEngine;
using System;
[Serializable]
public class uiSprite : MonoBehaviour
{
	private gameManager gameMgr;

	private textLoader tLoader;

	public GameObject targetObj;

	public string sendMassage;

	public int sendMassageValue = 1;

	public targetAni targetAniScript;

	public Color color = new Color(1f, 1f, 1f, 1f);

	public Color subColor = new Color(1f, 1f, 1f, 1f);

	public uiTexts uiText;

	public bool gauge;

	public float gaugeMaxUvXpos = 1f;

	public float gaugeValue;

	private float gaugePrevValue;

	public float gaugeAlertValue;

	public bool isMesh;

	private Mesh mesh;

	private Vector3[] vertices;

	private Color[] colors;

	private int prevLang;

	private Vector3 orgScale;

	/// <summary>
	/// Writes one color into every vertex slot and then assigns the array to mesh.colors. This
	/// needs Main to have found a MeshFilter, because vertices and colors are only filled in that
	/// case.
	/// </summary>
	public virtual void setColor(Color sColor)
	{
		int i = 0;
		while (i < vertices.Length)
		{
			colors[i] = sColor;
			i++;
		}
		mesh.colors = colors;
	}

	public virtual void setText(string s)
	{
		// Only replaces a label that already has inline text. An empty text means Start may have
		// made no TextMesh, so tm could be missing.
		if (uiText.text != string.Empty)
		{
			uiText.text = s;
			uiText.tm.text = s;
		}
	}

	public virtual void setCsvText(csvTypes db, int id)
	{
		uiText.text = tLoader.getText(db, id);
		uiText.tm.text = uiText.text;
		// Saving the language lets Update notice a later switch and fetch the text again.
		prevLang = tLoader.lang;
	}

	public virtual void Start()
	{
		orgScale = transform.localScale;
		if (isMesh)
		{
			setColor(color);
		}
		// A label is made when inline text is set or a CSV table is chosen.
		if (uiText.text != string.Empty || uiText.csvText.db != csvTypes.none)
		{
			uiText.tmObj = new GameObject();
			uiText.tmObj.name = "text";
			uiText.tmObj.transform.parent = transform;
			// The label sits 0.01 along local z and is turned 180 degrees about y, so it faces the
			// opposite way to the object's local forward.
			uiText.tmObj.transform.localPosition = new Vector3(0f, 0f, 0.01f);
			uiText.tmObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			uiText.tmObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			uiText.tm = (TextMesh)uiText.tmObj.AddComponent(typeof(TextMesh));
			uiText.tmObj.GetComponent<Renderer>().sharedMaterial = uiText.font.material;
			uiText.tm.font = uiText.font;
			uiText.tm.anchor = uiText.anchor;
			uiText.tm.characterSize = uiText.characterSize;
			uiText.tm.richText = true;
			if (uiText.csvText.db == csvTypes.none)
			{
				uiText.tm.text = uiText.text;
			}
			else
			{
				setCsvText(uiText.csvText.db, uiText.csvText.id);
			}
			setRenderQueue textRenderQueue = uiText.tmObj.AddComponent<setRenderQueue>();
			// When no render queue base object is assigned, this sprite's own object is used.
			if (!uiText.renderQueueBaseObject)
			{
				textRenderQueue.baseObject = gameObject;
			}
			else
			{
				textRenderQueue.baseObject = uiText.renderQueueBaseObject;
			}
			textRenderQueue.renderQueue = uiText.renderQueue;
		}
	}

	public virtual void Update()
	{
		if (isMesh)
		{
			// The gauge is redrawn when its value changed, or every frame at or below the alert
			// level so that the blink keeps moving.
			if (gauge && (gaugePrevValue != gaugeValue || gaugeValue <= gaugeAlertValue))
			{
				// The x offset is max × (1 − value): with max 1 and value 0.25 it is 0.75, and a
				// full gauge gives 0.
				GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(gaugeMaxUvXpos - gaugeValue * gaugeMaxUvXpos, 0f));
				if (gaugeValue <= gaugeAlertValue)
				{
					// The blink goes between 0 and 1 at 15 radians per second, about 2.4 cycles
					// per second.
					float blink = Mathf.Sin(Time.time * 15f) * 0.5f + 0.5f;
					setColor(color * blink + subColor * (1f - blink));
				}
				else
				{
					// Blends by the fill: value 1 gives color, value 0 gives subColor, and 0.5
					// gives an even mix.
					setColor(color * gaugeValue + subColor * (1f - gaugeValue));
				}
			}
			gaugePrevValue = gaugeValue;
		}
		// The language check runs whether or not the object is a mesh.
		if (prevLang != tLoader.lang)
		{
			if (uiText.csvText.db != csvTypes.none)
			{
				setCsvText(uiText.csvText.db, uiText.csvText.id);
			}
			prevLang = tLoader.lang;
		}
	}

	public virtual void OnMouseDown()
	{
		// Press feedback gives targetAni three quarters of the scale saved in Start, then asks the
		// game manager to play sound 5.
		targetAniScript.ani(transform.localPosition, transform.localEulerAngles, orgScale * 0.75f, 0.1f);
		gameMgr.SendMessage("playSound", 5);
	}

	public virtual void OnMouseUp()
	{
		targetAniScript.ani(transform.localPosition, transform.localEulerAngles, orgScale, 0.1f);
		// On release the scale saved in Start is restored, and targetObj receives sendMassage with
		// sendMassageValue.
		targetObj.SendMessage(sendMassage, sendMassageValue);
	}

	public virtual void Main()
	{
		gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		tLoader = (textLoader)gameMgr.gameObject.GetComponent("textLoader");
		targetAniScript = (targetAni)gameObject.GetComponent(typeof(targetAni));
		if (gameObject.GetComponent(typeof(MeshFilter)))
		{
			isMesh = true;
			mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
			vertices = mesh.vertices;
			colors = new Color[vertices.Length];
		}
	}
}

/*
 * Shows the current run distance as a row of per-character glyph prefabs, plus a TextMesh line for
 * the best score. Each Update formats playMgr.currentDistance times 10 with thousands commas and
 * an m suffix. setNumberObjs then refreshes only the changed characters when the string length is
 * the same, and lays out every slot again when it changes. Slot 0 holds the rightmost character
 * and higher slots move left through the string. The best score text is rebuilt only when the
 * saved score or the language changes. alignScene reparents and animates the counter for each
 * scene.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Groups the best-score label's object, text mesh and renderer with the score last written, which
/// Update compares to detect changes.
/// </summary>
[Serializable]
public class bestScoreClass
{
    public GameObject obj;

    public TextMesh tm;

    public Renderer rend;

    public int score;
}

[Serializable]
public class uiScoreNumber : MonoBehaviour
{
    public uiManager uiMgr;

    private textLoader tLoader;

    public long numberValue;

    /// <summary>
    /// Number of glyph slots. Longer strings keep only their last 8 characters.
    /// </summary>
    private int digit = 8;

    /// <summary>
    /// Glyph objects indexed from the right end of the string, so index 0 shows the m suffix.
    /// </summary>
    public UnityScript.Lang.Array numberObjs = new UnityScript.Lang.Array();

    public targetAni targetAniScript;

    private GameObject numberObj;

    public bestScoreClass bestScore;

    public float numberX;

    public string numberValueString;

    public string prevNumberValueString;

    public gameManager gameMgr;

    public playManager playMgr;

    public userData ud;

    private int prevLang;

    public virtual void Start()
    {
        for (int i = 0; i < digit; ++i)
        {
            numberObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/scoreNumber"));
            numberObj.transform.parent = transform;
            // Each slot starts 0.5 units further along x with a small z offset. setNumberObjs
            // later rewrites x.
            numberObj.transform.localPosition = new Vector3(i * 0.5f, 0, i * -0.01f);
            numberObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            numberObj.transform.localScale = new Vector3(1, 1, 1);
            numberObjs.push(numberObj);
        }
        // Seeds a full layout: 98712169990 formats as a 15-character string, more than 8, so every
        // slot gets a position and a glyph.
        setNumberObjs(98712169990L);
        bestScore = new bestScoreClass();
        bestScore.obj = new GameObject();
        bestScore.obj.transform.parent = transform;
        bestScore.obj.transform.localPosition = new Vector3(-0.35f, -0.4f, 0);
        bestScore.obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        bestScore.tm = (TextMesh)bestScore.obj.AddComponent(typeof(TextMesh));
        bestScore.tm.font = (Font)Resources.Load("fonts/NanumBarunGothicBold");
        bestScore.tm.richText = true;
        bestScore.tm.anchor = TextAnchor.MiddleRight;
        bestScore.rend = (Renderer)bestScore.obj.GetComponent(typeof(Renderer));
        bestScore.rend.material = bestScore.tm.font.material;
        bestScore.rend.material.shader = Shader.Find("GUI/Text Shader");
        // Uses the font's own material with the GUI text shader and sets the colour to black.
        bestScore.rend.material.SetColor("_Color", new Color(0, 0, 0));
    }

    public virtual void setNumberObj(GameObject obj, string s)
    {
        // Every glyph child is hidden first so only the one chosen below shows. An empty s leaves
        // the slot blank and skips the apear animation.
        for (int i = 0; i < 10; ++i)
        {
            obj.transform.FindChild("n" + i).gameObject.active = false;
        }
        obj.transform.FindChild("rest").gameObject.active = false;
        obj.transform.FindChild("period").gameObject.active = false;
        obj.transform.FindChild("m").gameObject.active = false;
        if (s != string.Empty)
        {
            if (s == ",")
            {
                obj.transform.FindChild("rest").gameObject.active = true;
            }
            else
            {
                if (s == ".")
                {
                    obj.transform.FindChild("period").gameObject.active = true;
                }
                else
                {
                    if (s == "m")
                    {
                        obj.transform.FindChild("m").gameObject.active = true;
                    }
                    else
                    {
                        // Any other s is taken as a single digit naming a child n0 to n9.
                        obj.transform.FindChild("n" + s).gameObject.active = true;
                    }
                }
            }
            obj.GetComponent<Animation>().Stop();
            obj.GetComponent<Animation>().Play("apear");
        }
    }

    public virtual void setNumberObjs(long v)
    {
        // For example, 12345 becomes 12,345m, which is seven characters.
        numberValueString = setPriceInput(v.ToString()) + "m";
        int f = numberValueString.Length;
        if (f > digit)
        {
            f = digit;
        }
        int i;
        // With the same length, positions stay valid, so only slots whose character differs from
        // the previous string (compared from the right) are refreshed and re-animated.
        if (numberValueString.Length == prevNumberValueString.Length)
        {
            for (i = 0; i < f; ++i)
            {
                if (numberValueString.Substring(numberValueString.Length - (i + 1), 1) != prevNumberValueString.Substring(prevNumberValueString.Length - (i + 1), 1))
                {
                    setNumberObj((GameObject)numberObjs[i], numberValueString.Substring(numberValueString.Length - (i + 1), 1));
                }
            }
        }
        else
        {
            // With a changed length, x is rebuilt from 0. Each slot advances by 0.7 after m, 0.4
            // after a comma and 0.5 otherwise, and a comma is first pulled back 0.08. For 12,345m
            // the slots land at 0, 0.7, 1.2, 1.7, 2.12, 2.52 and 3.02, leaving numberX at 3.52.
            numberX = 0;
            for (i = 0; i < digit; ++i)
            {
                if (i < numberValueString.Length)
                {
                    string s = numberValueString.Substring(numberValueString.Length - (i + 1), 1);
                    if (s == ",")
                    {
                        numberX -= 0.08f;
                    }
                    numberObj = (GameObject)numberObjs[i];
                    Vector3 pos = numberObj.transform.localPosition;
                    pos.x = numberX;
                    numberObj.transform.localPosition = pos;
                    if (s == "m")
                    {
                        numberX += 0.7f;
                    }
                    else
                    {
                        if (s == ",")
                        {
                            numberX += 0.4f;
                        }
                        else
                        {
                            numberX += 0.5f;
                        }
                    }
                    setNumberObj(numberObj, s);
                }
                else
                {
                    // Slots past the end of the string are blanked.
                    setNumberObj((GameObject)numberObjs[i], string.Empty);
                }
            }
        }
        // Stored for the next call's length check and per-character comparison.
        prevNumberValueString = numberValueString;
    }

    public virtual string setPriceInput(string str)
    {
        string str2 = null;
        // Walks digits from the right and puts a comma before the 4th, 7th and later digits. str2
        // starts null, and C# concatenation treats null as empty, so 1234567 gives 1,234,567.
        for (int i = 1; i <= str.Length; ++i)
        {
            if (i > 1 && i % 3 == 1)
            {
                str2 = str.Substring(str.Length - i, 1) + "," + str2;
            }
            else
            {
                str2 = str.Substring(str.Length - i, 1) + str2;
            }
        }
        return str2;
    }

    public virtual void alignScene(sceneTypes sceneType)
    {
        if (sceneType == sceneTypes.play)
        {
            // In the play scene the counter sits under the play UI at 0.7 scale.
            transform.parent = uiMgr.uiScenePlay.transform;
            targetAniScript.ani(new Vector3(-3, 5.4f, 0), new Vector3(0, 0, 0), new Vector3(0.7f, 0.7f, 0.7f), 0.5f);
        }
        else
        {
            if (sceneType == sceneTypes.score)
            {
                transform.parent = uiMgr.uiSceneScore.transform;
                // In the score scene x is offset by numberX * -0.5, half the laid-out width, for
                // example -1.76 for 12,345m, at 1.2 scale.
                targetAniScript.ani(new Vector3(numberX * -0.5f, 3.4f, 0), new Vector3(0, 0, 0), new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
            }
            else
            {
                // Any other scene detaches the counter and sends it to y 20.
                transform.parent = null;
                targetAniScript.ani(new Vector3(0, 20, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 1), 0.5f);
            }
        }
    }

    public virtual void Update()
    {
        // The distance is multiplied by 10 and truncated by the cast, so a currentDistance of
        // 123.45 shows as 1,234m.
        setNumberObjs((long)(playMgr.currentDistance * 10));
        // Main sets prevLang to -1, so any non-negative language index makes the first Update
        // build the text.
        if (bestScore.score != ud.score || prevLang != tLoader.lang)
        {
            bestScore.score = ud.score;
            // Text row 4 is the label, followed by the score and an m suffix.
            bestScore.tm.text = tLoader.getText(csvTypes.text, 4) + " : " + bestScore.score.ToString() + "m";
            prevLang = tLoader.lang;
        }
    }

    public virtual void Main()
    {
        uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
        tLoader = (textLoader)GameObject.Find("gameManager").GetComponent("textLoader");
        prevLang = -1;
        targetAniScript = (targetAni)gameObject.GetComponent(typeof(targetAni));
        gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
        playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
        ud = (userData)gameMgr.gameObject.GetComponent("userData");
    }
}

/*
 * Serializable settings for one text label: its object and TextMesh, literal text or a
 * csvTextClass, font, size, anchor and render queue values.
 */
using System;
using UnityEngine;

[Serializable]
public class uiTexts
{
    public GameObject tmObj;

    public TextMesh tm;

    public string text = string.Empty;

    public csvTextClass csvText;

    public Font font;

    public float characterSize = 1;

    public TextAnchor anchor = TextAnchor.MiddleCenter;

    public int renderQueue = 1;

    public GameObject renderQueueBaseObject;
}

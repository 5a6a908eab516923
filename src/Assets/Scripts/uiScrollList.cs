/*
 * Implements a drag-scrolled list of item planes inside this object's BoxCollider, reusing a small
 * pool of planes as the list scrolls. addItems makes one itemClass per entry but instantiates
 * objects only for the first few that fit the collider, plus one spare. Update turns mouse drag
 * into scrollPower and clamps the scroll offset. It then repositions the planes and rebinds any
 * plane that leaves an edge to a new id, swapping its thumbnail through applyTex. With alignCenter
 * set, scrolling snaps to whole items and the centred index is kept in selectItem and sent to
 * sendObj whenever it changes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class itemClass
{
    /// <summary>
    /// The list index this plane currently shows. Update changes it when the plane is recycled.
    /// </summary>
    public int id;

    /// <summary>
    /// Stays null for entries beyond the pooled planes.
    /// </summary>
    public GameObject obj;

    public Material mat;
}

[Serializable]
public class uiScrollList : MonoBehaviour
{
    public gameManager gameMgr;

    private textLoader tLoader;

    public userData ud;

    public GameObject sendObj;

    /// <summary>
    /// Holds one itemClass per list line, and only the first itemViewCount entries own objects.
    /// </summary>
    public UnityScript.Lang.Array itemArr = new UnityScript.Lang.Array();

    public Vector2 scrollValue;

    public Vector2 zeroPoint;

    public int itemViewCount;

    private BoxCollider CB;

    /// <summary>
    /// Local size of the BoxCollider, read once in Main.
    /// </summary>
    public Vector3 CBS;

    public Vector3 itemCBS;

    /// <summary>
    /// Unit axis of scrolling: (0,1) scrolls vertically and (1,0) horizontally.
    /// </summary>
    public Vector2 scrollDirection = new Vector2(0, 1);

    public bool alignCenter;

    public Vector2 listCenterPos;

    public bool press;

    public Vector2 startPressPos;

    public Vector2 prevPressPos;

    /// <summary>
    /// The drag-accumulated scroll target, before snapping to whole items.
    /// </summary>
    public Vector2 stepScrollValueP1;

    /// <summary>
    /// The snapped target that scrollValue eases toward in alignCenter mode.
    /// </summary>
    public Vector2 stepScrollValueP2;

    public int selectItem;

    /// <summary>
    /// Starts at -1 so the first computed selection is always sent.
    /// </summary>
    public int prevSelectItem = -1;

    public Vector2 scrollPower;

    public virtual void addItems(int c)
    {
        GameObject obj = null;
        for (int i = 0; i < c; ++i)
        {
            itemClass v = new itemClass();
            v.id = i;
            if (i == 0)
            {
                // The first plane is loaded from the prefab, and later entries clone it.
                obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/uiItemPlane", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.EulerAngles(0, 0, 0));
                v.obj = obj;
                itemCBS = v.obj.GetComponent<Collider>().bounds.size;
                itemViewCount = 1;
            }
            else
            {
                // A plane is created only while the previous item offset is still inside the
                // collider. With CBS.y 5 and item height 1, entries 0 to 5 get planes, giving
                // itemViewCount 6, one more than fits.
                if (itemCBS.x * scrollDirection.x * (i - 1) < CBS.x && itemCBS.y * scrollDirection.y * (i - 1) < CBS.y)
                {
                    v.obj = (GameObject)UnityEngine.Object.Instantiate(obj, transform.position, transform.rotation);
                    ++itemViewCount;
                }
            }
            if (v.obj)
            {
                v.obj.name = "item" + i;
                v.obj.transform.parent = transform;
                // Places item 0 half an item in from the collider's top-left corner. With CBS
                // (4,5) and an item size of (4,1), zeroPoint is (0,2) and item i starts at y = 2 -
                // i.
                zeroPoint = new Vector2(-CBS.x, CBS.y) / 2 - new Vector2(-itemCBS.x, itemCBS.y) / 2;
                v.obj.transform.localPosition = new Vector3(zeroPoint.x, zeroPoint.y, 0) + new Vector3(itemCBS.x * scrollDirection.x * i, -itemCBS.y * scrollDirection.y * i, 0);
                v.obj.transform.localEulerAngles = v.obj.transform.parent.localEulerAngles;
                v.obj.transform.localScale = new Vector3(1, 1, 1);
                v.mat = v.obj.GetComponent<Renderer>().material;
            }
            itemArr.push(v);
        }
    }

    public virtual void Start()
    {
        // Entry count comes from tLoader.itemLineCount. Main must have run first to set tLoader
        // and CBS.
        addItems(tLoader.itemLineCount);
        if (alignCenter)
        {
            listCenterPos.x = CBS.x / 2;
            listCenterPos.y = CBS.y / 2;
            setSelectItem(0);
        }
        else
        {
            listCenterPos = new Vector2(0, 0);
        }
    }

    public virtual void setSelectItem(int c)
    {
        // Dropping pending drag keeps the next Update from moving the target away from c.
        scrollPower = Vector2.zero;
        if (alignCenter)
        {
            // Sets the target straight to item c. P1 is c items along the axis, and P2 shifts it
            // by the centre minus half an item. For vertical items of height 1 with CBS.y 5 and c
            // = 2, P1.y is 2 and P2.y is 2 - 2.5 + 0.5 = 0, which puts item 2 at y 0, the collider
            // centre.
            stepScrollValueP1 = new Vector2(c * -itemCBS.x, c * itemCBS.y);
            stepScrollValueP2.x = stepScrollValueP1.x - stepScrollValueP1.x % itemCBS.x + listCenterPos.x - itemCBS.x / 2;
            stepScrollValueP2.y = stepScrollValueP1.y - stepScrollValueP1.y % itemCBS.y - listCenterPos.y + itemCBS.y / 2;
        }
        selectItem = c;
        Debug.Log("setSelectItem : " + c);
    }

    public virtual void getSelectItem()
    {
        if (alignCenter)
        {
            if (scrollDirection.x == 1)
            {
                // Inverts the snapping in setSelectItem. For the vertical example, (0 + 2.5 + 0.5)
                // / 1 - 1 gives item 2.
                selectItem = (int)Mathf.Round((stepScrollValueP2.x - (listCenterPos.x - itemCBS.x / 2)) / -itemCBS.x);
            }
            else
            {
                selectItem = (int)Mathf.Round((stepScrollValueP2.y + (listCenterPos.y + itemCBS.y / 2)) / itemCBS.y - 1);
            }
            if (sendObj)
            {
                if (prevSelectItem != selectItem)
                {
                    // Sent only on change, so sendObj hears each new selection once.
                    sendObj.SendMessage("selectItem", selectItem);
                }
                prevSelectItem = selectItem;
            }
        }
    }

    public virtual void selectFromItem(int c)
    {
        getSelectItem();
        // The step is relative to the current centred item and clamped to the list. For example,
        // item 0 stepped by -1 stays at 0.
        c = selectItem + c;
        if (c < 0)
        {
            c = 0;
        }
        else
        {
            if (c > itemArr.length - 1)
            {
                c = itemArr.length - 1;
            }
        }
        setSelectItem(c);
    }

    public virtual void Update()
    {
        if (press)
        {
            if (alignCenter)
            {
                // In centre mode the per-frame drag delta counts double.
                scrollPower = (new Vector2(Input.mousePosition.x, Input.mousePosition.y) - prevPressPos) * 2;
            }
            else
            {
                scrollPower = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - prevPressPos;
            }
            prevPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (alignCenter)
        {
            stepScrollValueP1 += scrollPower;
            // Keeps P1 between the first and last item: x stays in [-(n-1)·width, 0] and y in [0,
            // (n-1)·height].
            if (stepScrollValueP1.x > 0)
            {
                stepScrollValueP1.x = 0;
            }
            if (stepScrollValueP1.y < 0)
            {
                stepScrollValueP1.y = 0;
            }
            if (stepScrollValueP1.x < itemCBS.x * -(itemArr.length - 1))
            {
                stepScrollValueP1.x = itemCBS.x * -(itemArr.length - 1);
            }
            if (stepScrollValueP1.y > itemCBS.y * (itemArr.length - 1))
            {
                stepScrollValueP1.y = itemCBS.y * (itemArr.length - 1);
            }
            // Subtracting the remainder truncates toward zero to a whole item. A P1.y of 2.7 with
            // item height 1 snaps to 2, giving P2.y 0.
            stepScrollValueP2.x = stepScrollValueP1.x - stepScrollValueP1.x % itemCBS.x + listCenterPos.x - itemCBS.x / 2;
            stepScrollValueP2.y = stepScrollValueP1.y - stepScrollValueP1.y % itemCBS.y - listCenterPos.y + itemCBS.y / 2;
            getSelectItem();
            // Eases toward the target by the fraction 1 / (1 + 0.025 / deltaTime) of the gap each
            // frame. At 60 fps that is about 0.4.
            scrollValue += (stepScrollValueP2 - scrollValue) / (1 + 0.025f / Time.deltaTime);
            scrollPower = Vector2.zero;
        }
        else
        {
            scrollValue += scrollPower;
            if (scrollValue.x > 0)
            {
                scrollValue.x = 0;
            }
            if (scrollValue.y < 0)
            {
                scrollValue.y = 0;
            }
            // In free mode these bounds reduce to n·width - CBS.x and n·height - CBS.y. With 20
            // items of height 1 and CBS.y 5, scrollValue.y is kept in [0, 15].
            if (scrollValue.x < itemCBS.x * -itemArr.length + itemCBS.x * (itemViewCount - 1) + (CBS.x - itemCBS.x * (itemViewCount - 1)))
            {
                scrollValue.x = itemCBS.x * -itemArr.length + itemCBS.x * (itemViewCount - 1) + (CBS.x - itemCBS.x * (itemViewCount - 1));
            }
            if (scrollValue.y > itemCBS.y * itemArr.length - itemCBS.y * (itemViewCount - 1) - (CBS.y - itemCBS.y * (itemViewCount - 1)))
            {
                scrollValue.y = itemCBS.y * itemArr.length - itemCBS.y * (itemViewCount - 1) - (CBS.y - itemCBS.y * (itemViewCount - 1));
            }
            scrollPower = Vector2.zero;
        }
        // Each plane is placed from its id and scrollValue. With 6 planes of height 1 and
        // zeroPoint.y 2, plane id 0 reaches y 3 once scrollValue.y reaches 1 and becomes id 6. A
        // plane that falls below y -3 moves back by 6 ids.
        for (int i = 0; i < itemArr.length; ++i)
        {
            itemClass v = itemArr[i] as itemClass;
            if (v.obj)
            {
                Vector3 pos = v.obj.transform.localPosition;
                pos.x = zeroPoint.x + itemCBS.x * (scrollDirection.x * v.id) + scrollValue.x * scrollDirection.x;
                v.obj.transform.localPosition = pos;
                pos = v.obj.transform.localPosition;
                pos.y = zeroPoint.y + -itemCBS.y * (scrollDirection.y * v.id) + scrollValue.y * scrollDirection.y;
                v.obj.transform.localPosition = pos;
                if (v.obj.transform.localPosition.y >= zeroPoint.y + itemCBS.y)
                {
                    v.id = v.id + itemViewCount;
                    v.obj.name = "item" + v.id;
                    applyTex(v);
                }
                if (v.obj.transform.localPosition.y < zeroPoint.y - itemCBS.y * (itemViewCount - 1))
                {
                    v.id = v.id - itemViewCount;
                    v.obj.name = "item" + v.id;
                    applyTex(v);
                }
                if (v.obj.transform.localPosition.x <= zeroPoint.x - itemCBS.x)
                {
                    v.id = v.id + itemViewCount;
                    v.obj.name = "item" + v.id;
                    applyTex(v);
                }
                if (v.obj.transform.localPosition.x > zeroPoint.x + itemCBS.x * (itemViewCount - 1))
                {
                    v.id = v.id - itemViewCount;
                    v.obj.name = "item" + v.id;
                    applyTex(v);
                }
                // Ids outside 0 to n-1 hide the plane. Otherwise it is placed again using the
                // possibly updated id in the same frame.
                if (v.id < 0 || itemArr.length - 1 < v.id)
                {
                    v.obj.active = false;
                }
                else
                {
                    v.obj.active = true;
                    pos = v.obj.transform.localPosition;
                    pos.x = zeroPoint.x + itemCBS.x * (scrollDirection.x * v.id) + scrollValue.x * scrollDirection.x;
                    v.obj.transform.localPosition = pos;
                    pos = v.obj.transform.localPosition;
                    pos.y = zeroPoint.y + -itemCBS.y * (scrollDirection.y * v.id) + scrollValue.y * scrollDirection.y;
                    v.obj.transform.localPosition = pos;
                }
            }
        }
    }

    public virtual void applyTex(itemClass item)
    {
        // Only ids in range are textured. Items set in ud.item get their own thumbnail and the
        // rest share catThumnailB.
        if (-1 < item.id && itemArr.length > item.id)
        {
            if (ud.item[item.id])
            {
                item.mat.SetTexture("_CatTex", (Texture)Resources.Load("Textures/catThumnail" + item.id, typeof(Texture)));
            }
            else
            {
                item.mat.SetTexture("_CatTex", (Texture)Resources.Load("Textures/catThumnailB", typeof(Texture)));
            }
        }
    }

    /// <summary>
    /// Refreshes the thumbnail of every pooled plane. Entries without objects are skipped.
    /// </summary>
    public virtual void applyAllTex()
    {
        for (int i = 0; i < itemArr.length; ++i)
        {
            itemClass v = itemArr[i] as itemClass;
            if (v.obj)
            {
                applyTex(v);
            }
        }
    }

    public virtual void OnMouseDown()
    {
        press = true;
        // Resetting prevPressPos here makes the first drag delta zero instead of a jump from an
        // old position.
        prevPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    public virtual void OnMouseUp()
    {
        press = false;
    }

    public virtual void Main()
    {
        gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
        tLoader = (textLoader)gameMgr.gameObject.GetComponent("textLoader");
        ud = (userData)gameMgr.gameObject.GetComponent("userData");
        CB = (BoxCollider)gameObject.GetComponent("BoxCollider");
        // The collider size is read once. Layout and clamps use this copy.
        CBS = CB.size;
    }
}

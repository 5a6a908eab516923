/*
 * Drives an endless runner on a rotating drum. mapPivot turns about its X axis and carries a
 * 15-by-36 grid of tiles, one row every 10 degrees, so the 36 rows wrap the full circle and are
 * reused. Each frame Update lowers the pivot angle by speed, rebuilds a row through
 * createLevelTile in play when it passes 270 degrees, spreads the cat's reachability (catOn)
 * forward row by row, picks an empty cell the player may fill, and resolves pickups, falls and
 * thorn hits as rows pass the cat near 0 degrees. Tile, banana and coin objects are pooled:
 * makeTile and setTileItem take from the arrays filled by preloadTileTypes, and removeTile and
 * delTileItem return them. Main must have run before Start, which fills the pools and builds the
 * first straight track through makeMap; resetMap restores that track between runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Array = UnityScript.Lang.Array;

[Serializable]
public class playManager : MonoBehaviour {
    /// <summary>
    /// Looked up by name in Main; makeTile and Update read gameMgr.scene and its tutorial and
    /// magnetDemo flags on every call, so these references must be set before any tile is made.
    /// </summary>
    public gameManager gameMgr;
    public playManager playMgr;
    public userData ud;
    private textLoader tLoader;
    
    //카메라 관련
    public GameObject mainCamPivot;
    public targetAni mainCamTargetAniScript;
    public Camera mainCam;
    
    //프리셋 관련
    private float startSpeed = 40;
    /// <summary>
    /// Speeds are degrees of drum rotation per second. At startSpeed 40 the drum turns four rows a
    /// second, and Update never lets speed exceed maxSpeed.
    /// </summary>
    private float maxSpeed = 200;
    private float plusSpeed = 0.35f;
    
    /// <summary>
    /// resetSpeed is the speed resetMap restores, and it is also the divisor that scales the banana
    /// timer to the current speed.
    /// </summary>
    public float speed;
    public float resetSpeed;
    
    //자동 진행 옵션
    public bool autoPlay;
    
    //홈,메인 카메라 관련
    public int bananaCount = 0;
    public Vector3 mainCamPivotAngle;
    public Vector3 mainCamPivotTargetAngle;
    
    //타일 관련
    public int tileXC = 15;
    /// <summary>
    /// 15 columns by 36 rows. 36 rows at 10 degrees each cover the drum exactly once, and both the
    /// row angle y*10 and getTile's row wrap depend on this count. The constructor sizes tiles from
    /// these values.
    /// </summary>
    public int tileYC = 36;
    public tileData[,] tiles;
    
    /// <summary>
    /// Free lists of inactive pooled objects, one per tile type plus bananas and coins. Entries are
    /// taken from the end with pop and returned with push.
    /// </summary>
    public Array tJumps = new Array();
    public Array tCenters = new Array();
    public Array tLefts = new Array();
    public Array tRights = new Array();
    public Array tThorns = new Array();
    public Array tBananas = new Array();
    public Array tCoins = new Array();
    public GameObject preloadTileTypesParent;
    
    //맵
    public GameObject mapPivot;
    
    /// <summary>
    /// createBananaInterval is compared with a timer that grows by speed/resetSpeed per second,
    /// while createCoinInterval is compared with plain play seconds.
    /// </summary>
    public float createBananaInterval = 3.5f;
    public float createCoinInterval = 12;
    private float createBananaTime;
    private float createCoinTime;
    
    //배경,그라운드,바닥 이미지 관리 변수
    public int stageLevel;
    /// <summary>
    /// Distance thresholds filled in Main. Stage n begins once currentDistance reaches entry n-1;
    /// for example, 50 units, shown as 500 m, starts stage 1.
    /// </summary>
    public Array stageLevelValue = new Array();
    /// <summary>
    /// Fifteen textures per list, one per stage. setCatTheme rebuilds them and setStage indexes
    /// them by stage.
    /// </summary>
    private Array bgTextures = new Array();
    private Array groundTextures = new Array();
    private Array bgObjTextures = new Array();
    private Array bgObj1Textures = new Array();
    private Array tileTextures = new Array();
    
    /// <summary>
    /// Materials shared by every renderer of their kind, so changing one changes all backgrounds,
    /// grounds or tiles at once.
    /// </summary>
    public Material matBg;
    public Material matGround;
    public Material matBgObj0;
    public Material matBgObj1;
    
    /// <summary>
    /// Tiles the cat can reach use matActiveTile, and others use matUnActiveTile. Update swaps a
    /// tile between them as its catOn flag and fade state change.
    /// </summary>
    public Material matActiveTile;
    public Material matUnActiveTile;
    
    /// <summary>
    /// Blend weight that setStage sets to 1 and blendStage counts down to 0.
    /// </summary>
    private float stageChangeFloat = 0;
    
    //세팅정보
    public bool pause = false;

    private GameObject bg;
    private GameObject ground;
    public GameObject cat;
    public catManager catMgr;
    private GameObject catShadowObj;

    private GameObject controlPoint;
    public GameObject birdRootObj;
    public birdRoot birdRootScript;
    private GameObject bird;

    //createTile Var
    private float createTilePossibleStartLine = 10;
    /// <summary>
    /// Angular band in degrees in which Update settles reachability and looks for the control tile.
    /// </summary>
    private float createTilePossibleEndLine = 95;
    /// <summary>
    /// -1 means no pending request. Any other value is a tileTypes value cast to int, which Update
    /// applies to controlTile.
    /// </summary>
    private int reservePlayerCreateTileType = -1;

    //원격터치조종 이펙트
    private GameObject itemEffect;

    //actMove Var
    public float mainCamTileTarget;
    /// <summary>
    /// Sum and count of the x of tiles seen in the 75 to 85 degree band during one frame's scan.
    /// They are cleared every frame after use.
    /// </summary>
    public float mainCamTileTargetXSum = 0;
    public float mainCamTileTargetXSumCount = 0;
    /// <summary>
    /// Camera column that moves toward mainCamTileTarget at a bounded rate; the map pivot is eased
    /// toward its negative.
    /// </summary>
    public float mainCamTileSmoothTarget;
    public groundTextObj groundTextObjNumber;
    /// <summary>
    /// The cell most recently passed to makeTile. createLevelTile sets it to null first and uses it
    /// to place the distance label.
    /// </summary>
    public tileData lastCreateTile;
    /// <summary>
    /// Row generator state: 0 is free random generation, -1 the magnet demo loop, 1 the tutorial
    /// script, 2 to 9 set pieces, and 12 the landing strip after fly mode.
    /// </summary>
    public int createPattern;
    /// <summary>
    /// Column the current pattern is laid around. Free generation sets it to the last column it
    /// created a tile in.
    /// </summary>
    public float createPatternBaseX;
    /// <summary>
    /// createPatternStep is a pattern's length where the pattern reads it. createPatternCurrentStep
    /// counts rows generated since the pattern began.
    /// </summary>
    public int createPatternStep;
    public int createPatternCurrentStep;
    public int createPatternRandom;
    /// <summary>
    /// Displayed metres of the row just generated. The previous value is kept to detect crossing
    /// the best score.
    /// </summary>
    public int createTileDistace;
    public int prevCreateTileDistace;
    
    //튜토리얼
    public GameObject uiSceneTutorial;
    /// <summary>
    /// Cell already handled by the tutorial, so the 45 to 55 degree check does not act on the same
    /// control tile twice.
    /// </summary>
    public tileData prevTutorialTile;
    /// <summary>
    /// 0 means the next control tile is demonstrated automatically. 1 means the player is prompted.
    /// 2 means neither branch acts.
    /// </summary>
    public int tutorialPlayerTurn;
    public tileTypes tutorialPlayerNeedTile;
    
    /// <summary>
    /// Fly mode lasts until currentDistance reaches flyModeEndDistance. After that, createLevelTile
    /// lays a landing strip whose first cell, creation time and cat x drive the glide back onto the
    /// track.
    /// </summary>
    public bool flyMode;
    public float flyModeEndDistance = 0f;
    public bool flyModeEndTileCreated;
    public float flyModeEndTileCreatedTime;
    public float flyModeEndTileCreatedCatPosX;
    public tileData flyModeEndTile;
    //---------------------------------------
    public Vector3 catPos;
    public damageTypes damage;
    public bool playerDead;
    public float currentTime;
    /// <summary>
    /// 0 means no death wait is pending. Otherwise it holds the currentTime at which the death wait
    /// ends.
    /// </summary>
    public float mapResetTime;
    /// <summary>
    /// Offset subtracted from currentDistance in the speed formula, so speed grows with distance
    /// travelled beyond it.
    /// </summary>
    public float catDistance;
    public int catGetCoin;
    public int catTheme;

    public float currentDistance;
    public float prevDistance;

    /// <summary>
    /// Pivot rotation in degrees, kept in 0 to 360 by Update. Each row's angle is y*10 plus this
    /// value.
    /// </summary>
    public float mapPivotAngle;
    /// <summary>
    /// Recomputed on every scan. controlTile is valid only while controlPossible is true.
    /// </summary>
    public bool controlPossible;
    public tileData controlTile;
    public float currentAngle;
    public tileData prevCatOnTile;
    
    /// <summary>
    /// 1 or -1 depending on whether the stage is even or odd. It flips the camera's side offset and
    /// yaw.
    /// </summary>
    public int camTurnTR;

    /// <summary>
    /// Number of continue ads watched this run. A continue is offered only while it is 0.
    /// </summary>
    public int watchLifeAdCount;
    public bool readyLifeAd;
    
    /// <summary>
    /// tiles is sized from tileXC by tileYC here. createBananaTime starts equal to the interval,
    /// and the test is strictly greater, so a banana is due as soon as the timer advances at all.
    /// </summary>
    public playManager()
    {
        speed = startSpeed;
        resetSpeed = speed;
        tiles = new tileData[tileXC, tileYC];
        createBananaTime = createBananaInterval;
        damage = damageTypes.none;
        camTurnTR = 1;
    }
    
    /// <summary>
    /// Reloads the fifteen per-stage texture lists for theme t, and does nothing when t is already
    /// the current theme. For theme 0, stage j uses bg(j%3), ground(j-j%3) and its own bgObj,
    /// bgObj1 and tile textures; for example, stage 7 loads bg1, ground6, bgObj7, bgObj1_7 and
    /// tile7. Other themes cycle three themed textures by j%3, use a themed ground for stages 0 to
    /// 2, and the theme-0 ground from stage 3 on. Materials pick up the new lists only when
    /// setStage runs, which happens here only in the cat-select scene.
    /// </summary>
    public virtual void setCatTheme(int t)
    {
        if(t != catTheme)
        {
            bgTextures.clear();
            groundTextures.clear();
            bgObjTextures.clear();
            bgObj1Textures.clear();
            tileTextures.clear();
            int i;
            int j;
            int x;
            
            if(t == 0)
            {
                for(j=0; j<15; j++)
                {
                    i = j%3;
                    x = (j-i);
                    bgTextures.push(Resources.Load("Textures/Levels/bg"+i, typeof(Texture)) as Texture);
                    groundTextures.push(Resources.Load("Textures/Levels/ground"+x, typeof(Texture)) as Texture);
                    bgObjTextures.push(Resources.Load("Textures/Levels/bgObj"+j, typeof(Texture)) as Texture);
                    bgObj1Textures.push(Resources.Load("Textures/Levels/bgObj1_"+j, typeof(Texture)) as Texture);
                    tileTextures.push(Resources.Load("Textures/Levels/tile"+j, typeof(Texture)) as Texture);
                }
            } else
            {
                for(j=0; j<15; j++)
                {
                    i = j%3;
                    bgTextures.push(Resources.Load("Textures/Levels/bg_t"+t+"_"+i, typeof(Texture)) as Texture);
                    if(j<3) groundTextures.push(Resources.Load("Textures/Levels/ground_t"+t+"_0", typeof(Texture)) as Texture);
                    else
                    {
                        x = (j-i);
                        groundTextures.push(Resources.Load("Textures/Levels/ground"+x, typeof(Texture)) as Texture);
                    }
                    bgObjTextures.push(Resources.Load("Textures/Levels/bgObj_t"+t+"_"+i, typeof(Texture)) as Texture);
                    bgObj1Textures.push(Resources.Load("Textures/Levels/bgObj1_t"+t+"_"+i, typeof(Texture)) as Texture);
                    tileTextures.push(Resources.Load("Textures/Levels/tile_t"+t+"_"+i, typeof(Texture)) as Texture);
                }
            }

            catTheme = t;
            if(gameMgr.scene == sceneTypes.selectCat) setStage(0);
        }
    }
    
    /// <summary>
    /// Switches every stage material to stage s. Each material copies its current _MainTex into
    /// _SecondTex before loading the new texture, and _SecondTexValue is set to 1. stageChangeFloat
    /// is set to 1 so that blendStage lowers the value to 0 over about a second. s must lie within
    /// the 15 entries of the texture lists.
    /// </summary>
    public virtual void setStage(int s)
    {
        stageLevel = s;
        stageChangeFloat = 1.0f;

        matBg.SetTexture("_SecondTex",matBg.GetTexture("_MainTex"));
        matBg.SetTexture("_MainTex",bgTextures[s] as Texture);
        matGround.SetTexture("_SecondTex",matGround.GetTexture("_MainTex"));
        matGround.SetTexture("_MainTex",groundTextures[s] as Texture);
        matBgObj0.SetTexture("_SecondTex",matBgObj0.GetTexture("_MainTex"));
        matBgObj0.SetTexture("_MainTex",bgObjTextures[s] as Texture);
        matBgObj1.SetTexture("_SecondTex",matBgObj1.GetTexture("_MainTex"));
        matBgObj1.SetTexture("_MainTex",bgObj1Textures[s] as Texture);
        matActiveTile.SetTexture("_SecondTex",matActiveTile.GetTexture("_MainTex"));
        matActiveTile.SetTexture("_MainTex",tileTextures[s] as Texture);
        matUnActiveTile.SetTexture("_SecondTex",matUnActiveTile.GetTexture("_MainTex"));
        matUnActiveTile.SetTexture("_MainTex",tileTextures[s] as Texture);
        
        matBg.SetFloat("_SecondTexValue", 1);
        matGround.SetFloat("_SecondTexValue", 1);
        matBgObj0.SetFloat("_SecondTexValue", 1);
        matBgObj1.SetFloat("_SecondTexValue", 1);
        matActiveTile.SetFloat("_SecondTexValue", 1);
        matUnActiveTile.SetFloat("_SecondTexValue", 1);
    }
    
    /// <summary>
    /// Runs at the end of each Update and subtracts deltaTime, so the blend takes about one second
    /// at any frame rate. It clamps at 0, so the last active frame writes exactly 0 and later calls
    /// do nothing.
    /// </summary>
    public virtual void blendStage()
    {
        if(stageChangeFloat > 0)
        {
            stageChangeFloat -= 1.0f*Time.deltaTime;
            if(stageChangeFloat < 0) stageChangeFloat = 0;
            matBg.SetFloat("_SecondTexValue", stageChangeFloat);
            matGround.SetFloat("_SecondTexValue", stageChangeFloat);
            matBgObj0.SetFloat("_SecondTexValue", stageChangeFloat);
            matBgObj1.SetFloat("_SecondTexValue", stageChangeFloat);
            matActiveTile.SetFloat("_SecondTexValue", stageChangeFloat);
            matUnActiveTile.SetFloat("_SecondTexValue", stageChangeFloat);
        }
    }
    
    /// <summary>
    /// Instantiates and names a fresh tile prefab for the type. For none, or any type without a
    /// case, it returns null, so callers pass only the five modelled types.
    /// </summary>
    public virtual GameObject makeTileModel(tileTypes type)
    {
        GameObject model = null;
        switch(type){
            case tileTypes.jump: 
                model = Instantiate(Resources.Load("Prefabs/tileJump")) as GameObject;
                model.name = "jump";
                break;
            case tileTypes.center: 
                model = Instantiate(Resources.Load("Prefabs/tileCenter")) as GameObject;
                model.name = "center";
                break;
            case tileTypes.left: 
                model = Instantiate(Resources.Load("Prefabs/tileLeft")) as GameObject;
                model.name = "left";
                break;
            case tileTypes.right: 
                model = Instantiate(Resources.Load("Prefabs/tileRight")) as GameObject;
                model.name = "right";
                break;
            case tileTypes.thorn: 
                model = Instantiate(Resources.Load("Prefabs/tileThorn")) as GameObject;
                model.name = "thorn";
                break;
        }
        return model;
    }
    
    /// <summary>
    /// Stocks the pools before play with 10 jump, 20 center, 10 left, 10 right, 10 thorn, 5 banana
    /// and 5 coin objects, all inactive under preloadTileTypesParent. These counts are only a
    /// starting stock. makeTile and setTileItem instantiate more when a pool is empty, and those
    /// objects join the pool when released.
    /// </summary>
    public virtual void preloadTileTypes()
    {
        GameObject gO;
        int i;
        for(i=0; i<10; i++)
        {
            gO = makeTileModel(tileTypes.jump);
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tJumps.push(gO);
        }
        for(i=0; i<20; i++)
        {
            gO = makeTileModel(tileTypes.center);
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tCenters.push(gO);
        }
        for(i=0; i<10; i++)
        {
            gO = makeTileModel(tileTypes.left);
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tLefts.push(gO);
        }
        for(i=0; i<10; i++)
        {
            gO = makeTileModel(tileTypes.right);
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tRights.push(gO);
        }
        for(i=0; i<10; i++)
        {
            gO = makeTileModel(tileTypes.thorn);
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tThorns.push(gO);
        }

        for(i=0; i<5; i++)
        {
            gO = Instantiate(Resources.Load("Prefabs/banana")) as GameObject;
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tBananas.push(gO);
        }
        for(i=0; i<5; i++)
        {
            gO = Instantiate(Resources.Load("Prefabs/coin")) as GameObject;
            gO.transform.parent = preloadTileTypesParent.transform;
            gO.active = false;
            tCoins.push(gO);
        }
    }
    
    /// <summary>
    /// Forwards to the cat object, which exists only after makeMap has run.
    /// </summary>
    public virtual void activeMagnetEffect(bool b) { cat.SendMessage("activeMagnetEffect",b); }
    
    /// <summary>
    /// Builds the scene objects once: background, ground, the cat with its catManager and shadow,
    /// the control point, the bird rig and the item effect, followed by the initial grid. mapPivot
    /// is shifted by -tileXC/2, which is -7 by integer division, so column 7 sits at the centre,
    /// and the camera target starts on that column.
    /// </summary>
    public virtual void makeMap()
    {
        mapPivot.transform.parent = transform;
        
        bg = Instantiate(Resources.Load("Prefabs/bg")) as GameObject;
        bg.GetComponent<Renderer>().sharedMaterial = matBg;
        bg.transform.localEulerAngles = new Vector3(60,0,0);
        
        ground = Instantiate(Resources.Load("Prefabs/ground")) as GameObject;
        ground.GetComponent<Renderer>().sharedMaterial = matGround;
        ground.transform.parent = mapPivot.transform;

        // The distance label built in Main rides on mapPivot, so it turns with the drum.
        groundTextObjNumber.obj.transform.parent = mapPivot.transform;
        groundTextObjNumber.obj.transform.localEulerAngles = new Vector3(0,0,180);
        
        //초기 고정타일 생성
        Vector3 mapPos = mapPivot.transform.localPosition;
        mapPos.x = -tileXC/2;
        mapPivot.transform.localPosition = mapPos;
        mainCamTileTarget = tileXC/2;
        mainCamTileSmoothTarget = mainCamTileTarget;
        
        //캣 생성
        cat = Instantiate(Resources.Load("Prefabs/cat")) as GameObject;
        cat.name = "cat";
        // catManager is added at runtime, so catMgr is only valid after this point.
        catMgr = cat.AddComponent(typeof(catManager)) as catManager;
        cat.transform.parent = transform;
        //캣 그림자
        catShadowObj = new GameObject();
        catShadowObj.name = "catShadow";
        catShadowObj.AddComponent(typeof(catShadow));
        
        //컨트롤포인트 생성
        controlPoint = Instantiate(Resources.Load("Prefabs/controlPoint")) as GameObject;
        controlPoint.transform.parent = mapPivot.transform;
        
        //새 생성
        birdRootObj = Instantiate(Resources.Load("Prefabs/birdRoot")) as GameObject;
        birdRootObj.transform.parent = mapPivot.transform;
        birdRootScript = (birdRoot)birdRootObj.GetComponent(typeof(birdRoot));
        // The bird rig receives the control point and the bird so it can follow the target that
        // Update sends through targetReciver.
        birdRootScript.controlPoint = controlPoint;
        bird = Instantiate(Resources.Load("Prefabs/bird")) as GameObject;
        bird.transform.parent = birdRootObj.transform;
        bird.transform.localPosition = new Vector3(-0.75f, 5.2f, 0);
        birdRootScript.bird = bird.transform;

        itemEffect = Instantiate(Resources.Load("Prefabs/itemEffect")) as GameObject;

        // Every row gets a connected, reached center in column 7 and empty cells elsewhere. Rows
        // 0, 3, ... 33 each create one background object, twelve in all, which createLevelTile and
        // resetMap later reuse as bgObjArr[row/3].
        for(int i=0; i<tileYC; i++)
        {
            for(int j=0; j<tileXC; j++)
            {
                // Cells are created only here. Later code changes their contents but never
                // replaces them, so references such as controlTile or prevCatOnTile stay valid.
                tiles[j,i] = new tileData();
                tiles[j,i].pos = new Vector2(j,i);
                
                if(j == tileXC/2)
                {
                    // catOn is set after makeTile because makeTile clears it. The active material
                    // is assigned directly so these starter tiles skip the fade-in.
                    makeTile(tiles[j,i], tileTypes.center, true);
                    tiles[j,i].catOn = true;
                    tiles[j,i].rend.sharedMaterial = matActiveTile;
                } else makeTile(tiles[j,i], tileTypes.none, false);
            }

            // Even multiples of three (0, 6, 12 ...) put the object 3 or 4 columns right of
            // centre, at column 10 or 11. Odd ones (3, 9 ...) put it 3 or 4 columns left, at
            // column 4 or 3.
            if(i%3 == 0) 
            {
                bgObjData b = createBgObj();
                if(i%2 == 0)
                    setBgObj(b , new Vector2(tileXC/2+3+UnityEngine.Random.Range(0,2), i));
                else setBgObj(b , new Vector2(tileXC/2-3-UnityEngine.Random.Range(0,2), i));
            }
        }
    }
    
    /// <summary>
    /// Turns cell t into the given type. For any type other than none, it takes the last pooled
    /// model of that type, or instantiates one when the pool is empty. The model is parented to
    /// mapPivot at local x equal to the column and rotated pos.y*10 degrees about X, so row 5 sits
    /// at 50 degrees on the drum. A model the cell already holds is not returned to the pool, so
    /// callers clear the cell with removeTile first. The cell always ends with catOn false.
    /// </summary>
    public virtual void makeTile(tileData t, tileTypes type, bool connect)
    {
        t.type = type;
        
        if(type != tileTypes.none)
        {
            Array tPools = null;
            switch(type){
                case tileTypes.jump: 
                    tPools = tJumps;
                    break;
                case tileTypes.center: 
                    tPools = tCenters;
                    break;
                case tileTypes.left: 
                    tPools = tLefts;
                    break;
                case tileTypes.right: 
                    tPools = tRights;
                    break;
                case tileTypes.thorn: 
                    tPools = tThorns;
                    break;
            }

            if(tPools.length > 0)
            {
                t.model = tPools[tPools.length-1] as GameObject;
                tPools.pop();
            }
            else
            {
                t.model = makeTileModel(type);
            }
            t.model.active = true;
            t.model.transform.parent = mapPivot.transform;
            t.model.transform.localPosition = new Vector3(t.pos.x, 0, 0);
            t.model.transform.localEulerAngles = new Vector3(t.pos.y*10,0,0);
            t.model.name = "t_"+t.pos.x+"_"+t.pos.y;
            t.rend = t.model.GetComponent<Renderer> ();

            // matFadeActive 2 marks the tile as not yet evaluated. Update turns it into 0 (fade
            // in) or 1 (no fade) the first time the tile enters the check band. matFadeArrow 0
            // means no arrow is shown.
            t.rend.sharedMaterial = matUnActiveTile;
            t.matFadeActive = 2;
            t.matFadeArrow = 0;
        }
        t.connect = connect;
        t.catOn = false;

        // Only connected center, left or right tiles, in the play scene and outside the tutorial
        // and magnet demo, can receive an item. A due banana wins over a due coin, and only the
        // chosen timer restarts, so a coin that is also due waits for the next eligible tile.
        if(gameMgr.scene == sceneTypes.play)
        {
            if(connect)
            {
                if(!gameMgr.tutorial && !gameMgr.magnetDemo)
                {
                    switch(type)
                    {
                        case tileTypes.center:
                        case tileTypes.left:
                        case tileTypes.right:
                            if(createBananaTime > createBananaInterval)
                            {
                                setTileItem(t,1);
                                createBananaTime = 0f;
                            } else if(createCoinTime > createCoinInterval)
                            {
                                setTileItem(t,2);
                                createCoinTime = 0f;
                            }
                            break;
                    }
                }
            }
        }

        lastCreateTile = t;
    }

    /// <summary>
    /// Places an item on t: itemType 1 takes a banana and 2 a coin, from the pool or freshly
    /// instantiated. Any existing item is released first, so a tile holds at most one. The item is
    /// parented to t.model, so t must hold a model, and it is lifted 5 units along the model's
    /// local Y. magnetItemStartTime -1 marks the item as not yet pulled by the magnet.
    /// </summary>
    public virtual void setTileItem(tileData t,int itemType)
    {
        if(t.itemType != 0) delTileItem(t);
        t.itemType = itemType;
        switch(itemType)
        {
        case 1:
            if(tBananas.length > 0)
            {
                t.itemModel = tBananas[tBananas.length-1] as GameObject;
                tBananas.pop();
            }
            else
            {
                t.itemModel = Instantiate(Resources.Load("Prefabs/banana")) as GameObject;
            }
            break;
        case 2:
            if(tCoins.length > 0)
            {
                t.itemModel = tCoins[tCoins.length-1] as GameObject;
                tCoins.pop();
            }
            else
            {
                t.itemModel = Instantiate(Resources.Load("Prefabs/coin")) as GameObject;
            }
            break;
        }
        t.itemModel.active = true;
        t.itemModel.transform.parent = t.model.transform;
        t.itemModel.transform.localPosition = new Vector3(0,0,0);
        t.itemModel.transform.localEulerAngles = new Vector3(0,0,0);
        t.itemModel.transform.Translate(0,5f,0);

        t.magnetItemStartTime = -1;
    }

    /// <summary>
    /// Returns the item to its pool, hides it and parents it under preloadTileTypesParent so it no
    /// longer turns with the map, then clears the tile's item fields. The caller must have checked
    /// that t has an item.
    /// </summary>
    public virtual void delTileItem(tileData t)
    {
        switch(t.itemType)
        {
        case 1:
            tBananas.push(t.itemModel);
            break;
        case 2:
            tCoins.push(t.itemModel);
            break;
        }
        t.itemModel.transform.parent = preloadTileTypesParent.transform;
        t.itemModel.active = false;
        t.itemModel = null;
        t.itemType = 0;
    }

    /// <summary>
    /// Collects the item on t. Bananas count up to 5: the fifth clamps the count, starts fly mode
    /// and plays two sounds. Below five, the sound alternates between banana1 on odd counts and
    /// banana2 on even ones. A coin adds catGetCoin to ud.coin except in the magnet demo.
    /// itemEffect is moved to the item's position before delTileItem because delTileItem clears
    /// itemModel.
    /// </summary>
    public virtual void getTileItem(tileData t)
    {
        switch(t.itemType)
        {
        case 1:
            bananaCount++;
            if(bananaCount >= 5)
            {
                bananaCount = 5;
                flyModeStart();
                gameMgr.SendMessage("playSound",(int)soundTypes.bananaMax);
                gameMgr.SendMessage("playSound",(int)soundTypes.flyModeStart);
            }
            else 
                if(bananaCount%2 == 1) gameMgr.SendMessage("playSound",(int)soundTypes.banana1);
                else gameMgr.SendMessage("playSound",(int)soundTypes.banana2);
            itemEffect.transform.position = t.itemModel.transform.position + new Vector3(0,0.1f,0);
            delTileItem(t);
            itemEffect.transform.SendMessage("active", true);
            break;
        case 2:
            if(!gameMgr.magnetDemo) ud.coin += catGetCoin;
            gameMgr.SendMessage("playSound",(int)soundTypes.coin);
            itemEffect.transform.position = t.itemModel.transform.position + new Vector3(0,0.1f,0);
            delTileItem(t);
            itemEffect.transform.SendMessage("active", true);
            break;
        }
    }

    /// <summary>
    /// Rebuilds row ty. Update calls it as the row passes 270 degrees, so the row reaches the cat
    /// 27 rows later. The row is cleared first, then createPattern decides its tiles. The pattern
    /// state and step counters carry from one row to the next, so consecutive calls form a state
    /// machine. Afterwards it may show a distance label, and it repositions the row's background
    /// object on every third row.
    /// </summary>
    public virtual void createLevelTile(int ty)
    {
        tileTypes tileType = tileTypes.center;
        lastCreateTile = null;
        int i;
        tileData t;
        
        for(i=0; i<tileXC; i++)
        {
            removeTile(getTile(i , ty));
        }
        
        switch(createPattern)
        {
            // Free generation. Each column is considered in turn, and only columns that continue a
            // path from the rows below receive a tile. More than one column can, so a row may hold
            // several paths.
            case 0:
                for(i=0; i<tileXC; i++)
                {
                    t = getTile(i , ty);
                    
                    // rnd picks the direction: 0 to 39 is center (half the time), 40 to 59 left
                    // and 60 to 79 right (a quarter each). rnd2 == 0, one chance in four, asks for
                    // a gap. rnd3 (0 to 10) drives thorns and set-piece choice.
                    int rnd = UnityEngine.Random.Range(0,80);
                    int rnd2 = UnityEngine.Random.Range(0,4);
                    int rnd3 = UnityEngine.Random.Range(0,11);
                    //길생성
                    if(0 <= rnd && rnd < 40) tileType = tileTypes.center;
                    else if(40 <= rnd && rnd < 60)
                    {
                        tileType = tileTypes.left;
                        // Near the borders a turn is flipped inward: a left at columns 0 to 3
                        // becomes right, and a right at columns 11 to 14 (tileXC-4 and up) becomes
                        // left.
                        if(i <= 3) tileType = tileTypes.right;
                    } else if(60 <= rnd && rnd < 80) 
                    {
                        tileType = tileTypes.right;
                        if(i >= tileXC-4) tileType = tileTypes.left;
                    }
                            
                    // A column continues a path in three cases: when the cell below is connected
                    // and is a center, a thorn or an empty cell; when a left tile sits
                    // below-right, since a left shifts the path one column down; or when a right
                    // tile sits below-left. In the straight case, a gap is made only when the cell
                    // below is not empty, so gaps do not stack in one column.
                    bool create = false;
                    //타일 점프 제한
                    if(getTile(i, ty-1).connect)
                    {
                        if(getTile(i, ty-1).type == tileTypes.center || getTile(i, ty-1).type == tileTypes.thorn || getTile(i, ty-1).type == tileTypes.none) 
                        {
                            create = true;
                            if(rnd2 == 0 && getTile(i, ty-1).type != tileTypes.none) tileType = tileTypes.none;
                        }
                    } else if(getTile(i+1, ty-1).type == tileTypes.left)
                    {
                        create = true;
                        if(rnd2 == 0)
                        {
                            tileType = tileTypes.none;
                            // After a turn, a requested gap becomes a center again when both cells
                            // two rows down, under the turn and under this column, are empty, and
                            // the cell beyond them is not another left (another right on the
                            // mirrored side).
                            if(getTile(i+1, ty-2).type == tileTypes.none && getTile(i, ty-2).type == tileTypes.none && getTile(i+2, ty-2).type != tileTypes.left)
                                tileType = tileTypes.center;
                        }
                    } else if(getTile(i-1, ty-1).type == tileTypes.right)
                    {
                        create = true;
                        if(rnd2 == 0)
                        {
                            tileType = tileTypes.none;
                            if(getTile(i-1, ty-2).type == tileTypes.none && getTile(i, ty-2).type == tileTypes.none && getTile(i-2, ty-2).type != tileTypes.right)
                                tileType = tileTypes.center;
                        }
                    }

                    // A connected center two rows down followed by an empty cell forces a tile
                    // here: a thorn with chance 8 in 11, otherwise the type chosen above.
                    if(getTile(i, ty-2).type == tileTypes.center && getTile(i, ty-2).connect && getTile(i, ty-1).type == tileTypes.none) 
                    {
                        create = true;
                        if(rnd3 < 8) tileType = tileTypes.thorn;
                    }
                    
                    //타일생성
                    if(create)
                    {
                        createPatternBaseX = i;
                        // Outside the tutorial and magnet demo the chosen type is laid. Those two
                        // modes always lay a center and hand the following rows to their scripted
                        // patterns.
                        if(!gameMgr.tutorial && !gameMgr.magnetDemo)
                        {
                            makeTile(t, tileType, true);
                            
                            // A center at columns 4 to 10, outside fly mode, may start a set
                            // piece. rnd3 0 to 2 starts pattern 2 at any stage; 4, 7 and 9 need
                            // stage 1 or more; 3, 5, 6 and 8 need stage 2 or more; 10 starts
                            // nothing. Because this runs inside the column loop, a later column in
                            // the same row can replace both the pattern and the base column.
                            if(tileType == tileTypes.center && !flyMode && (4<=i && i<=tileXC-5))
                            {
                                if(rnd3<=2 && (0<=stageLevel))
                                {
                                    createPattern = 2;
                                    createPatternStep = 3;
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==3 && (2<=stageLevel))
                                {
                                    createPattern = 3;
                                    createPatternStep = 3;
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==4 && (1<=stageLevel))
                                {
                                    createPattern = 4;
                                    createPatternStep = UnityEngine.Random.Range(4,7); //4,5,6
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==5 && (2<=stageLevel))
                                {
                                    createPattern = 5;
                                    createPatternStep = 4;
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==6 && (2<=stageLevel))
                                {
                                    createPattern = 6;
                                    createPatternStep = 12;
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==7 && (1<=stageLevel))
                                {
                                    createPattern = 7;
                                    createPatternStep = UnityEngine.Random.Range(12,18); //12,13,14,15,16,17
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==8 && (2<=stageLevel))
                                {
                                    createPattern = 8;
                                    createPatternStep = UnityEngine.Random.Range(18,30);
                                    createPatternCurrentStep = 0;
                                } else if(rnd3==9 && (1<=stageLevel))
                                {
                                    createPattern = 9;
                                    createPatternCurrentStep = 0;
                                }
                            }

                            // Once fly mode has covered its distance, the landing strip (pattern
                            // 12) is queued. The base column is shifted one step in the direction
                            // a left or right tile leads, and 15 further steps are planned.
                            if(flyMode && currentDistance>=flyModeEndDistance && !flyModeEndTileCreated)
                            {
                                createPattern = 12;
                                if(tileType == tileTypes.left) createPatternBaseX -= 1;
                                else if(tileType == tileTypes.right) createPatternBaseX += 1;
                                createPatternStep = 15;
                                createPatternCurrentStep = 0;
                            }
                        } else
                        {
                            makeTile(t, tileTypes.center, true);
                            
                            if(gameMgr.tutorial)
                            {
                                createPattern = 1;
                                createPatternStep = 20;
                                createPatternCurrentStep = 0;
                            } else if(gameMgr.magnetDemo)
                            {
                                createPattern = -1;
                                createPatternStep = 20;
                                createPatternCurrentStep = 0;
                            }
                        }
                    }
                }
                break;
            // Magnet demo loop of 22 rows around the base column. Step 0 lays a right at the base.
            // Steps 1 to 9 lay two lanes at base-1 and base+1, with a coin on base-1 every row and
            // a banana on base+1 at steps 4 and 8. Lefts follow at steps 10 and 11. Steps 12 to 20
            // lay the lanes with the item roles swapped. Step 21 lays a right at base-1 and sets
            // the counter to -1, so the increment wraps it to 0.
            case -1: //Magnet
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) makeTile(getTile((int)createPatternBaseX , ty), tileTypes.right, true);
                else if(0<createPatternCurrentStep && createPatternCurrentStep<10)
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    if(createPatternCurrentStep%4 == 0) setTileItem(getTile((int)(createPatternBaseX+1) , ty) ,1);
                    setTileItem(getTile((int)(createPatternBaseX-1) , ty) ,2);
                } 
                else if(createPatternCurrentStep == 10) makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.left, true);
                else if(createPatternCurrentStep == 11) makeTile(getTile((int)createPatternBaseX , ty), tileTypes.left, true);
                else if(11<createPatternCurrentStep && createPatternCurrentStep<21)
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    if(createPatternCurrentStep%4 == 0) setTileItem(getTile((int)(createPatternBaseX-1) , ty) ,1);
                    setTileItem(getTile((int)(createPatternBaseX+1) , ty) ,2);
                }
                else if(createPatternCurrentStep == 21) 
                {
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.right, true);
                    createPatternCurrentStep = -1;
                }
                createPatternCurrentStep++;

                // Same switch to the landing strip as in free generation, with a shorter strip of
                // 5 further steps.
                if(flyMode && currentDistance>=flyModeEndDistance && !flyModeEndTileCreated)
                {
                    createPattern = 12;
                    if(tileType == tileTypes.left) createPatternBaseX -= 1;
                    else if(tileType == tileTypes.right) createPatternBaseX += 1;
                    createPatternStep = 5;
                    createPatternCurrentStep = 0;
                    Debug.Log("플라이모드 종료 패턴 시작.");
                }
                
                break;
            // Scripted tutorial track in the base column that repeats after step 80. Straight runs
            // of centers are broken by empty rows at steps 0, 7, 14, 20, 26, 32, 38 and 49, which
            // are the cells the player is asked to fill. Thorns are placed beside the path or
            // straight ahead of it, so some prompts call for a turn and others for a jump.
            case 1:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(1<=createPatternCurrentStep && createPatternCurrentStep<=6) makeTile(t, tileTypes.center, true);
                else if(8<=createPatternCurrentStep && createPatternCurrentStep<=13) makeTile(t, tileTypes.center, true);
                else if(createPatternCurrentStep == 15) 
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                } else if(16<=createPatternCurrentStep && createPatternCurrentStep<=19) makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                else if(createPatternCurrentStep == 21)
                {
                    makeTile(getTile((int)createPatternBaseX , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                }
                else if(22<=createPatternCurrentStep && createPatternCurrentStep<=25) makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                else if(createPatternCurrentStep == 27)
                {
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);
                } else if(28<=createPatternCurrentStep && createPatternCurrentStep<=31) makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                else if(createPatternCurrentStep == 33) 
                {
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                } else if(34<=createPatternCurrentStep && createPatternCurrentStep<=37) makeTile(t, tileTypes.center, true);
                else if(createPatternCurrentStep == 39) makeTile(t, tileTypes.thorn, true);
                else if(40<=createPatternCurrentStep && createPatternCurrentStep<=48) makeTile(t, tileTypes.center, true);
                else if(createPatternCurrentStep == 50) makeTile(t, tileTypes.thorn, true);
                else if(51<=createPatternCurrentStep && createPatternCurrentStep<=80) makeTile(t, tileTypes.center, true);
                createPatternCurrentStep++;
                if(80<createPatternCurrentStep) createPatternCurrentStep = 0;
                break;
            // Fork of two rows after an empty row. Step 1 puts a center on one side of the base
            // and a thorn on the other, and step 2 continues the same side before free generation
            // resumes. The side is random but forced inward: a base above 10 (tileXC-5) always
            // takes base-1, and a base below 4 always takes base+1.
            case 2:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(createPatternCurrentStep == 1)
                {
                    createPatternRandom = UnityEngine.Random.Range(0,2);
                    if(createPatternRandom == 0)
                    {
                        if(tileXC-5 < createPatternBaseX) 
                        {
                            createPatternRandom = 1;
                            Debug.Log(createPatternBaseX+" : 더이상 플러스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }
                    else if(createPatternRandom == 1) 
                    {
                        if(4 > createPatternBaseX) 
                        {
                            createPatternRandom = 0;
                            Debug.Log(createPatternBaseX+" : 더이상 마이너스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }

                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                        makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.thorn, false);
                    } else if(createPatternRandom == 1)
                    {
                        makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    }
                }
                else if(createPatternCurrentStep == 2)
                {
                    if(createPatternRandom == 0) makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    else if(createPatternRandom == 1) makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    createPattern = 0;
                } 
                createPatternCurrentStep++;
                break;
            // Two empty rows, then two identical rows with one center among base+2, base and
            // base-2 and thorns in the other two. Choice 0 is base+2, 1 is the base and 2 is
            // base-2, with the same inward correction near the borders. Free generation resumes
            // after step 3.
            case 3:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(createPatternCurrentStep == 1) {}
                else if(createPatternCurrentStep == 2)
                {
                    createPatternRandom = UnityEngine.Random.Range(0,3);
                    if(createPatternRandom == 0)
                    {
                        if(tileXC-5 < createPatternBaseX) 
                        {
                            createPatternRandom = 2;
                            Debug.Log(createPatternBaseX+" : 더이상 플러스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }
                    else if(createPatternRandom == 2) 
                    {
                        if(4 > createPatternBaseX) 
                        {
                            createPatternRandom = 0;
                            Debug.Log(createPatternBaseX+" : 더이상 마이너스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }

                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else if(createPatternRandom == 1)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.center, true);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else if(createPatternRandom == 2)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                    }
                }
                else if(createPatternCurrentStep == 3)
                {
                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else if(createPatternRandom == 1)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.center, true);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else if(createPatternRandom == 2)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                    }
                    createPattern = 0;
                } 
                createPatternCurrentStep++;
                break;
            // Lanes at base-1 and base+1 run from step 1 to createPatternStep-3. Step
            // createPatternStep-2 is empty, and the final row puts a center at the base between
            // thorns at base±2. With createPatternStep 5: step 0 is empty, steps 1 and 2 are
            // lanes, step 3 is empty and step 4 is the final row.
            case 4:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(createPatternCurrentStep == 1)
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                }
                else if(createPatternCurrentStep == createPatternStep-2) {}
                else if(createPatternCurrentStep == createPatternStep-1) //마지막 스텝
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    createPattern = 0;
                } else //그 사이 스텝
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                } 
                createPatternCurrentStep++;
                break;
            // Step 1 lays centers at base-1 and base+1 with only one of them connected. The choice
            // comes from rounding Random.value to 0 or 1, where 0 connects base+1, and the same
            // inward correction applies. Step 2 is empty. Steps 3 and 4 put a center at base±2 on
            // the connected side, with thorns at the base and on the other side.
            case 5:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(createPatternCurrentStep == 1)
                {
                    createPatternRandom = Mathf.RoundToInt(UnityEngine.Random.value);
                    if(createPatternRandom == 0)
                    {
                        if(tileXC-5 < createPatternBaseX) 
                        {
                            createPatternRandom = 1;
                            Debug.Log(createPatternBaseX+" : 더이상 플러스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }
                    else if(createPatternRandom == 1) 
                    {
                        if(4 > createPatternBaseX) 
                        {
                            createPatternRandom = 0;
                            Debug.Log(createPatternBaseX+" : 더이상 마이너스 되는 걸 막음 createPatternRandom 변경.");
                        }
                    }

                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                        makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, false);
                    } else 
                    {
                        makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, false);
                        makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    }
                }
                else if(createPatternCurrentStep == 2) {}
                else if(createPatternCurrentStep == 3)
                {
                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                    }
                }
                else if(createPatternCurrentStep == 4)
                {
                    if(createPatternRandom == 0)
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    } else
                    {
                        makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                        makeTile(t, tileTypes.thorn, false);
                        makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                    }
                    createPattern = 0;
                } 
                createPatternCurrentStep++;
                break;
            // Thirteen rows that alternate empty rows with patterned ones. First come lanes at
            // base±1, then centers at base±2 with a thorn between them. Next are lanes at base±1
            // flanked by thorns at base±3, then three centers at the base and base±2, and then the
            // flanked lanes again. The pattern closes with two rows of a center at the base
            // between thorns at base±2.
            case 6:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) {}
                else if(createPatternCurrentStep == 1)
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                }
                else if(createPatternCurrentStep == 2) {}
                else if(createPatternCurrentStep == 3)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                    makeTile(t, tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                }
                else if(createPatternCurrentStep == 4) {}
                else if(createPatternCurrentStep == 5)
                {
                    makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);
                }
                else if(createPatternCurrentStep == 6) {}
                else if(createPatternCurrentStep == 7)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                }
                else if(createPatternCurrentStep == 8) {}
                else if(createPatternCurrentStep == 9)
                {
                    makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);
                }
                else if(createPatternCurrentStep == 10) {}
                else if(createPatternCurrentStep == 11)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                }
                else if(createPatternCurrentStep == 12)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    createPattern = 0;
                } 
                createPatternCurrentStep++;
                break;
            // Lanes at base±1 carry a coin on one side (createPatternRandom 0 is base-1). They are
            // interrupted at the midpoint floor((createPatternStep-1)/2) by an empty row, a
            // center-between-thorns row and another empty row, after which the coin side is
            // re-picked. With createPatternStep 13 the midpoint is 6: steps 1 to 4 are lanes, 5
            // empty, 6 the narrow row, 7 empty, 8 to 10 lanes, 11 empty and 12 the final narrow
            // row.
            case 7:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) createPatternRandom = Mathf.RoundToInt(UnityEngine.Random.value);
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2)-1) {}
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2))
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);

                    createPatternRandom = Mathf.RoundToInt(UnityEngine.Random.value);
                }
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2)+1) {}
                else if(createPatternCurrentStep == createPatternStep-2) {}
                else if(createPatternCurrentStep == createPatternStep-1)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    createPattern = 0;
                }
                else //그 사이 스텝
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    if(createPatternRandom == 0) setTileItem(getTile((int)(createPatternBaseX-1) , ty), 2);
                    else setTileItem(getTile((int)(createPatternBaseX+1) , ty), 2);
                }
                createPatternCurrentStep++;
                break;
            // Three lanes at base-2, base and base+2, with a coin in lane createPatternRandom (0
            // is base-2, 1 the base, 2 base+2). The lanes are broken at the midpoint and near the
            // end by rows of two centers at base±1 between thorns at base±3. With
            // createPatternStep 20 the midpoint is 9: steps 0 and 2 are empty, 1 is two lanes, 3
            // to 7 three lanes, 8 empty, 9 narrow, 10 empty, 11 to 15 three lanes, 16 empty, 17
            // narrow, 18 empty and 19 the final center between thorns.
            case 8:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) createPatternRandom = UnityEngine.Random.Range(0,3); //0,1,2
                else if(createPatternCurrentStep == 1)
                {
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                }
                else if(createPatternCurrentStep == 2) {}
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2)-1) {}
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2))
                {
                    makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);

                    //왼쪽
                    if(createPatternRandom == 0) createPatternRandom += UnityEngine.Random.Range(0,2); //0,1
                    //가운데
                    else if(createPatternRandom == 1) createPatternRandom = UnityEngine.Random.Range(0,3); //0,1,2
                    //오른쪽
                    else if(createPatternRandom == 2) createPatternRandom -= UnityEngine.Random.Range(0,2); //1,2
                }
                else if(createPatternCurrentStep == Mathf.FloorToInt((createPatternStep-1)/2)+1) {}
                else if(createPatternCurrentStep == createPatternStep-4) {}
                else if(createPatternCurrentStep == createPatternStep-3)
                {
                    makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.thorn, false);
                    makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);
                }
                else if(createPatternCurrentStep == createPatternStep-2) {}
                else if(createPatternCurrentStep == createPatternStep-1)
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.thorn, false);
                    makeTile(t, tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.thorn, false);
                    createPattern = 0;
                }
                else //그 사이 스텝
                {
                    makeTile(getTile((int)(createPatternBaseX+2) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-0) , ty), tileTypes.center, true);
                    makeTile(getTile((int)(createPatternBaseX-2) , ty), tileTypes.center, true);
                    if(createPatternRandom == 0) setTileItem(getTile((int)(createPatternBaseX-2) , ty), 2);
                    else if(createPatternRandom == 1) setTileItem(getTile((int)(createPatternBaseX-0) , ty), 2);
                    else if(createPatternRandom == 2) setTileItem(getTile((int)(createPatternBaseX+2) , ty), 2);
                }
                createPatternCurrentStep++;
                break;
            // Three empty rows, then two rows with four candidate columns: base+3, base+1, base-1
            // and base-3. Only the column picked at step 0 (0 to 3 in that order) is a center, and
            // the rest are thorns. Free generation resumes after step 4.
            case 9:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0) createPatternRandom = UnityEngine.Random.Range(0,4); //0,1,2,3
                else if(createPatternCurrentStep == 1) {}
                else if(createPatternCurrentStep == 2) {}
                else if(createPatternCurrentStep >= 3)
                {
                    if(createPatternRandom == 0) makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.center, true);
                    else makeTile(getTile((int)(createPatternBaseX+3) , ty), tileTypes.thorn, false);
                    if(createPatternRandom == 1) makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.center, true);
                    else makeTile(getTile((int)(createPatternBaseX+1) , ty), tileTypes.thorn, false);
                    if(createPatternRandom == 2) makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.center, true);
                    else makeTile(getTile((int)(createPatternBaseX-1) , ty), tileTypes.thorn, false);
                    if(createPatternRandom == 3) makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.center, true);
                    else makeTile(getTile((int)(createPatternBaseX-3) , ty), tileTypes.thorn, false);

                    if(createPatternCurrentStep == 4) createPattern = 0;
                } 
                createPatternCurrentStep++;
                break;
            // Landing strip after fly mode: a straight run of centers in the base column for
            // createPatternStep+1 rows. Its first cell is marked catOn and stored as
            // flyModeEndTile together with the time and the cat x. Update uses these to glide the
            // cat onto the column and to end fly mode when that cell reaches the cat.
            case 12:
                t = getTile((int)createPatternBaseX , ty);
                if(createPatternCurrentStep == 0)
                {
                    makeTile(t, tileTypes.center, true);
                    flyModeEndTileCreated = true;

                    flyModeEndTileCreatedTime = currentTime;
                    flyModeEndTileCreatedCatPosX = catPos.x;
                    flyModeEndTile = getTile((int)createPatternBaseX , ty);
                    ((tileData)flyModeEndTile).catOn = true;
                }
                else if(createPatternCurrentStep <createPatternStep) makeTile(t, tileTypes.center, true);
                else if(createPatternCurrentStep == createPatternStep) {
                    makeTile(t, tileTypes.center, true);
                    createPattern = 0;
                }
                createPatternCurrentStep++;
                break;
        }

        // The row reaches the cat 27 rows later, and each row is one distance unit or 10 displayed
        // metres. At currentDistance 22.4 this gives (22+27)*10 = 490.
        createTileDistace = (int)((Mathf.Floor(currentDistance)+27)*10);
        // A plain marker appears every 500 m, but only when it is more than 270 m from ud.score,
        // leaving that stretch to the best-score marker.
        if(createTileDistace % 500 == 0)
        {
            bool sendPack = false;
            if(ud.score-270 > createTileDistace) sendPack = true;
            else if(ud.score+270 < createTileDistace) sendPack = true;

            if(sendPack)
            {
                groundTextObjNumber.textValue = createTileDistace;
                // The label sits 0.75 columns left of the last created tile, or 1.75 when that
                // tile is a left. lastCreateTile is null when this row received no tile, and then
                // the base column is used instead.
                if(lastCreateTile == null) groundTextObjNumber.obj.transform.localPosition = new Vector3(createPatternBaseX-0.75f,0,0);
                else if(lastCreateTile.type != tileTypes.left) groundTextObjNumber.obj.transform.localPosition = new Vector3(lastCreateTile.pos.x-0.75f,0,0);
                else groundTextObjNumber.obj.transform.localPosition = new Vector3(lastCreateTile.pos.x-1.75f,0,0);
                groundTextObjNumber.obj.transform.localEulerAngles = new Vector3(-mapPivotAngle,0,180);
                groundTextObjNumber.tm.text = "<b><color='#ffffffff'><size=45>"+groundTextObjNumber.textValue+"</size>m</color></b>";
                groundTextObjNumber.rend.enabled = true;
            }
        }

        // The best-score marker goes on the first row whose distance reaches ud.score, found by
        // comparing with the previous row's distance. Its caption is entry 4 of the text table.
        if(prevCreateTileDistace < ud.score && createTileDistace >= ud.score)
        {
            groundTextObjNumber.textValue = createTileDistace;
            if(lastCreateTile == null) groundTextObjNumber.obj.transform.localPosition = new Vector3(createPatternBaseX-0.75f,0,0);
            else if(lastCreateTile.type != tileTypes.left) groundTextObjNumber.obj.transform.localPosition = new Vector3(lastCreateTile.pos.x-0.75f,0,0);
            else groundTextObjNumber.obj.transform.localPosition = new Vector3(lastCreateTile.pos.x-1.75f,0,0);
            groundTextObjNumber.obj.transform.localEulerAngles = new Vector3(-mapPivotAngle,0,180);
            groundTextObjNumber.tm.text = "<b><color='#ffffffff'>"+tLoader.getText(csvTypes.text,4)+" : <size=45>"+groundTextObjNumber.textValue+"</size>m</color></b>";
            groundTextObjNumber.rend.enabled = true;
        }
        prevCreateTileDistace = createTileDistace;
        
        //배경탄생
        int randObjX = System.Int32.MinValue;
        if(ty%2 == 0)
        {
            randObjX = -1;
            for(i=0; i<tileXC; i++)
            {
                t = getTile(i,ty);
                if(t.type != tileTypes.none && randObjX < t.pos.x) randObjX = (int)t.pos.x;
            }
            if(randObjX != -1) randObjX = (3+UnityEngine.Random.Range(0,2))+randObjX;
        } else
        {
            randObjX = tileXC+1;
            for(i=0; i<tileXC; i++)
            {
                t = getTile(i,ty);
                if(t.type != tileTypes.none && randObjX > t.pos.x) randObjX = (int)t.pos.x;
            }
            if(randObjX != tileXC+1) randObjX = randObjX-(3+UnityEngine.Random.Range(0,2));
            else randObjX = -1;
        }

        if(ty%3 == 0) setBgObj((bgObjData)bgObjArr[ty/3] , new Vector2(randObjX, ty));
    }
    
    /// <summary>
    /// Frees cell t: its model returns to the pool for its type, is deactivated and is reparented
    /// off the map. The cell becomes an empty, unconnected, unreached cell, and any item on it is
    /// released as well. On an empty cell, only the flags are reset.
    /// </summary>
    public virtual void removeTile(tileData t)
    {
        if(t.type != tileTypes.none)
        {
            switch(t.type){
                case tileTypes.jump: 
                    tJumps.push(t.model);
                    break;
                case tileTypes.center: 
                    tCenters.push(t.model);
                    break;
                case tileTypes.left: 
                    tLefts.push(t.model);
                    break;
                case tileTypes.right: 
                    tRights.push(t.model);
                    break;
                case tileTypes.thorn: 
                    tThorns.push(t.model);
                    break;
            }
            t.model.transform.parent = preloadTileTypesParent.transform;
            t.model.active = false;
            t.model = null;
        }

        t.type = tileTypes.none;
        t.connect = false;
        t.catOn = false;

        if(t.itemType != 0) delTileItem(t);
    }
    
    /// <summary>
    /// Returns the cell at column x and row y, with x clamped to 0 to 14 and y wrapped around the
    /// 36 rows. For example, y -1 gives row 35, y -36 gives 36 which becomes 0, and y 37 gives 1. x
    /// -1 and x 16 give columns 0 and 14, so a lookup past a border returns the border cell itself.
    /// </summary>
    public virtual tileData getTile(int x , int y)
    {
        if(x < 0) x = 0;
        else if(tileXC-1 < x) x = tileXC-1;

        if(y >= 0) y = y%tileYC;
        else 
        {
            y = tileYC-(Mathf.Abs(y)%tileYC);
            if(y == tileYC) y = 0;
        }

        return tiles[x , y];
    }
    
    /// <summary>
    /// Restores the starting track for a new run or a continue. The pivot is set to startAngle, and
    /// every cell is rebuilt as a reached center column at tileXC/2 with empty cells beside it and
    /// background objects on every third row. The cat is put on that column, and speed and
    /// generator state are reset. Item timers restart, with the first coin due after half an
    /// interval; fly mode ends and the continue count is cleared. currentDistance, currentTime and
    /// stageLevel are left unchanged.
    /// </summary>
    public virtual void resetMap(float startAngle)
    {
        damage = damageTypes.none;
        
        Vector3 mapAngle = mapPivot.transform.localEulerAngles;
        mapAngle.x = startAngle;
        mapPivot.transform.localEulerAngles = mapAngle;
        mapPivotAngle = startAngle;

        groundTextObjNumber.tm.text = String.Empty;
        
        for(int i=0; i<tileYC; i++)
        {
            for(int j=0; j<tileXC; j++)
            {
                removeTile(tiles[j,i]);
                tiles[j,i].prevFrameAngle = i * 10 - startAngle;
                
                if(j == tileXC/2)
                {
                    makeTile(tiles[j,i], tileTypes.center, true);
                    tiles[j,i].catOn = true;
                    tiles[j,i].rend.sharedMaterial = matActiveTile;
                    if(i%3 == 0)
                        if(i%2 == 0)
                            setBgObj((bgObjData)bgObjArr[i/3] , new Vector2(j+3+UnityEngine.Random.Range(0,2), i));
                        else setBgObj((bgObjData)bgObjArr[i/3] , new Vector2(j-3-UnityEngine.Random.Range(0,2), i));
                } else makeTile(tiles[j,i], tileTypes.none, false);
            }
        }
        catPos.x = tileXC/2;
        Vector3 catLocalPos = cat.transform.localPosition;
        catLocalPos.x = mapPivot.transform.localPosition.x + catPos.x;
        cat.transform.localPosition = catLocalPos;
        speed = resetSpeed;
        createPattern = 0;
        reservePlayerCreateTileType = -1;

        bananaCount = 0;
        createBananaTime = createBananaInterval;
        createCoinTime = createCoinInterval*0.5f;
        prevTutorialTile = null;
        
        flyModeEnd();

        watchLifeAdCount = 0;
    }
    
    /// <summary>
    /// Only records the request. Update lays the tile on controlTile in a frame where control is
    /// possible. Requests are ignored without a control tile, while damaged or while paused, and a
    /// later request replaces an earlier one that has not been applied yet.
    /// </summary>
    public virtual void playerCreateTile(int type)
    {
        if(controlPossible && damage == damageTypes.none && !pause) reservePlayerCreateTileType = type;
    }
    
    /// <summary>
    /// Coroutine that demonstrates a move. It plays the matching animation on the tutorial UI,
    /// waits half a second and then requests the tile, which takes effect only if a control tile
    /// exists at that moment.
    /// </summary>
    public virtual IEnumerator tutorialCreateTile(tileTypes type)
    {
        switch(type)
        {
        case tileTypes.center:
            this.uiSceneTutorial.GetComponent<Animation>().Play("center");
            break;
        case tileTypes.right:
            this.uiSceneTutorial.GetComponent<Animation>().Play("right");
            break;
        case tileTypes.left:
            this.uiSceneTutorial.GetComponent<Animation>().Play("left");
            break;
        case tileTypes.jump:
            this.uiSceneTutorial.GetComponent<Animation>().Play("jump");
            break;
        }
        yield return new WaitForSeconds(0.5f);
        playerCreateTile((int)type);
    }
    
    /// <summary>
    /// Enters fly mode for the next 18 distance units (180 m). The cat is lifted from its running
    /// height of 5 to 5.5, any pending tile request is dropped and the fly animation plays.
    /// createLevelTile queues the landing strip once currentDistance passes flyModeEndDistance.
    /// </summary>
    public virtual void flyModeStart()
    {
        flyMode = true;
        flyModeEndTileCreated = false;
        flyModeEndDistance = currentDistance + 18f;
        Vector3 catLocalPos = cat.transform.localPosition;
        catLocalPos.y = 5.5f;
        cat.transform.localPosition = catLocalPos;
        reservePlayerCreateTileType = -1;
        catMgr.aniPlay("fly");
        cat.transform.localEulerAngles = new Vector3(0,0,0);
    }
    
    /// <summary>
    /// Leaves fly mode by clearing the banana count and the landing cell, putting the cat back at
    /// height 5 and playing the run animation. resetMap calls it on every reset, so it also runs
    /// when the cat is not flying.
    /// </summary>
    public virtual void flyModeEnd()
    {
        bananaCount = 0;
        flyMode = false;
        flyModeEndTile = null;
        Vector3 catLocalPos = cat.transform.localPosition;
        catLocalPos.y = 5;
        cat.transform.localPosition = catLocalPos;
        catMgr.aniPlay("run");
    }
    
    /// <summary>
    /// The pools must be stocked before makeMap, whose makeTile calls draw from them.
    /// </summary>
    public virtual void Start()
    {
        preloadTileTypes();
        makeMap();
    }
    
    /// <summary>
    /// Records whether a continue ad is available; Update offers a continue only when this is true.
    /// </summary>
    public virtual void lifeAdIsReady(bool b) { readyLifeAd = b; }
    
    /// <summary>
    /// Ends the death wait by clearing the pending reset, reviving the cat, rebuilding the track
    /// and hiding the continue UI. i == 0 sends the game to the score scene. Any other value
    /// continues the run, and resetMap has just zeroed watchLifeAdCount, so incrementing it to 1
    /// blocks a second offer until the next resetMap.
    /// </summary>
    public virtual void lifeAdWatched(int i)
    {
        mapResetTime = 0;
        playerDead = false;
        catMgr.aniPlay("run");
        resetMap(-45f);
        gameMgr.uiMgr.SendMessage("uiContinueHide");
        if(i == 0) 
            gameMgr.scene = sceneTypes.score;
        else watchLifeAdCount++;
    }
    
    /// <summary>
    /// Converts the previous and current distance to metres (times 10) and sends an unlock for each
    /// of 2000, 4000 and 6000 m that lies strictly between them. For example, p 199.9 and c 200.3
    /// give 1999 &lt; 2000 &lt; 2003, so the 2000 m unlock is sent.
    /// </summary>
    public virtual void achievementCheck(float p, float c)
    {
        p *= 10;
        c *= 10;
        int achDis = 2000;
        if(p < achDis && achDis < c) gameMgr.SendMessage("unlockAchievement","YOUR_ACHIEVEMENT_ID_2000");
        achDis = 4000;
        if(p < achDis && achDis < c) gameMgr.SendMessage("unlockAchievement","YOUR_ACHIEVEMENT_ID_4000");
        achDis = 6000;
        if(p < achDis && achDis < c) gameMgr.SendMessage("unlockAchievement","YOUR_ACHIEVEMENT_ID_6000");
    }
    
    /// <summary>
    /// Background objects in creation order. makeMap adds one per third row, so entry k belongs to
    /// row 3k.
    /// </summary>
    private Array bgObjArr = new Array();
    /// <summary>
    /// Cycles 3, 0, 1, 2. Values below 2 make a bgObj0 and the others a bgObj1, so objects come out
    /// as bgObj1, bgObj0, bgObj0, bgObj1, bgObj1 and so on.
    /// </summary>
    private int createBgObjTR = 3;
    
    /// <summary>
    /// One frame, in this order: rotate the drum and advance distance, lower a dying cat, handle
    /// the end of the death wait and smooth the camera column. Then scan every row for generation,
    /// reachability, the control tile, tutorial and automatic input, pickups, the magnet, tile
    /// fades and damage. After the scan, place the cat from the tile under it, move the pivot, cat,
    /// shadow, ground and background, and apply a pending tile. Finally steer the camera, update
    /// speed and timers, and advance the stage and its texture blend.
    /// </summary>
    public virtual void Update()
    {
        Application.targetFrameRate = 144;
        float m = 0;
        Vector3 v;
        
        //맵 이동
        if(mapResetTime==0)
        {
            if(gameMgr.scene != sceneTypes.opening && !pause)
            {
                // m is this frame's rotation in degrees, capped at 10, which is one row, so a long
                // frame moves the drum at most one row.
                m = speed*Time.deltaTime;
                if(m>10) m = 10;
                mapPivotAngle -= m;
                // Negative angles are wrapped back into 0 to 360. For example, -5 becomes -5 +
                // 360*(floor(5/360)+1) = 355.
                if(mapPivotAngle < 0) mapPivotAngle += 360*(Mathf.Floor(-mapPivotAngle/360)+1);
                mapPivot.transform.localEulerAngles = new Vector3(mapPivotAngle,0,0);
                birdRootScript.mapPivotAngle = mapPivotAngle;
            }
            
            if(gameMgr.scene == sceneTypes.play)
            {
                prevDistance = currentDistance;
                // One distance unit per 10 degrees, which is one row; displayed metres are ten
                // times this. A shown distance label is hidden once the cat is 30 m past its
                // value.
                currentDistance += m*0.1f;
                if(groundTextObjNumber.rend.enabled == true)
                {
                    if((currentDistance*10-30) > groundTextObjNumber.textValue) groundTextObjNumber.rend.enabled = false;
                }
                if(!gameMgr.tutorial && !gameMgr.magnetDemo)
                {
                    achievementCheck(prevDistance , currentDistance);
                }
            }
        }
        
        tileData t;
        tileData t1;
        tileData t2;
        tileData catTile = null;
        
        //damage가 wait일 때 1.5초간 점점 내려감. 이것은 죽은 후.
        if(damage == damageTypes.wait && catMgr.curAniClip == "down")
        {
            // During the death wait the cat sinks from 4.5 to 3.5 over the 1.5 s before
            // mapResetTime. With 1.5 s left plusY is 4.5, and with 0.75 s left it is 4.0.
            float plusY = 4.5f - (1 - (mapResetTime - currentTime)/1.5f) * 1f;
            v = cat.transform.localPosition; v.y = plusY; cat.transform.localPosition = v;
        }
        //마지막 목숨 광고 확인.
        if(currentTime >= mapResetTime && mapResetTime != 0)
            if(playerDead)
            {
                // A continue is offered only when an ad is ready, none has been watched this run
                // and the run passed 50 units (500 m). While the offer stands, this branch runs
                // every frame until lifeAdWatched clears mapResetTime. Otherwise the run ends at
                // once.
                if(readyLifeAd && watchLifeAdCount == 0 && currentDistance>50)
                {
                    gameMgr.uiMgr.SendMessage("uiContinueShow");
                }
                else
                {
                    mapResetTime = 0;
                    playerDead = false;
                    catMgr.aniPlay("run");
                    gameMgr.scene = sceneTypes.score;
                    resetMap(-45f);
                }
            }
        
        //mainCamera X Move
        if(!flyMode)
        {
            // Outside fly mode the camera column is the average x of tiles seen in the 75 to 85
            // degree band during the previous frame's scan. It keeps its old value when no tile
            // was seen. In fly mode it follows the cat.
            if(mainCamTileTargetXSumCount != 0) mainCamTileTarget = mainCamTileTargetXSum / mainCamTileTargetXSumCount;
        }
        else
        {
            mainCamTileTarget = catPos.x;
        }
        // The smoothed column moves toward the target at 4 columns per second and stops on it
        // without overshooting.
        if(mainCamTileSmoothTarget < mainCamTileTarget)
        {
            mainCamTileSmoothTarget += 4f*Time.deltaTime;
            if(mainCamTileSmoothTarget > mainCamTileTarget) mainCamTileSmoothTarget = mainCamTileTarget;
        }
        if(mainCamTileSmoothTarget > mainCamTileTarget)
        {
            mainCamTileSmoothTarget -= 4f*Time.deltaTime;
            if(mainCamTileSmoothTarget < mainCamTileTarget) mainCamTileSmoothTarget = mainCamTileTarget;
        }
        mainCamTileTargetXSum = 0f;
        mainCamTileTargetXSumCount = 0f;
        
        //타일과 캣 충돌체크
        controlPossible = false;
        // Rows are scanned in index order and columns from left to right. The first qualifying
        // empty cell becomes controlTile for this frame.
        for(int y=0; y<tileYC; y++)
        {
            // Row angle on the drum. Row 30 with mapPivotAngle 100 gives 400, which wraps to 40.
            // The cat sits near 0 degrees, and rows approach it as the pivot angle falls, so row
            // y-1 reaches the cat before row y.
            currentAngle = y*10+mapPivotAngle;
            if(currentAngle < 0) currentAngle += 360;
            if(currentAngle > 360) currentAngle -= 360;
            //타일 생성
            t = tiles[0,y];
            // Generation fires when the row's column-0 cell was above 270 last frame and is below
            // it now, which happens once per turn. It is skipped outside play and during the death
            // wait.
            if(t.prevFrameAngle > 270 && currentAngle < 270 && gameMgr.scene == sceneTypes.play && damage != damageTypes.wait) createLevelTile(y);
            
            for(int x=0; x<tileXC; x++)
            {
                t = tiles[x,y];
                // t1 and t2 are the cells one and two rows earlier in the cat's path, in the same
                // column.
                t1 = getTile(x,y-1);
                t2 = getTile(x,y-2);
                
                t.currentAngle = currentAngle;
                
                //catOn이 false이고 범위 안일 때만 체크
                if(currentAngle > createTilePossibleStartLine && currentAngle < createTilePossibleEndLine && !t.catOn)
                {
                    // Reachability is settled only inside the check band and only grows: once set,
                    // catOn stays true until the cell is rebuilt. A tile is reached from a reached
                    // center below, or a reached jump below unless this tile turns. It is also
                    // reached from a reached left below-right or a reached right below-left, a
                    // reached jump two rows below when the middle cell does not turn, or a reached
                    // empty cell below, which is the air cell a jump crossed.
                    if(t.type != tileTypes.none)
                    {
                        if(t1.type == tileTypes.center)
                        {
                            if(t1.catOn == true) t.catOn = true;
                        }
                        else if(t1.type == tileTypes.jump) 
                        {
                            if(t1.catOn == true && t.type != tileTypes.left && t.type != tileTypes.right) t.catOn = true;
                        } else if(getTile(x+1,y-1).type == tileTypes.left)
                        {
                            if(getTile(x+1,y-1).catOn == true) t.catOn = true;
                        } else if(getTile(x-1,y-1).type == tileTypes.right)
                        {
                            if(getTile(x-1,y-1).catOn == true) t.catOn = true;
                        }

                        if(t2.type == tileTypes.jump && t2.catOn == true && t1.type != tileTypes.left && t1.type != tileTypes.right)
                        {
                            t.catOn = true;
                        }
                        // A turn tile with a reached jump two rows below also marks the cell in
                        // between. A left also accepts a reached jump two rows down in column x-1,
                        // and a right one in column x+1, marking the cell above that jump.
                        if(t.type == tileTypes.left)
                        {
                            if(t2.type == tileTypes.jump && t2.catOn == true)
                            {
                                t1.catOn = true;
                                t.catOn = true;
                            }
                            if(getTile(x-1,y-2).type == tileTypes.jump && getTile(x-1,y-2).catOn == true)
                            {
                                getTile(x-1,y-1).catOn = true;
                                t.catOn = true;
                            }
                        } else if(t.type == tileTypes.right)
                        {
                            if(t2.type == tileTypes.jump && t2.catOn == true)
                            {
                                t1.catOn = true;
                                t.catOn = true;
                            }
                            if(getTile(x+1,y-2).type == tileTypes.jump && getTile(x+1,y-2).catOn == true)
                            {
                                getTile(x+1,y-1).catOn = true;
                                t.catOn = true;
                            }
                        }
                        if(t1.type == tileTypes.none && t1.catOn == true)
                        {
                            t.catOn = true;
                        }
                        
                        // The first evaluation turns marker 2 into 0 for a reached tile, which
                        // starts the fade-in further down, or into 1 for an unreached tile. A tile
                        // reached later switches straight to the active material.
                        if(t.matFadeActive == 2)
                        {
                            if(t.catOn)
                            {
                                t.matFadeActive = 0;
                            } else
                            {
                                t.matFadeActive = 1;
                            }
                        } else
                            if(t.catOn)
                            {
                                t.rend.sharedMaterial = matActiveTile;
                            }
                    } else
                    {
                        // An empty cell right after a reached jump is the jump's airborne step, so
                        // it counts as reached.
                        if(t1.type == tileTypes.jump && t1.catOn == true) t.catOn = true;

                        // A control cell is an empty cell the cat is about to arrive at. It
                        // follows a reached left below-right or a reached right below-left. It
                        // also follows a reached cell below that is a center, or any reached
                        // non-jump cell when a jump lies two rows below. It is rejected when
                        // either neighbour in its row holds a tile, and none is offered in fly
                        // mode.
                        if(!controlPossible)
                        {
                            bool isControlTile = false;
                            
                            if(getTile(x+1,y-1).type == tileTypes.left)
                            {
                                if(getTile(x+1,y-1).catOn == true) isControlTile = true;
                            } else if(getTile(x-1,y-1).type == tileTypes.right)
                            {
                                if(getTile(x-1,y-1).catOn == true) isControlTile = true;
                            } else if(t1.type != tileTypes.jump)
                            {
                                if(t1.type == tileTypes.center || t2.type == tileTypes.jump)
                                    if(t1.catOn == true)
                                        isControlTile = true;
                                if(t1.type == tileTypes.thorn && t2.type == tileTypes.jump && t1.catOn == true) isControlTile = true;
                            }
                            if(getTile(x-1,y).type != tileTypes.none || getTile(x+1,y).type != tileTypes.none)
                            {
                                isControlTile = false;
                            }
                            if(isControlTile == true && !flyMode)
                            {
                                controlPossible = true;
                                controlTile = t;
                            }
                        }
                    }
                }

                // Tiles in the 75 to 85 degree band feed the camera's target column for the next
                // frame.
                if(currentAngle >= 75 && currentAngle < 85)
                {
                    if(currentAngle >= 75 && currentAngle < 85 && t.type != tileTypes.none)
                    {
                        mainCamTileTargetXSum += t.pos.x;
                        mainCamTileTargetXSumCount += 1;
                    }
                }

                if(gameMgr.tutorial)
                {
                    // In the tutorial, when the control cell passes 45 to 55 degrees, turn 0
                    // demonstrates the move the next row needs: center, right, left, or a jump
                    // over a thorn. Turn 1 instead shows the matching prompt and sets speed to 0,
                    // stopping the drum until the player acts.
                    if(currentAngle >= 45 && currentAngle < 55 && controlPossible && t == controlTile && t != prevTutorialTile)
                    {
                        if(tutorialPlayerTurn == 0)
                        {
                            if(getTile(x,y+1).type == tileTypes.center)
                                StartCoroutine(tutorialCreateTile(tileTypes.center));
                            else if(getTile(x+1,y+1).type == tileTypes.center)
                                StartCoroutine(tutorialCreateTile(tileTypes.right));
                            else if(getTile(x-1,y+1).type == tileTypes.center)
                                StartCoroutine(tutorialCreateTile(tileTypes.left));
                            else if(getTile(x,y+1).type == tileTypes.thorn)
                                StartCoroutine(tutorialCreateTile(tileTypes.jump));
                            
                            prevTutorialTile = t;
                            tutorialPlayerTurn = 1;
                        } else if(tutorialPlayerTurn == 1)
                        {
                            if(getTile(x,y+1).type == tileTypes.center)
                            {
                                uiSceneTutorial.SendMessage("playerTurnHide",true);
                                uiSceneTutorial.SendMessage("subBoxText",1);
                                tutorialPlayerNeedTile = tileTypes.center;
                                speed = 0;
                            } else if(getTile(x+1,y+1).type == tileTypes.center)
                            {
                                uiSceneTutorial.SendMessage("playerTurnHide",true);
                                uiSceneTutorial.SendMessage("subBoxText",2);
                                tutorialPlayerNeedTile = tileTypes.right;
                                speed = 0;
                            } else if(getTile(x-1,y+1).type == tileTypes.center)
                            {
                                uiSceneTutorial.SendMessage("playerTurnHide",true);
                                uiSceneTutorial.SendMessage("subBoxText",3);
                                tutorialPlayerNeedTile = tileTypes.left;
                                speed = 0;
                            } else if(getTile(x,y+1).type == tileTypes.thorn)
                            {
                                uiSceneTutorial.SendMessage("playerTurnHide",true);
                                uiSceneTutorial.SendMessage("subBoxText",4);
                                tutorialPlayerNeedTile = tileTypes.jump;
                                speed = 0;
                            }
                            
                            prevTutorialTile = t;
                            tutorialPlayerTurn = 2;
                        }
                    }
                } else
                {
                    // Automatic play answers the control cell at 45 to 55 degrees. A tile other
                    // than a thorn straight ahead gets a center, and a thorn gets a jump. An empty
                    // cell ahead gets a left or right chosen by a coin toss and checked against
                    // thorns in the diagonal cells of the next row and two columns over three rows
                    // on.
                    if(autoPlay)
                    {
                        if(currentAngle >= 45 && currentAngle < 55)
                        {
                            if(controlPossible && t == controlTile)
                            {
                                if(getTile(x,y+1).type == tileTypes.none)
                                {
                                    if(UnityEngine.Random.Range(0,2) == 0)
                                    {
                                        if(getTile(x-1,y+1).type != tileTypes.thorn)
                                            if(getTile(x+1,y+1).type != tileTypes.thorn && getTile(x-2,y+3).type == tileTypes.thorn) playerCreateTile((int)tileTypes.right);
                                            else playerCreateTile((int)tileTypes.left);
                                        else if(getTile(x+1,y+1).type != tileTypes.thorn)
                                            if(getTile(x-1,y+1).type != tileTypes.thorn && getTile(x+2,y+3).type == tileTypes.thorn) playerCreateTile((int)tileTypes.left);
                                            else playerCreateTile((int)tileTypes.right);
                                    }
                                    else
                                    {
                                        if(getTile(x+1,y+1).type != tileTypes.thorn)
                                            if(getTile(x-1,y+1).type != tileTypes.thorn && getTile(x+2,y+3).type == tileTypes.thorn) playerCreateTile((int)tileTypes.left);
                                            else playerCreateTile((int)tileTypes.right);
                                        else if(getTile(x-1,y+1).type != tileTypes.thorn)
                                            if(getTile(x+1,y+1).type != tileTypes.thorn && getTile(x-2,y+3).type == tileTypes.thorn) playerCreateTile((int)tileTypes.right);
                                            else playerCreateTile((int)tileTypes.left);
                                    }
                                } else if(getTile(x,y+1).type != tileTypes.none && getTile(x,y+1).type != tileTypes.thorn)
                                    playerCreateTile((int)tileTypes.center);
                                else if(getTile(x,y+1).type == tileTypes.thorn)
                                    playerCreateTile((int)tileTypes.jump);
                            }
                        }
                    }
                    // With the magnet cat selected, the control cell becomes a jump automatically
                    // when a thorn is straight ahead, or when the next row is empty and the one
                    // after holds a center.
                    if(ud.selectCat == (int)catTypes.magnet)
                    {
                        if(controlPossible && t == controlTile)
                        {
                            if(getTile(x,y+1).type == tileTypes.thorn)
                            {
                                playerCreateTile((int)tileTypes.jump);
                            } else if(getTile(x,y+1).type == tileTypes.none && getTile(x,y+2).type == tileTypes.center)
                            {
                                playerCreateTile((int)tileTypes.jump);
                            }
                        }
                    }
                }
                
                // The cat band lies within 5 degrees either side of 0. A reached tile there is the
                // cat's tile, and its item is collected unless the cat is passing over it after a
                // jump or is flying. A turn tile right after a jump also counts as the cat's tile,
                // and reaching the landing cell ends fly mode.
                if((0 <= currentAngle && currentAngle <= 5) || (355 <= currentAngle && currentAngle <= 360))
                {
                    if(t.catOn == true)
                    {
                        catTile = t;
                        if(t1.type != tileTypes.jump && !flyMode)
                            if(t.itemType != 0) getTileItem(t);
                    }
                    else if(t1.type == tileTypes.jump) 
                    {
                        if(t.type == tileTypes.left || t.type == tileTypes.right) catTile = t;
                    }
                    
                    if(flyModeEndTileCreated && flyModeEndTile == t)
                    {
                        flyModeEnd();
                        catTile = t;
                    }
                }
                
                // With the magnet, coins within 35 degrees either side of the cat are pulled in.
                // The first frame records the start time and position; the coin then moves
                // linearly to the cat over 0.25 s and is collected. At 0.125 s it is halfway.
                if(ud.magnet)
                    if((0 <= currentAngle && currentAngle <= 35) || (315 <= currentAngle && currentAngle <= 360))
                        if(t.itemType == 2)
                        {
                            if(t.magnetItemStartTime == -1)
                            {
                                t.magnetItemStartTime = currentTime;
                                t.magnetItemStartPos = t.itemModel.transform.position;
                            } else
                            {
                                float timeTemp = currentTime - t.magnetItemStartTime;
                                if(timeTemp < 0.25f) t.itemModel.transform.position = t.magnetItemStartPos + (cat.transform.position-t.magnetItemStartPos)*timeTemp/0.25f;
                                else getTileItem(t);
                            }
                        }
                
                // Reached tiles fade in as matFadeActive rises by speed*0.1 per second, which
                // takes a quarter second at speed 40. Each frame discards the renderer's own
                // material copy and makes a fresh one from matUnActiveTile to set _LineTexValue,
                // then uses the shared active material at the end. A player-made tile's arrow
                // fades out at speed*0.05 per second, which takes half a second at speed 40.
                if(t.type != tileTypes.none && t.catOn)
                {
                    if(t.matFadeActive < 1)
                    {
                        Destroy(t.rend.material);
                        t.rend.sharedMaterial = matUnActiveTile;
                        t.matFadeActive += speed*0.1f*Time.deltaTime;
                        if(t.matFadeActive < 1)
                        {
                            t.rend.material.SetFloat("_LineTexValue", t.matFadeActive);
                        } else
                        {
                            t.matFadeActive = 1;
                            t.rend.sharedMaterial = matActiveTile;
                        }
                    }
                    if(t.matFadeArrow > 0)
                    {
                        Destroy(t.rend.material);
                        t.rend.sharedMaterial = matActiveTile;
                        t.matFadeArrow -= speed*0.05f*Time.deltaTime;
                        if(t.matFadeArrow > 0)
                        {
                            t.rend.material.SetFloat("_ThirdTexValue", t.matFadeArrow);
                        } else
                        {
                            t.matFadeArrow = 0;
                            t.rend.sharedMaterial = matActiveTile;
                        }
                    }
                }
                // Only column 0's stored angle is read, by the generation test on the next frame.
                t.prevFrameAngle = currentAngle;
            }

            // The shadow receives the cell under the cat's rounded column in whichever row lies
            // between 0 and 10 degrees.
            if(0 <= currentAngle && currentAngle <= 10)
                catShadowObj.SendMessage("setShadow",getTile(Mathf.RoundToInt(catPos.x),y));

            // This runs once per row each frame, so the angle tests pick out the row passing the
            // cat. In a fall the cat sinks from 5 to 4.5 as the row goes from 5 to 0 degrees
            // (plusY = 4.5 + angle/10), and at 355 to 360 degrees a 1.5 s death wait starts. A
            // thorn starts a 1 s wait at once. A tick tilts the cat to as much as -20 degrees
            // about X before the same 1.5 s wait.
            switch(damage)
            {
                case damageTypes.down:
                    //Cat 내려가기
                    if(0 <= currentAngle && currentAngle <= 5)
                    {
                        v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        float plusY = 5-(1-(currentAngle/10+0.5f));
                        v = cat.transform.localPosition; v.y = plusY; cat.transform.localPosition = v;
                    }
                    if(355 <= currentAngle && currentAngle <= 360)
                    {
                        if(damage != damageTypes.wait)
                        {
                            damage = damageTypes.wait;
                            mapResetTime = currentTime+1.5f;
                            speed = 0;
                            playerDead = true;
                            gameMgr.SendMessage("playSound",(int)soundTypes.catDown1);
                            gameMgr.SendMessage("lifeAdIsReady");
                        }
                        v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        v = cat.transform.localPosition; v.y = 4.5f; cat.transform.localPosition = v;
                    }
                    break;
                case damageTypes.thorn:
                    if(damage != damageTypes.wait)
                    {
                        damage = damageTypes.wait;
                        mapResetTime = currentTime+1f;
                        speed = 0;
                        playerDead = true;
                        gameMgr.SendMessage("playSound",(int)soundTypes.catDown1);
                        gameMgr.SendMessage("lifeAdIsReady");
                    }
                    break;
                case damageTypes.tick:
                    if(0 <= currentAngle && currentAngle <= 5)
                    {
                        float plusX = (1-currentAngle/5)*-20;
                        v = cat.transform.localEulerAngles; v.x = plusX; cat.transform.localEulerAngles = v;
                    }
                    if(355 <= currentAngle && currentAngle <= 360)
                    {
                        if(damage != damageTypes.wait)
                        {
                            damage = damageTypes.wait;
                            mapResetTime = currentTime+1.5f;
                            speed = 0;
                            playerDead = true;
                            gameMgr.SendMessage("playSound",(int)soundTypes.catDown1);
                            gameMgr.SendMessage("lifeAdIsReady");
                        }
                        v = cat.transform.localEulerAngles; v.x = -20; cat.transform.localEulerAngles = v;
                    }
                    break;
            }
        }
        
        // Outside fly mode and while undamaged, the cat follows catTile. Its height and pitch are
        // reset first, then adjusted while that tile is within 5 degrees of 0.
        if(!flyMode)
        {
            //캣 좌표보정
            if(damage == damageTypes.none)
                if(catTile != null)
                {
                    t = catTile;
                    t1 = getTile((int)t.pos.x,(int)(t.pos.y-1));
                    t2 = getTile((int)t.pos.x,(int)(t.pos.y-2));
                    currentAngle = t.pos.y*10+mapPivotAngle;
                    if(currentAngle < 0) currentAngle += 360;
                    if(currentAngle > 360) currentAngle -= 360;

                    catPos.x = t.pos.x;
                    v = cat.transform.localPosition; v.y = 5; cat.transform.localPosition = v;
                    v = cat.transform.localEulerAngles; v.x = 0; cat.transform.localEulerAngles = v;

                    // A turn slides the cat one column across the crossing and yaws it 25 degrees.
                    // For a right tile at column x, catPos.x is x at 5 degrees, x+0.5 at 0 and x+1
                    // at 355; a left tile mirrors this. When a jump lies two rows back on the side
                    // the turn comes from, the cat stays on that jump's column instead.
                    if(0 <= currentAngle && currentAngle <= 5)
                    {
                        v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        if(t.type == tileTypes.right)
                        {
                            catPos.x = t.pos.x-currentAngle/10+0.5f;
                            v = cat.transform.localEulerAngles; v.y = 25; cat.transform.localEulerAngles = v;
                            if(getTile((int)(t.pos.x+1),(int)(t.pos.y-2)).type == tileTypes.jump)
                            {
                                Debug.Log("right????????");
                                catPos.x = getTile((int)(t.pos.x+1),(int)(t.pos.y-2)).pos.x;
                                v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                            }
                        }
                        else if(t.type == tileTypes.left)
                        {
                            catPos.x = t.pos.x+currentAngle/10-0.5f;
                            v = cat.transform.localEulerAngles; v.y = -25; cat.transform.localEulerAngles = v;
                            if(getTile((int)(t.pos.x-1),(int)(t.pos.y-2)).type == tileTypes.jump)
                            {
                                Debug.Log("left????????");
                                catPos.x = getTile((int)(t.pos.x-1),(int)(t.pos.y-2)).pos.x;
                                v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                            }
                        }
                        else if(t.type == tileTypes.jump) 
                        {
                            // Jumps follow a sine arc over two rows. On the jump tile the height
                            // rises from 5 at 5 degrees to about 5.71 at 0 and 6 at 355. On the
                            // next tile it falls from 6 at 5 degrees back to 5 at 355, with the
                            // cat held on the jump's column.
                            float jumpAngle = (1-(currentAngle/10)/0.5f)*45.0f*Mathf.Deg2Rad;
                            v = cat.transform.localPosition; v.y = 5+Mathf.Sin(jumpAngle); cat.transform.localPosition = v;
                        }

                        if(t1.type == tileTypes.jump/*타일 점프*/)
                        {
                            catPos.x = t1.pos.x;
                            float jumpAngle = (1-(currentAngle/10)/0.5f)*45.0f*Mathf.Deg2Rad;
                            v = cat.transform.localPosition; v.y = 5+Mathf.Sin(90.0f*Mathf.Deg2Rad+jumpAngle); cat.transform.localPosition = v;
                            v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        }
                        else if(t2.type == tileTypes.jump && t.pos.x != t2.pos.x /*타일 점프*/)
                        {
                            catPos.x = t2.pos.x;
                            v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        }
                    }

                    if(355 <= currentAngle && currentAngle <= 360)
                    {
                        v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        if(t.type == tileTypes.right)
                        {
                            catPos.x = t.pos.x+(360-currentAngle)/10+0.5f;
                            v = cat.transform.localEulerAngles; v.y = 25; cat.transform.localEulerAngles = v;
                            if(getTile((int)(t.pos.x+1),(int)(t.pos.y-2)).type == tileTypes.jump)
                            {
                                Debug.Log("right!!!!!!!!");
                                catPos.x = getTile((int)(t.pos.x+1),(int)(t.pos.y-2)).pos.x;
                                v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                            }
                        }
                        else if(t.type == tileTypes.left)
                        {
                            catPos.x = t.pos.x-(360-currentAngle)/10-0.5f;
                            v = cat.transform.localEulerAngles; v.y = -25; cat.transform.localEulerAngles = v;
                            if(getTile((int)(t.pos.x-1),(int)(t.pos.y-2)).type == tileTypes.jump)
                            {
                                Debug.Log("left!!!!!!!!");
                                catPos.x = getTile((int)(t.pos.x-1),(int)(t.pos.y-2)).pos.x;
                                v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                            }
                        }
                        else if(t.type == tileTypes.jump) 
                        {
                            float jumpAngle = (45.0f + (360-currentAngle)/5.0f*45.0f)*Mathf.Deg2Rad;
                            v = cat.transform.localPosition; v.y = 5+Mathf.Sin(jumpAngle); cat.transform.localPosition = v;
                        }

                        if(t1.type == tileTypes.jump/*타일 점프*/)
                        {
                            catPos.x = t1.pos.x;
                            float jumpAngle = (135+(360-currentAngle)/5.0f*45.0f)*Mathf.Deg2Rad;
                            v = cat.transform.localPosition; v.y = 5+Mathf.Sin(jumpAngle); cat.transform.localPosition = v;
                            v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        }
                        else if(t2.type == tileTypes.jump && t.pos.x != t2.pos.x /*타일 점프*/)
                        {
                            catPos.x = t2.pos.x;
                            v = cat.transform.localEulerAngles; v.y = 0; cat.transform.localEulerAngles = v;
                        }
                    }

                    //Damage Check
                    if(t.type == tileTypes.thorn && t1.type != tileTypes.jump)
                    {
                        // Standing on a thorn is fatal unless the row before is a jump, in which
                        // case the cat is passing over it.
                        damage = damageTypes.thorn;
                        catMgr.aniPlay("thorn");
                    }
                    
                    prevCatOnTile = t;
                } else {
                    // No tile is under the cat, so it leaves prevCatOnTile. Two equal turns in a
                    // row in one column, left then left or right then right, give a tick, and
                    // anything else is a fall. catPos moves to the jump's column, or one column in
                    // the direction of the last turn.
                    t = prevCatOnTile;
                    t1 = getTile((int)prevCatOnTile.pos.x,(int)(prevCatOnTile.pos.y-1));
                    if(prevCatOnTile.type == tileTypes.left && getTile((int)prevCatOnTile.pos.x,(int)(prevCatOnTile.pos.y+1)).type == tileTypes.left)
                    {
                        damage = damageTypes.tick;
                        catMgr.aniPlay("tick");
                    } else if(prevCatOnTile.type == tileTypes.right && getTile((int)prevCatOnTile.pos.x,(int)(prevCatOnTile.pos.y+1)).type == tileTypes.right)
                    {
                        damage = damageTypes.tick;
                        catMgr.aniPlay("tick");
                    } else
                    {
                        damage = damageTypes.down;
                        catMgr.aniCrossFade("down",0.1f);
                    }
                    
                    if(t1.type == tileTypes.jump) catPos.x = t1.pos.x;
                    else if(t.type == tileTypes.left) catPos.x = t.pos.x-1;
                    else if(t.type == tileTypes.right) catPos.x = t.pos.x+1;
                }
        } else
        {
            // While flying, once the landing strip exists, the cat eases over 1.5 s from its x at
            // creation to the strip's column. A quarter of the way through it has covered about 15
            // percent of the distance, halfway 50 percent, and three quarters about 85 percent.
            if(flyModeEndTileCreated)
            {
                if(currentTime < (flyModeEndTileCreatedTime+1.5f))
                {
                    float aniValue = (currentTime - flyModeEndTileCreatedTime)/1.5f;
                    if(aniValue < 0.5f) aniValue = (1-Mathf.Sin((1+aniValue*2) * 90f*Mathf.Deg2Rad)) * 0.5f;
                    else aniValue = 0.5f+(Mathf.Sin((aniValue-0.5f)*2.0f*90.0f*Mathf.Deg2Rad))*0.5f;
                    catPos.x = flyModeEndTileCreatedCatPosX + (flyModeEndTile.pos.x - flyModeEndTileCreatedCatPosX)*(aniValue);
                } else catPos.x = flyModeEndTile.pos.x;
            }
        }

        v = mapPivot.transform.localPosition;
        // The pivot's x covers 1/(1+0.2/deltaTime) of the gap to -mainCamTileSmoothTarget each
        // frame. At 60 fps that is 1/13, about 7.7 percent, and the form keeps a similar pace at
        // other frame rates.
        v.x = mapPivot.transform.localPosition.x + (-mainCamTileSmoothTarget - mapPivot.transform.localPosition.x)/(1+0.2f/Time.deltaTime);
        mapPivot.transform.localPosition = v;
        v = cat.transform.localPosition;
        // The cat's x is the pivot x plus catPos.x, so catPos is measured in map columns. The
        // shadow copies the cat's x, and the ground stays centred while its textures scroll by
        // half its offset.
        v.x = mapPivot.transform.localPosition.x + catPos.x;
        cat.transform.localPosition = v;

        v = catShadowObj.transform.localPosition;
        v.x = cat.transform.localPosition.x;
        catShadowObj.transform.localPosition = v;
        
        v = ground.transform.localPosition;
        v.x = -mapPivot.transform.localPosition.x;
        ground.transform.localPosition = v;
        matGround.SetTextureOffset("_MainTex", new Vector2(-ground.transform.localPosition.x/2,0));
        matGround.SetTextureOffset("_SecondTex", new Vector2(-ground.transform.localPosition.x/2,0));
        mainCamPivotTargetAngle.z = (mainCamPivot.transform.localPosition.x-cat.transform.localPosition.x)*-2;
        // The background tilts with the camera pivot's X angle and rolls 5 degrees per unit of
        // pivot x.
        bg.transform.localEulerAngles = new Vector3(mainCamPivot.transform.localEulerAngles.x-90,180,mapPivot.transform.localPosition.x*-5);
        bg.transform.localPosition = new Vector3(0,0,0);
        bg.transform.Translate(0,0,-mainCamPivot.transform.localPosition.y);
        
        //컨트롤포인트
        if(controlPossible && damage == damageTypes.none)
        {
            // The marker and the bird are sent to the control cell, with the row given as its
            // angle pos.y*10.
            controlPoint.GetComponent<Renderer>().enabled = true;
            controlPoint.transform.localEulerAngles = new Vector3(controlTile.pos.y*10,0,0);
            v = controlPoint.transform.localPosition;
            v.x = controlTile.pos.x;
            controlPoint.transform.localPosition = v;
            birdRootScript.targetReciver(controlTile.pos.x,controlTile.pos.y*10);

            // Arrow keys request tiles, with left and right crossed: the left arrow requests a
            // right tile and the right arrow a left tile.
            if(Input.GetKeyUp(KeyCode.DownArrow)) playerCreateTile((int)tileTypes.center);
            if(Input.GetKeyUp(KeyCode.UpArrow)) playerCreateTile((int)tileTypes.jump);
            if(Input.GetKeyUp(KeyCode.LeftArrow)) playerCreateTile((int)tileTypes.right);
            if(Input.GetKeyUp(KeyCode.RightArrow)) playerCreateTile((int)tileTypes.left);
            
            // A pending request is laid here as an unconnected tile that is already active
            // (matFadeActive 1) and shows its arrow (matFadeArrow 1). It is marked reached so the
            // cat's path continues through it.
            if(reservePlayerCreateTileType != -1)
            {
                makeTile(controlTile,(tileTypes)reservePlayerCreateTileType,false);
                controlTile.matFadeActive = 1;
                controlTile.matFadeArrow = 1; //화살표 나타나기.
                controlTile.catOn = true; //함수돌때마다 체크됨. 이유는 모르겠음.
                reservePlayerCreateTileType = -1; //그래서 초기화.
                gameMgr.SendMessage("playSound",(int)soundTypes.playerCreateTile);
            }
        } else controlPoint.GetComponent<Renderer>().enabled = false;
        
        //배경과 그라운드, mapPivot.localAngle 을 카메라 회전 상태에 맞춰가기
        if(gameMgr.scene == sceneTypes.play)
        {
            // camTurnTR is 1 on even stages and -1 on odd ones. The camera target depends on
            // state: normal running, a closer and lower view while damaged, and a wider and higher
            // view in fly mode with a slower 0.6 s blend.
            camTurnTR = stageLevel%2;
            if(camTurnTR == 0) camTurnTR = -1;
            camTurnTR*=-1;
            if(!flyMode)
                if(damage == damageTypes.none)
                    mainCamTargetAniScript.ani(new Vector3(-0.5f*camTurnTR,0,0)
                        ,new Vector3(45f,180+15f*camTurnTR,(mainCamPivot.transform.localPosition.x-cat.transform.localPosition.x)*-2)
                        ,new Vector3(1f,1f,1f),0.3f);
                else
                    mainCamTargetAniScript.ani(new Vector3(cat.transform.localPosition.x-0.9f*camTurnTR,-3,-3)
                        ,new Vector3(65f,180+15f*camTurnTR,0f)
                        ,new Vector3(1f,1f,1f),0.3f);
            else mainCamTargetAniScript.ani(new Vector3(-1.6f*camTurnTR,3,-8),new Vector3(15f,180+10f*camTurnTR,(mainCamPivot.transform.localPosition.x-cat.transform.localPosition.x)*-2),new Vector3(1f,1f,1f),0.6f);
            
            // Play time advances only in the play scene and while not paused, and mapResetTime and
            // magnet pulls are measured against it.
            if(!pause) currentTime += Time.deltaTime;

            if(!gameMgr.tutorial)
            {
                // Speed grows by 0.05 degrees per second for each distance unit beyond
                // catDistance; at 400 units with catDistance 0 it is 40 + 20 = 60. The magnet demo
                // runs at a fixed 60 and caps distance at 100 outside fly mode. Fly mode uses 150,
                // and maxSpeed 200 caps every case.
                speed = startSpeed+(currentDistance-catDistance) * 0.05f;
                if(gameMgr.magnetDemo)
                {
                    speed = startSpeed*1.5f;
                    if(!flyMode && currentDistance>100) currentDistance = 100;
                }
                if(flyMode) speed = 150;
            }
            
            if(speed > maxSpeed) speed = maxSpeed;
            
            if(damage != damageTypes.wait && !pause)
            {
                // The banana timer runs faster with speed: at speed 80 with resetSpeed 40 it fills
                // twice as fast, so a 3.5 interval passes in 1.75 s. The coin timer counts plain
                // seconds. Both stop during the death wait and while paused.
                createBananaTime += speed/resetSpeed * Time.deltaTime;
                createCoinTime += Time.deltaTime;
            }
            matActiveTile.SetFloat("_LineTexValue", 1);
        } else matActiveTile.SetFloat("_LineTexValue", 0);
        
        // Advances the stage when currentDistance passes the next threshold, possibly several at
        // once. From stage 0 at distance 120 the loop steps past 50 and 100, stops at 150 and
        // calls setStage(2). This block only ever raises the stage.
        if(stageLevel < stageLevelValue.length && !gameMgr.tutorial && !gameMgr.magnetDemo)
        {
            int i = stageLevel;
            float stageDistance = Convert.ToSingle(stageLevelValue[i]);
            if(i < stageLevelValue.length-1)
                for(; currentDistance >= stageDistance; stageDistance = Convert.ToSingle(stageLevelValue[i])) i++;
            if(stageLevel < i)
                setStage(i);
        }
        
        blendStage();
    }

    /// <summary>
    /// Instantiates one background object with the material for its turn in the bgObj0/bgObj1
    /// cycle, parents it to mapPivot and appends it to bgObjArr.
    /// </summary>
    public virtual bgObjData createBgObj()
    {
        bgObjData b = new bgObjData();
        
        if(createBgObjTR < 2)
        {
            b.model = Instantiate(Resources.Load("Prefabs/bgObj0")) as GameObject;
            b.rend = b.model.GetComponent<Renderer>();
            b.rend.sharedMaterial = matBgObj0;
        } else
        {
            b.model = Instantiate(Resources.Load("Prefabs/bgObj1")) as GameObject;
            b.rend = b.model.GetComponent<Renderer>();
            b.rend.sharedMaterial = matBgObj1;
        }
        createBgObjTR++;
        if(createBgObjTR == 4) createBgObjTR = 0;

        b.model.transform.parent = mapPivot.transform;

        bgObjArr.push(b);

        return b;
    }

    /// <summary>
    /// Places the object on row pos.y by rotating it pos.y*10 degrees about X, then moves it out by
    /// pos.x and its own y offset in that rotated frame. A pos.x of -1 hides it instead.
    /// </summary>
    public virtual void setBgObj(bgObjData bgObj, Vector2 pos)
    {
        bgObj.pos = pos;
        if(pos.x != -1)
        {
            bgObj.rend.enabled = true;
            bgObj.model.transform.localPosition = new Vector3(0,0,0);
            bgObj.model.transform.localEulerAngles = new Vector3(bgObj.pos.y*10,0,0);
            bgObj.model.transform.Translate(new Vector3(bgObj.pos.x, bgObj.y, 0));
        } else bgObj.rend.enabled = false;
    }

    /// <summary>
    /// Start relies on objects made here, including preloadTileTypesParent, mapPivot,
    /// groundTextObjNumber and the materials, so this must have run first. catTheme is set to -1
    /// because it defaults to 0 and setCatTheme ignores an unchanged theme; this forces theme 0's
    /// textures to load before the materials read their first entries. groundTextObjNumber is the
    /// single reusable distance label: a rich-text TextMesh at one tenth scale with its own font
    /// material using the 3DText shader.
    /// </summary>
    public virtual void Main()
    {
        gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
        playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
        ud = (userData)gameMgr.gameObject.GetComponent("userData");
        
        tLoader = (textLoader)gameMgr.gameObject.GetComponent("textLoader");
        
        mainCamPivot = GameObject.Find("mainCamPivot");
        mainCamTargetAniScript = (targetAni)GameObject.Find("mainCamPivot").GetComponent(typeof(targetAni));
        mainCam = GameObject.Find("mainCam").GetComponent<Camera>();
        
        mainCamPivotAngle = mainCamPivot.transform.localEulerAngles;
        mainCamPivotTargetAngle = mainCamPivotAngle;
        
        preloadTileTypesParent = new GameObject();
        preloadTileTypesParent.name = "preloadTileTypesParent";
        
        mapPivot = new GameObject();
        mapPivot.name = "mapPivot";
        
        // Fifteen stage thresholds, 50 distance units apart, which is 500 displayed metres each.
        stageLevelValue.push(50);
        stageLevelValue.push(100);
        stageLevelValue.push(150);
        stageLevelValue.push(200);
        stageLevelValue.push(250);
        stageLevelValue.push(300);
        stageLevelValue.push(350);
        stageLevelValue.push(400);
        stageLevelValue.push(450);
        stageLevelValue.push(500);
        stageLevelValue.push(550);
        stageLevelValue.push(600);
        stageLevelValue.push(650);
        stageLevelValue.push(700);
        stageLevelValue.push(750);
        
        catTheme = -1;
        setCatTheme(0);

        matBg = new Material(Shader.Find("Custom/2TexBlend"));
        matBg.SetTexture("_MainTex",bgTextures[0] as Texture);
        matGround = new Material(Shader.Find("Custom/2TexBlend(Magma)"));
        matGround.SetTexture("_MainTex",groundTextures[0] as Texture);
        matGround.SetTexture("_BumpMap",Resources.Load("Textures/waveBump",typeof(Texture)) as Texture);
        matGround.SetColor("_RimColor",new Color(0.75f,0.6f,0.3f));

        matBgObj0 = new Material(Shader.Find("Custom/2TexBlend"));
        matBgObj0.SetTexture("_MainTex",bgObjTextures[0] as Texture);
        matBgObj1 = new Material(Shader.Find("Custom/2TexBlend"));
        matBgObj1.SetTexture("_MainTex",bgObj1Textures[0] as Texture);
            
        matActiveTile = new Material(Shader.Find("Custom/3TexBlend"));
        matActiveTile.color = new Color(1,1,1,1);
        matActiveTile.SetTexture("_MainTex",tileTextures[0] as Texture);
        matActiveTile.SetTexture("_ThirdTex",Resources.Load("Textures/tileArrow",typeof(Texture)) as Texture);
        matActiveTile.SetTexture("_LineTex",Resources.Load("Textures/tileLine",typeof(Texture)) as Texture);
        matActiveTile.SetFloat("_LineTexValue",1);

        matUnActiveTile = new Material(Shader.Find("Custom/3TexBlend"));
        matUnActiveTile.SetTexture("_MainTex",tileTextures[0] as Texture);
        matUnActiveTile.SetTexture("_ThirdTex",Resources.Load("Textures/tileArrow",typeof(Texture)) as Texture);
        matUnActiveTile.SetTexture("_LineTex",Resources.Load("Textures/tileLine",typeof(Texture)) as Texture);

        //고정 텍스트
        groundTextObjNumber = new groundTextObj();
        groundTextObjNumber.obj = new GameObject();
        groundTextObjNumber.tm = (TextMesh)groundTextObjNumber.obj.AddComponent(typeof(TextMesh));
        groundTextObjNumber.tm.font = (Font) Resources.Load("fonts/NanumBarunGothicBold");
        groundTextObjNumber.tm.richText = true;
        groundTextObjNumber.tm.offsetZ = -43.5f;
        groundTextObjNumber.tm.anchor = TextAnchor.MiddleLeft;
        groundTextObjNumber.tm.text = String.Empty;
        
        groundTextObjNumber.obj.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        
        groundTextObjNumber.rend = (Renderer)groundTextObjNumber.obj.GetComponent(typeof(Renderer));
        groundTextObjNumber.rend.material = groundTextObjNumber.tm.font.material;
        groundTextObjNumber.rend.material.shader = Shader.Find("Custom/3DText");
        
        uiSceneTutorial = GameObject.Find("uiSceneTutorial");
    }
}

/*
 * Runs a carvable door laid out as a grid of PartSection cells, each cell saved as one long whose
 * bits mark which of its 56 dots remain, plus pickups saved as encoded ints. beginInstantiate
 * sizes the grid from the child renderer's bounds and queues InitiateDoorLoad, which creates,
 * resizes or restores the step's data in Progress and spawns the pickups. Each fixedUpdate sweeps
 * the carve point from its last position toward the character in half-radius steps. At each point,
 * VerifyDistanceSections maps an area to a range of cells, lets them crumble dots, then checks
 * pickups. Sections and pickups reach the active manager through the static currentManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class CakePartManager:MonoBehaviour
{
    /// <summary>
    /// Indexed [row, column]; built in beginInstantiate, where each cell is constructed with its
    /// column first and its row second.
    /// </summary>
    public PartSection[,] allParts;

    /// <summary>
    /// Set by beginInstantiate; PartSection and the pickup scripts find the active door through it,
    /// so only the latest manager is reachable.
    /// </summary>
    public static CakePartManager currentManager;

    /// <summary>
    /// Speed taken from the character for each dot it crumbles; beginInstantiate stores it already
    /// multiplied by percentSlow.
    /// </summary>
    public float speedRemovedPerBlock;
    public float percentSlow;
    public float speedNeededPerBlockWeaken;

    /// <summary>
    /// Bitmask written in place of -1 (an untouched cell) before a dot's bit is cleared or the dots
    /// are laid out.
    /// </summary>
    public static long fullChart;

    /// <summary>
    /// Offset added to the character's position to get the carve centre.
    /// </summary>
    private Vector3 decal=new Vector3(-15,15,0);

    /// <summary>
    /// Dot positions within one section, halved when used; entry n is the dot for bit n of the
    /// cell's saved long. There are 56 entries, matching the divisor in PartSection.percent.
    /// </summary>
    public static Vector3[] SectionPos = new Vector3[]{
        new Vector3(132f,-196.6f,-1f),
        new Vector3(205.7043f,-238.7952f,-1f),
        new Vector3(57.39746f,-238.7952f,-1f),
        new Vector3(-17.20264f,-196.6f,-1f),
        new Vector3(-239.8318f,-238.7952f,-1f),
        new Vector3(-91.5249f,-238.7952f,-1f),
        new Vector3(-166.1292f,-196.6f,-1f),
        
        new Vector3(280f,-196.6f,-1f),
        new Vector3(280f,-113f,-1f),
        new Vector3(-166.1292f,-113f,-1f),
        new Vector3(-91.5249f, -155f,-1f),
        new Vector3(-239.8318f, -155f,-1f),
        new Vector3(-17.20264f, -113f,-1f),
        new Vector3(57.39746f,-155f,-1f),
        new Vector3(205.7043f,-155f,-1f),

        new Vector3(131.1001f, -113f,-1f),

        new Vector3(131.1001f,55f,-1f),
        new Vector3(205.7043f,13f,-1f),
        new Vector3(57.39746f,13f ,-1f),
        new Vector3(-17.20264f,55f,-1f),
        new Vector3(-239.8318f, 13f,-1f),
        new Vector3(-91.5249f, 13f,-1f),
        new Vector3(-166.1292f,55f,-1f),
        
        new Vector3(280f,55f,-1f),
        new Vector3(280f,-29f,-1f),
        new Vector3(-166.1292f,-29f,-1f),
        new Vector3(-91.5249f, -71f,-1f),
        new Vector3(-239.8318f, -71f,-1f),
        new Vector3(-17.20264f, -29f,-1f),
        new Vector3(57.39746f,-71f,-1f),
        new Vector3(205.7043f,-71f,-1f),

        new Vector3(131.1001f, -29f,-1f),

        new Vector3(131.1001f,139.5f,-1f),
        new Vector3(205.7043f,97.5f,-1f),
        new Vector3(57.39746f,97.5f ,-1f),
        new Vector3(-17.20264f,139.5f,-1f),
        new Vector3(-239.8318f, 97.5f,-1f),
        new Vector3(-91.5249f, 97.5f,-1f),
        new Vector3(-166.1292f,139.5f,-1f),
        
        new Vector3(280f,139.5f,-1f),
        new Vector3(280f,223.5f,-1f),
        new Vector3(-91.5249f, 181.5f,-1f),
        new Vector3(-239.8318f, 181.5f,-1f),
        new Vector3(57.39746f,181.5f,-1f),
        new Vector3(205.7043f,181.5f,-1f),
        new Vector3(131.1001f, 223.5f,-1f),
        new Vector3(-17.20264f, 223.5f,-1f),
        new Vector3(-166.1292f,223.5f,-1f),


        new Vector3(205.7043f,266f,-1f),
        new Vector3(57.39746f,266f,-1f),
        new Vector3(-91.5249f, 266f,-1f),
        new Vector3(-239.8318f,266f,-1f),

        new Vector3(280f, 308f, -1f),
        new Vector3(131.1001f,308f,-1f),
        new Vector3(-17.20264f,308f,-1f),
        new Vector3(-166.1292f,308f,-1f)
    };

    

    /// <summary>
    /// Size of one section cell in world units, x across columns and y down rows.
    /// </summary>
    public static Vector2 steps = new Vector2(297.4f,295);

    /// <summary>
    /// Index into prog.doors and prog.doorAssets for this door.
    /// </summary>
    public int currentStep;

    /// <summary>
    /// Carve centre reached on the previous sweep; zero means it has not been set yet.
    /// </summary>
    Vector3 lastFrom;

    public Puppet pup;
    Renderer bounds;

    /// <summary>
    /// Grid size, with x as the row count (from height) and y as the column count (from width).
    /// </summary>
    Vector2 numSteps;

    public DoorGraphics graphics;

    void Awake()
    {
        // Returns at once when the grid size is already known, since beginInstantiate calls Awake
        // itself if it runs first.
        if (numSteps.sqrMagnitude != 0)
        {
            return;
        }
        pup = GetComponentInParent<Puppet>();
        bounds = GetComponentInChildren<Renderer>();
        // Example: a renderer 1190 wide and 885 tall gives floor(885/295) = 3 rows and
        // floor(1190/297.4) = 4 columns.
        numSteps= new Vector2((int)Mathf.Floor(bounds.bounds.extents.y*2/steps.y), (int)Mathf.Floor(bounds.bounds.extents.x*2/steps.x));
        graphics = GetComponent<DoorGraphics>();
        prog = SaveObject.Get<Progress>();
    }

	
    public Progress prog;

    /// <summary>
    /// Creates the saved grid when none exists for the step, the slot is null, or a new rift has
    /// begun; otherwise resizes a saved grid whose shape no longer matches numSteps. In every case
    /// it then rebuilds the pickup objects from the saved codes.
    /// </summary>
    void InitiateDoorLoad()
    {
        // && binds tighter than ||, so the new-rift test is one clause: once a rift above level 0
        // starts, a fresh grid replaces any saved one.
        if (prog.doors.Count <= currentStep || prog.doors[currentStep] == null || prog.newRift && GameHelper.instance.riftLevel > 0)
        {
            long[][] newDoor = new long[(int)numSteps.x][];
            int newRow = newDoor.Length;
            while (newRow-- > 0)
            {
                newDoor[newRow] = new long[(int)numSteps.y];
            }
            if (prog.newRift && GameHelper.instance.riftLevel > 0)
            {
                bool addLast = false;
                // Pads with nulls so the new grid lands at index currentStep; e.g. with 2 saved
                // doors and currentStep 4, two nulls are added and the grid is appended at index
                // 4.
                while (prog.doors.Count < currentStep)
                {
                    prog.doors.Add(null);
                    addLast = true;
                }
                if (addLast || prog.doors.Count == currentStep)
                {
                    prog.doors.Add(newDoor);
                }
                else
                {
                    prog.doors[currentStep] = newDoor;
                }
            }
            else if (prog.doors.Count <= currentStep)
            {
                prog.doors.Add(newDoor);
            }
            else
            {
                prog.doors[currentStep] = newDoor;
            }

            int row = newDoor.Length;

            while (row-- > 0)
            {
                int column = newDoor[row].Length;
                while (column-- > 0)
                {
                    // -1 marks a cell as untouched; Load and DestroyPart swap it for fullChart.
                    newDoor[row][column] = -1;
                }
            }
            // The pickup list is slotted the same way as the grid.
            if (prog.newRift && GameHelper.instance.riftLevel > 0)
            {
                bool addLast = false;
                while (prog.doorAssets.Count < currentStep)
                {
                    prog.doorAssets.Add(null);
                    addLast = true;
                }
                if (addLast || prog.doorAssets.Count == currentStep)
                {
                    prog.doorAssets.Add(new List<int>());
                }
                else
                {
                    prog.doorAssets[currentStep] = new List<int>();
                }
            }
            else if (prog.doorAssets.Count <= currentStep)
            {
                prog.doorAssets.Add(new List<int>());
            }
            else
            {
                prog.doorAssets[currentStep] = new List<int>();
            }

            // Steps past the level's last entry reuse its last set of pickup definitions.
            DoorAsset[] thisStepDoors = GameHelper.instance.currentLevel.doorAssets[Mathf.Min(GameHelper.instance.currentLevel.doorAssets.Length - 1, currentStep)];
            int doorI = thisStepDoors.Length;
            int currentStepClamped = Mathf.Min(10, (int)(GameHelper.instance.riftLevel*0.33f));

            while (doorI-- > 0)
            {
                // Each call appends one encoded pickup to prog.doorAssets for this step.
                FirstSpawn(thisStepDoors[doorI]);
            }
            if (prog.newRift && GameHelper.instance.riftLevel > 0)
            {
                // Cleared only after both lists are rebuilt, so the rift reset happens once.
                prog.newRift = false;
            }
        }else if(numSteps.x != prog.doors[currentStep].Length||numSteps.y != prog.doors[currentStep][0].Length)
        {
            // Rows beyond numSteps.x are dropped, a missing row is created, and each row is padded
            // with -1 up to numSteps.y columns; a row already that long or longer keeps its
            // length.
            long[][] doors = prog.doors[currentStep];
            List<long[]> newlist = new List<long[]>();
            int j=-1;
            while (++j < numSteps.x)
            {
                int k = -1;
                List<long> list = new List<long>();
                if (j < doors.Length)
                {
                    list = new List<long>(doors[j]);
                    k = list.Count - 1;
                }
                
                while (++k < numSteps.y)
                {
                    list.Add(-1);
                }
                newlist.Add(list.ToArray());
            }
            doors = newlist.ToArray();
            prog.doors[currentStep] = doors;
        }

        // Old pickup objects are destroyed and both lookups recreated before respawning, so
        // reloading does not duplicate them.
        int i = allDoorAssets.Count;
        while (i-- > 0)
        {
            UnityEngine.Object.Destroy(allDoorAssets[i].gameObject);
        }
        doorAssetDict = new Dictionary<Transform, int>();
        allDoorAssets = new List<Transform>();

        // Respawns from the saved codes; touched pickups were removed from that list, so they do
        // not return.
        int txtI = prog.doorAssets[currentStep].Count;
        while (txtI-- > 0)
        { 
            SpawnDoorAsset(prog.doorAssets[currentStep][txtI]);
        }
    }

    /// <summary>
    /// Prefab paths indexed by the top part of a pickup code.
    /// </summary>
    string[] assetLookup = new string[]{
        "Doors/DoorBomb",
        "Doors/DoorCash",
        "Doors/DoorChestPiece"
    };

    /// <summary>
    /// Decodes asset*100000000 + x*10000 + y; e.g. 212003400 gives asset 2 (DoorChestPiece) at
    /// local (1200, 3400). The undecoded code is kept in doorAssetDict so a touch can remove that
    /// exact entry from the save.
    /// </summary>
    private void SpawnDoorAsset(int savedDoorAsset)
    {
        int savedDoorAssetCpy = savedDoorAsset;
        int assetInt = savedDoorAsset / 100000000;
        Transform trans = Puppet.instantiate(assetLookup[assetInt]).transform;
        trans.parent = transform;
        savedDoorAsset -= assetInt * 100000000;
        int xP = savedDoorAsset / 10000;
        savedDoorAsset -= xP * 10000;
        trans.localPosition = new Vector3(xP, savedDoorAsset, -6f);
        allDoorAssets.Add(trans);
        doorAssetDict.Add(trans, savedDoorAssetCpy);
    }

    /// <summary>
    /// Picks a random local spot within the fractions of the renderer's extents given by the
    /// DoorAsset, offset by 100 in x and 200 in y, then pushes it away from pickups already saved
    /// for the step.
    /// </summary>
    private void FirstSpawn(DoorAsset doorAsset)
    {
        Vector3 localSpawnPosition = new Vector3();
        bounds = GetComponentInChildren<Renderer>();

        Bounds maxBounds = bounds.bounds;
        Vector3 maxExtent = maxBounds.extents;
        localSpawnPosition = new Vector2
           (UnityEngine.Random.Range(
           (maxExtent.x-200)*2*doorAsset.minPercent.x,
           (bounds.bounds.extents.x - 400) * 2*doorAsset.maxPercent.x
           )+100,
           UnityEngine.Random.Range(
           (bounds.bounds.extents.y - 400) * 2 * doorAsset.minPercent.y,
           (bounds.bounds.extents.y - 400) * 2 * doorAsset.maxPercent.y
           )+200
           );

        List<int> currentStepList = prog.doorAssets[Mathf.Min(prog.doorAssets.Count - 1, currentStep)];

        int k = currentStepList.Count;
        float distMin = 350;

        // On each overlap the spot is moved onto the edge of the current minimum gap around that
        // pickup, the scan restarts from the top, and the gap shrinks by 50, so later placements
        // accept closer neighbours. The decoded z holds the other pickup's asset index and enters
        // the distance.
        while (k-- > 0)
        {
            int entry = currentStepList[k];
            long distEntry = entry;
            int decalZ = (int)(distEntry / 100000000);
            distEntry -= decalZ * 100000000;
            int decalX = (int)(distEntry / 10000);
            distEntry -= decalX * 10000;
            int decalY = (int)(distEntry);
            Vector3 pos = new Vector3(decalX, decalY, decalZ);
            Vector3 dist = (localSpawnPosition - pos);
            if (dist.sqrMagnitude < distMin * distMin)
            {
                localSpawnPosition = pos+(localSpawnPosition-pos).normalized*distMin;
                k = currentStepList.Count;
                distMin -= 50;
            }
        }
    
        // x stays non-negative and y stays below 10000; a larger y would spill into the x field of
        // the encoding.
        localSpawnPosition.x = Mathf.Max(0,localSpawnPosition.x);
        localSpawnPosition.y =Mathf.Clamp(localSpawnPosition.y,100,3800);
        localSpawnPosition.z = doorAsset.asset;

        // Same encoding SpawnDoorAsset decodes; fractional coordinates are truncated.
        currentStepList.Add((int)localSpawnPosition.z*100000000+(int)localSpawnPosition.x*10000+(int)localSpawnPosition.y);
    }

    /// <summary>
    /// True while the character's own sweep carves: it selects the camera window of cells, makes
    /// crumbling cost speed and makes pickups receive TouchedByChar. Set to false for carving
    /// started by other sources.
    /// </summary>
    public bool touchChar;

    /// <summary>
    /// Moves the carve centre from lastFrom toward the character in steps of half the carve radius,
    /// carving at each stop so fast movement leaves no gaps, with at most 11 passes per call.
    /// Example: radius 100 and a gap of 300 give stops 250, 200, 150, 100 and 50 away, then a snap
    /// onto the character: six carves.
    /// </summary>
    public void fixedUpdate()
    {
        touchChar = true;
        if (lastFrom == Vector3.zero)
        {
            
            lastFrom = MainChar.instance.transform.position+decal;
        }
        
        float updateRadius = MainChar.instance.cakeCarveRadius;

        int decalCorrectionI = 10;
        do
        {
            Vector3 delta = MainChar.instance.transform.position + decal - lastFrom;
            if (delta.sqrMagnitude > updateRadius * updateRadius*0.5f)
            {
                lastFrom += delta.normalized *updateRadius*0.5f;
            }
            else
            {
                lastFrom = MainChar.instance.transform.position + decal;
            }
            VerifyDistanceSections(lastFrom, updateRadius);
            if (lastFrom == MainChar.instance.transform.position + decal)
            {
                break;
            }
        } while (decalCorrectionI-- > 0);

        // Starts the next call's sweep offset along -x by the character's speed, capped at
        // GameHelper.maxDoorSpeed.
        lastFrom = MainChar.instance.transform.position + decal-new Vector3(Mathf.Min(MainChar.instance.generalSpeed,GameHelper.maxDoorSpeed),0,0);
    }

    /// <summary>
    /// Converts a rectangle into a half-open range of cell indices clamped to the grid and calls
    /// InRange on each cell, which loads it and carves dots near from. For the character the
    /// rectangle is a fixed window around the camera, so every cell in view stays loaded; otherwise
    /// it spans radius+300 around from. Pickups are checked only when chanceToDestroy exceeds 0.9.
    /// </summary>
    public void VerifyDistanceSections(Vector2 from, float radius,float chanceToDestroy=1)
    {
        Vector2 localFrom = from;
        Vector2 localCamera = Cameraman.inst.transform.position - transform.position;
        localFrom -= (Vector2)transform.position + steps * 0.5f;
        
            
        //topLeft
        Vector2 topLeft, bottomRight;
        if (touchChar)
        {
            topLeft = localCamera - new Vector2(800, 550);
            bottomRight = localCamera + new Vector2(1100, 700);
        }
        else
        {
            topLeft = localFrom - new Vector2(radius + 300, radius + 300);
            bottomRight = localFrom + new Vector2(radius + 300, radius + 300);
        }
        int height = allParts.GetLength(0);
        int width = allParts.GetLength(1);
        // Example: with steps.x 297.4, an x of 600 rounds to column 2.
        topLeft.x = Mathf.Clamp(Mathf.Round(topLeft.x / steps.x), 0f,width);
        topLeft.y =Mathf.Clamp( Mathf.Round(topLeft.y / steps.y), 0, height);
        //bottomRight
        bottomRight.x = Mathf.Clamp(Mathf.Round(bottomRight.x / steps.x), 0f,width);
        bottomRight.y = Mathf.Clamp(Mathf.Round(bottomRight.y / steps.y), 0f, height); 

        int column = (int)bottomRight.x;
        int firstColumn = (int)topLeft.x;
        int firstRow = (int)topLeft.y;

        // Visits columns bottomRight.x-1 down to topLeft.x, and rows likewise; equal bounds visit
        // nothing.
        while (column-- > firstColumn)
        {
            int row = (int)bottomRight.y;
            while (row-- > firstRow)
            {
                allParts[row,column].InRange(from, radius,chanceToDestroy);
            }
        }
        if (chanceToDestroy > 0.9f)
        {
            CheckIfTouchedDoorAsset(from, radius);
        }
    }
    #region DOOR_ASSET

    /// <summary>
    /// Touches each pickup within radius+120 of from, in local space. A pickup is acted on only if
    /// its code is still in the saved list, so its removal from the save and from allDoorAssets,
    /// and its message, happen once.
    /// </summary>
    private void CheckIfTouchedDoorAsset(Vector2 from, float radius)
    {
        from -= (Vector2)transform.position;
        int i = allDoorAssets.Count;
        float radSqr = (radius + 120) * (radius + 120);
        while (i-- > 0)
        {
            // Clamps i because messages sent below can recurse into this method and shrink the
            // list, possibly to nothing.
            i = Mathf.Min(allDoorAssets.Count - 1, i);
            if (i < 0) break;
            if (((Vector2)allDoorAssets[i].localPosition-from).sqrMagnitude < radSqr)
            {
                Transform doorAsset = allDoorAssets[i];
                int key = doorAssetDict[allDoorAssets[i]];
                if (prog.doorAssets[currentStep].Remove(key))
                {
                    allDoorAssets.RemoveAt(i);
                    // touchChar is false while TouchedByChar runs, so carving started by the
                    // handler counts as not coming from the character; it is restored afterwards.
                    if (touchChar)
                    {
                        touchChar = false;
                        doorAsset.SendMessage("TouchedByChar");
                        touchChar = true;
                    }
                    else
                    {
                        doorAsset.SendMessage("Touched");
                    }
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Frees a section's graphics and dots through Unload.
    /// </summary>
    private void notInAnymore(PartSection sect)
    {
        sect.Unload();
    }
    /// <summary>
    /// One minus the mean of the cells' remaining fractions; e.g. four cells at 1, 1, 0.5 and 0
    /// average 0.625, giving 0.375. An empty grid gives 0/0, which is NaN.
    /// </summary>
    public float percentEaten
    {
        get
        {
            float totalPercent=0;
            float totalNumber=0;
            int i = allParts.GetLength(0);
            while (i-- > 0)
            {
                int k = allParts.GetLength(1);
                while (k-- > 0)
                {
                    float thisPercent = allParts[i, k].percent;
                    totalPercent += thisPercent;
                    totalNumber++;
                }
            }
            return 1 - totalPercent / totalNumber;
        }
    }

    /// <summary>
    /// Maps each spawned pickup to the code it was spawned from.
    /// </summary>
    public Dictionary<Transform, int> doorAssetDict;
    public List<Transform> allDoorAssets;

    /// <summary>
    /// Must run before beginInstantiate2 and before any carving, since it sets currentManager and
    /// builds allParts.
    /// </summary>
    internal void beginInstantiate(float speedNeededPerBlock, float speedRemovedPerBlock, int currentStep,float percentSlow)
    {
        if (numSteps.sqrMagnitude == 0)
        {
            Awake();
        }
        // InitiateDoorLoad is handed to PuppetMaster.WaitToDo instead of being called here; it
        // reads currentStep, which is assigned only on the next line.
        PuppetMaster.WaitToDo(InitiateDoorLoad, 0, "beginInstanteien");
        this.currentStep = currentStep;
        this.speedRemovedPerBlock = speedRemovedPerBlock*percentSlow;
        speedNeededPerBlockWeaken = 10;
        currentManager = this;
        allParts = new PartSection[(int)numSteps.x, (int)numSteps.y];
        int i = allParts.GetLength(0);
        while (i-- > 0)
        {
            int k = allParts.GetLength(1);
            while (k-- > 0)
            {
                // Column then row, so a PartSection's x is its column and y its row.
                allParts[i, k] = new PartSection(k, i);
            }
        }
    }

    public void beginInstantiate2()
    {
        // Passes allParts, so beginInstantiate must have run first.
        graphics.StartDoor(transform, allParts);
    }
}

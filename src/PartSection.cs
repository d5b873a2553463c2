/*
 * One cell of the door grid, holding the live dots decoded from the cell's saved long in
 * prog.doors. InRange, called from the manager's sweep, loads the cell on demand and resets the
 * Delay of its scheduled Unload, then crumbles dots within the carve radius. Crumbling clears
 * their bits in the save and updates DoorGraphics. Load lays out one dot per set bit using
 * SectionPos and Unload drops them again, while the saved bits stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PartSection
{

    public bool loaded;
    public bool enabled;

    public Vector2 localPosition;

    private List<Part> positions = new List<Part>();

    public string name;

    private int x;
    private int y;

    public PartSection(int x, int y)
    {
        this.x = x;
        this.y = y;
        // Key for the scheduled Unload; e.g. column 3, row 12 gives "3012".
        name = (x * 1000 + y).ToString();
    }

    /// <summary>
    /// World position of the cell: localPosition plus the manager's position.
    /// </summary>
    public Vector2 position
    {
        get
        {
            return localPosition + (Vector2)CakePartManager.currentManager.transform.position;
            
        }
    }
    Delay myDelay;

    private long[] _mySection;
    /// <summary>
    /// The saved row array for this cell's row, fetched once; the cell's bits are element x, and
    /// writes go straight into prog.doors.
    /// </summary>
    private long[] mySection
    {
        get
        {
            if(_mySection==null)
            {
                _mySection = CakePartManager.currentManager.prog.doors[CakePartManager.currentManager.currentStep][y];
            }
            return _mySection;
        }
    }

    /// <summary>
    /// Fraction of dots left: -1 (untouched) counts as 1, otherwise set bits over 56; e.g. 28 set
    /// bits give 0.5.
    /// </summary>
    public float percent
    {
        get
        {
            long bits = mySection[x];
            if (bits == -1)
            {
                return 1;
            }
            if (bits == 0)
            {
                return 0;
            }
            return NumberOfSetBits((ulong)bits) / 56f;
        }
    }

    //Hamming Weight, or population count - return the number of 1 bits.
    private int NumberOfSetBits(ulong i)
    {
        // Adds adjacent bits into 2-bit counts, then into 4-bit counts; the last line sums every
        // byte's count by multiplying, leaving the total in the top byte. Example: 0b1011 yields
        // 3.
        i = i - ((i >> 1) & 0x5555555555555555UL);
        i = (i & 0x3333333333333333UL) + ((i >> 2) & 0x3333333333333333UL);
        return (int)((((i + (i >> 4)) & 0xF0F0F0F0F0F0F0FUL) * 0x101010101010101UL) >> 56);
    }

    internal void InRange(Vector2 from,float radius,float chanceToDestroy=1)
    {
        if (!loaded)
        {
            Load();
        }

        // Resets the Delay of the Unload scheduled in Load to 2.
        myDelay.time = 2;

        // Only cells whose centre lies within radius+400 of from test their dots.
        if ((position-(from)).sqrMagnitude<(400+radius)*(400+radius))
        {
            VerifyMyParts(from,radius,chanceToDestroy);
        }
    }


    private void VerifyMyParts(Vector2 from,float radius,float chanceToDestroy=1)
    {
        if (MainChar.instance.isDead || !MainChar.instance.inDoorMode)
        {
            return;
        }
        if (MainChar.instance.inCottonCandy)
        {
            radius *= 1.5f;
        }

        int i = positions.Count;
        Vector2 doorPos = position;
        bool needsRedraw = false;
        // Walks backward because DestroyPart removes the dot from positions.
        while (i-- > 0)
        {
            Part part = positions[i];
            bool crumble = false;
            if ((part.position + doorPos - from).sqrMagnitude < radius * radius)
            {
                // A full chance, or a dot within 5 units of the centre, always crumbles; others
                // crumble with probability chanceToDestroy.
                if (chanceToDestroy >= 1 || (part.position + doorPos - from).sqrMagnitude < 25)
                {
                    crumble = true;
                }
                if (!crumble)
                {
                    crumble = UnityEngine.Random.value < (chanceToDestroy);
                }
                if (crumble)
                {
                    // Character carving costs speed per dot, at least 0.05, and the dot is removed
                    // only when SlowDown returns true; a redraw is requested either way.
                    if (CakePartManager.currentManager.touchChar)
                    {
                        float speedRemoved = CakePartManager.currentManager.speedRemovedPerBlock;
                        if (MainChar.instance.inCottonCandy)
                        {
                            speedRemoved *= 0.66f;
                        }
                        if (speedRemoved < 0.05f)
                        {
                            speedRemoved = 0.05f;
                        }
                        if (MainChar.instance.SlowDown(speedRemoved))
                        {
                            DestroyPart(part);
                        }
                    }
                    else
                    {
                        DestroyPart(part);
                    }
                    needsRedraw = true;
                }
            }
        }

        if (needsRedraw)
        {
            CakePartManager.currentManager.graphics.refresh(y, x);
        }
    }

    /// <summary>
    /// Returns true when the bit was already clear.
    /// </summary>
    private bool DestroyPart(Part part)
    {
        long mask = 1;
        // An untouched cell is expanded to fullChart first, so clearing one bit leaves the others
        // marked present.
        if (mySection[x] == -1)
        {
            mySection[x] = CakePartManager.fullChart;
        }
        bool ret = (mySection[x] & (mask << part.index)) == 0;
        mySection[x] &= ~(mask << (part.index & 63));
        CakePartManager.currentManager.graphics.removeDot(y, x, part.position);
        positions.Remove(part);
        return ret;
    }

    private void Enable()
    {
        enabled = true;
    }

    public void OutRange()
    {
    }
    

    /// <summary>
    /// Schedules Unload under the section's name in the FixedUpdate phase and keeps its Delay for
    /// InRange.
    /// </summary>
    private void Load()
    {
        try
        {
            CakePartManager.currentManager.pup.WaitToDo(Unload, 1, name, UpdatePhase.FixedUpdate);
            myDelay = CakePartManager.currentManager.pup.GetWaitToDo(name);

            long bits = mySection[x];
            if (bits == -1)
            {
                bits = CakePartManager.fullChart;
            }

            // Cell centre offset by (-100, -70); e.g. column 1, row 0 gives (346.1, 77.5). The z
            // of -1 is dropped on assignment to a Vector2.
            localPosition = (Vector3)CakePartManager.steps * 0.5f + new Vector3(CakePartManager.steps.x * x, CakePartManager.steps.y * y, -1)+new Vector3(-100,-70);

            loaded = true;

            long seeker = 1;
            CakePartManager.currentManager.graphics.StartSection(y,x,localPosition);

            int nI = CakePartManager.SectionPos.Length;

            // Bit nI set means dot nI is present, placed at half of SectionPos[nI].
            while (nI-- > 0)
            {
                if ((seeker<<nI & bits) != 0)
                {
                    var dotPosition = (Vector2)(CakePartManager.SectionPos[nI] *0.5f);
                    CakePartManager.currentManager.graphics.makeDot(y, x, dotPosition);
                    positions.Add(new Part(dotPosition,nI));
                }
            }
            CakePartManager.currentManager.graphics.refresh(y, x);
        }
        catch(System.Exception e)
        {
            // On any failure the step's saved grid is set to null, so InitiateDoorLoad recreates
            // it, and progress is saved before the game restarts.
            Debug.LogError(e);
            CakePartManager.currentManager.prog.doors[CakePartManager.currentManager.currentStep] = null;
            SaveObject.progressCloud = FPI.RealProgress();
            SaveObject.Save();
            GameMaster.Restart();
        }
    }

    /// <summary>
    /// Keeps the saved bits; loaded false makes the next InRange rebuild the dots from them.
    /// </summary>
    public void Unload()
    {

        CakePartManager.currentManager.graphics.RemoveSection(y,x);
        positions.Clear();
        loaded = false;
          
    }
}

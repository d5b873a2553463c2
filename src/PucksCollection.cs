/*
 * Splits one value across a row or column of Puck segments that each hold valPerPuck, so populate
 * builds total / valPerPuck of them. populate grows or shrinks the array while keeping existing
 * pucks, gives the highest indices the special prefab, and lays them out between the highest and
 * lowest markers or centred horizontally. The val setter fills whole pucks below the current one,
 * puts the remainder in the current one and empties higher pucks after a drop, remembering the
 * previous top index in lastLastPuck. Bomb events go to every puck, which must be a StompPuck.
 */
using UnityEngine;
using DG.Tweening;

public class PucksCollection : MonoBehaviour
{
    public float total;
    float _val;
    public string align = "centeredVerticalUpDown";
    public float valPerPuck;

    [System.NonSerialized]
    public int numPucks;
    public GameObject puckPrefab;
    public GameObject puckPrefab2;
    public Puck[] pucks;
    public float padding = 0.15f;
    int lastLastPuck;

    // Use this for initialization
    void Awake()
    {
        populate();
        Transform throb = transform.FindChild("whiteFlashMe");
        if (throb)
        {
            throb.GetComponent<Renderer>().enabled = false;
        }
    }

    bool special;
    public bool locked = false;

    public float numSpecialPucks = 0;
    public void populate()
    {// Instantiates all pucks and arranges thema ccording to the align vertical

        GameMaster.caller.CancelListen("appearBombs", OnAppearBomb);
        GameMaster.caller.CancelListen("ThroughDoor", OnDisappearBomb);
        GameMaster.caller.Listen("appearBombs", OnAppearBomb);
        GameMaster.caller.Listen("ThroughDoor", OnDisappearBomb);

        // total must be an exact multiple of valPerPuck: 9 with 3 gives three pucks, while 10 with
        // 3 logs a warning and leaves the pucks unchanged.
        if (((total / valPerPuck) % 1) > 0)
        {
            Debug.LogWarning("total must be dividable by number value per puck");
            return;
        }
        int oldNumPucks = numPucks;
        numPucks = (int)(total / valPerPuck);

        if (oldNumPucks != numPucks)
        {
            Puck[] oldPucks = (Puck[])pucks.Clone();

            pucks = new Puck[numPucks];
            int i;
            // To del
            if (numPucks < oldNumPucks)
            {
                i = oldPucks.Length;
                // Destroys indices from the old last one down to numPucks; the loop leaves i at
                // numPucks - 1, so the increment lets the copy loop cover numPucks - 1 down to 0.
                while ((i--) > numPucks)
                {
                    oldPucks[i].destroy();
                }
                i++;
                while ((i--) > 0)
                {
                    pucks[i] = oldPucks[i];
                }
            }
            // To add instantiate just new ones
            else if (numPucks > oldNumPucks)
            {

                int total = numPucks;
                i = oldNumPucks - 1; // Skip the ones that were already there

                oldPucks.CopyTo(pucks, 0);
                while (++i < total)
                {
                    GameObject puckIns;
                    // The highest numSpecialPucks indices use the second prefab; with 5 pucks and
                    // 2 special, indices 3 and 4 do.
                    if (i >= total - numSpecialPucks)
                    {
                        puckIns = Instantiate(puckPrefab2);
                    }
                    else
                    {
                        puckIns = Instantiate(puckPrefab);


                    }
                    Puck puck = puckIns.GetComponent<Puck>();
                    pucks[i] = puck;
                    puck.total = valPerPuck;
                    puck.init();

                }

            }

            // To repoisition
            if (numPucks > 0)
            {
                float totalPuckHeight;
                float individualPuckHeight;
                float individualPuckWidth;
                float widthPosition;

                Vector3 position;
                if (align == "centeredVerticalUpDown")
                {
                    i = pucks.Length;// Get the number of current pucks

                    Bounds bounds = pucks[0].GetComponent<Renderer>().bounds;
                    Vector3 size = bounds.extents;
                    individualPuckHeight = (size.y * 2) + padding;
                    totalPuckHeight = (highest.localPosition.y - lowest.localPosition.y);

                    // The marker span is split evenly: with highest at 4, lowest at 0 and 4 pucks
                    // each is 1 tall, and the loop puts index 3 at y 4 down to index 0 at y 1.
                    individualPuckHeight = totalPuckHeight / numPucks;

                    float posY = highest.localPosition.y;
                    while (i-- > 0)
                    {
                        pucks[i].gameObject.transform.parent = this.gameObject.transform;
                        pucks[i].gameObject.transform.localPosition = new Vector3(highest.localPosition.x, posY, highest.localPosition.z);
                        pucks[i].height = individualPuckHeight;

                        // Only the top puck, the last index, hides its line renderer.
                        pucks[i].showLine = i != pucks.Length - 1;
                        posY -= individualPuckHeight;
                    }
                }

                else if (align == "centeredHorizontal")
                {
                    i = pucks.Length;// Get the number of current pucks
                    individualPuckWidth = pucks[0].GetComponent<Renderer>().bounds.extents.x * 2 + padding;
                    // Starts at half the row width so the row is centred: 3 pucks 1 wide sit at x
                    // 1, 0 and -1 for indices 2, 1 and 0.
                    widthPosition = individualPuckWidth * (i - 1) * 0.5f;
                    position = new Vector3();
                    while (i-- > 0)
                    {
                        pucks[i].gameObject.transform.parent = this.gameObject.transform;
                        pucks[i].gameObject.transform.localPosition = new Vector3(position.x + widthPosition, position.y, position.z);
                        widthPosition -= individualPuckWidth;

                    }
                }
            }

        }
    }

    void OnDisappearBomb()
    {
        int i = pucks.Length;
        while (i-- > 0)
        {
            StompPuck sp = (StompPuck)pucks[i];
            sp.OnDisappearBomb();

        }
    }

    void OnAppearBomb()
    {
        int i = pucks.Length;
        while (i-- > 0)
        {
            StompPuck sp = (StompPuck)pucks[i];
            // Waits grow with index as i * 2, so index 0 gets 0.
            sp.OnAppearBomb(i * 2);
        }
    }

    public void setValSpecial(float val)
    {

        special = true;
        this.val = val;
        special = false;
    }

    public float val
    {
        set
        {
            //If I'm locked I shouldn't be able to set myself to change (at least for in the inspector)
            if (locked)
            {
                return;
            }

            value = value > total ? total : value;
            value = value < 0 ? 0 : value;

            // Full puck value
            int valP = (int)(value / valPerPuck);
            // clip current value to puck
            int valClip = valP < pucks.Length ? valP : pucks.Length - 1;
            // Choose current 
            Puck puckToPush = pucks[valClip];

            // DO NOT: If value is not max, update current puck. Max should not have a 0 puck
            if (value < total)
            {
                puckToPush.val = value % valPerPuck;
            }

            valClip = valP;



            // if the top puck is different from the last one, update all full ones
            if (valP != lastLastPuck)
            {
                // update all full pucks
                while ((valClip--) > 0)
                {
                    pucks[valClip].setVal(puckToPush.total, special);
                }

                // if we are going down empty all higher pucks
                if (valP < lastLastPuck)
                {
                    valClip = valP;
                    // The increment makes the old top index inclusive: dropping from 2 to 0
                    // empties pucks 1 and 2.
                    lastLastPuck++;
                    while ((++valClip) < lastLastPuck)
                    {
                        if (pucks.Length > valClip)
                        {
                            pucks[valClip].val = 0;
                        }

                    }
                }

            }

            lastLastPuck = valP < pucks.Length ? valP : pucks.Length - 1;
            _val = value;
        }

        get
        {
            return _val;
        }
    }

    public Transform highest;
    public Transform lowest;

    /// <summary>
    /// Shakes the collection sideways and fades the child whiteFlashMe from opaque white to clear
    /// over 0.25 seconds, hiding its renderer when the fade ends.
    /// </summary>
    internal void AwesomeFeedback()
    {
        transform.DOPunchPosition(new Vector3(-30, 0, 0), 0.3f, 10, 1);

        tk2dSprite spr = transform.FindChild("whiteFlashMe").GetComponent<tk2dSprite>();
        spr.GetComponent<Renderer>().enabled = true;
        spr.color = new Color(1, 1, 1, 1);
        spr.DOSpriteColor(new Color(1, 1, 1, 0), 0.25f).OnComplete(() => { spr.GetComponent<Renderer>().enabled = false; });


    }
}

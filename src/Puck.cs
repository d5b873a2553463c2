/*
 * A meter segment showing a value from 0 to total, either as a frame of an animated sprite or as a
 * clipped fill sprite. When the value crosses the near-full threshold it calls showFull or unFull,
 * which are empty here for subclasses to override. init must run before val or height is set,
 * since both use the sprites it finds.
 */
using UnityEngine;
using DG.Tweening;

public class Puck : MonoBehaviour
{

    Vector3 zeroTransformPos;
    Vector3 zeroTransformScale;
    Vector3 fullTransformPos;
    Vector3 fullTransformScale;
    [System.NonSerialized]
    public float total;
    float _val;
    bool _full;
    bool full { get { return _full; } set { _full = value; if (name == "iTest") { Debug.Log(" set full " + value); } } }
    tk2dAnimatedSprite anim;
    int totalFrames;

    tk2dClippedSprite clip;
    tk2dSprite bg;

    public float height
    {
        set
        {
            Vector3 temp = bg.scale;
            temp.y = 1;
            bg.scale = temp;
            // Measured at unit y scale so the ratio is absolute: an unscaled height of 0.5 and a
            // value of 2 give a y scale of 4 on both sprites.
            float clipHeight = (bg.gameObject.GetComponent<Renderer>().bounds.extents.y * 2);
            temp.y = value / clipHeight;
            bg.scale = temp;
            clip.scale = temp;
        }
    }



    // Use this for initialization
    public virtual void init()
    {
        DontDestroyOnLoad(gameObject);
        anim = GetComponent<tk2dAnimatedSprite>();
        if (anim)
        {
            anim.SetFrame(0);
            totalFrames = anim.CurrentClip.frames.Length;
        }
        else
        {
            clip = GetComponentInChildren<tk2dClippedSprite>();
            bg = transform.FindChild("fillBehind").GetComponent<tk2dSprite>();
            clip.clipTopRight = new Vector2(1, 0);

        }

    }

    bool special;

    public float val
    {
        set
        {
            // Unchanged values return before clamping and before any threshold callback.
            if (value == _val)
            {
                return;
            }

            value = value > total ? total : value;
            value = value < 0 ? 0 : value;
            _val = value;
            float myVal = value / total;// 0 to 1
            bool lastF = full;
            // Counts as full within 0.03 of total; with total 3, a value of 2.98 is full.
            full = value + 0.03f >= total;

            if (anim)
            {
                // With 9 frames and a fraction of 0.3, ceil(8 * 0.3) = 3 selects frame 3.
                anim.SetFrame(Mathf.CeilToInt((totalFrames - 1) * myVal));
            }
            else
            {
                clip.clipTopRight = new Vector2(1, myVal);
            }

            if (!lastF && full)
            {
                showFull(special);
            }
            else if (lastF && !full)
            {
                unFull();
            }


        }

        get
        {
            return _val;
        }
    }

    public void destroy()
    {
        Destroy(gameObject);
    }

    virtual protected void showFull(bool instant)
    {

    }

    virtual protected void unFull()
    {

    }

    /// <summary>
    /// special holds only for this assignment, where it reaches showFull as its instant flag.
    /// </summary>
    internal void setVal(float val, bool special)
    {
        this.special = special;
        this.val = val;
        this.special = false;
    }

    public bool showLine { set { GetComponent<Renderer>().enabled = value; } }

}

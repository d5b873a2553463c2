/*
 * A puck whose full and empty states recolor its front clipped sprite, play refill feedback and
 * manage an optional bomb object. PucksCollection drives it through setVal and the bomb callbacks;
 * showFull and unFull set isFull, which OnAppearBomb checks before spawning.
 */
using UnityEngine;
using DG.Tweening;

public class StompPuck : Puck
{

    tk2dBaseSprite frontSprite;

    public bool isFajita = false;
    bool isFull;

    GameObject myBomb;
    // Use this for initialization
    public override void init()
    {
        frontSprite = GetComponentInChildren<tk2dClippedSprite>();
        base.init();
    }

    override protected void showFull(bool instant)
    {
        Color myColor = this.isFajita == true ? new Color(0.45882352941176470588235294117647f, 0.74509803921568627450980392156863f, 0.9490196078431372549019607843137f) : new Color(1f, 0.8156863f, 0.13333334f);

        // A non-instant fill flashes white, plays a sound, calls MissionMaster2 and tweens to the
        // fill color; special updates from setVal set the color at once.
        if (!instant)
        {
            frontSprite.color = Color.white;
            AudioController.Play("BB3_SFX_Rocket_Meter_Refill");
            MissionMaster2.Call("rocketSlamRefill");
            // Keyed by instance id so unFull can cancel this puck's tween.
            GameMaster.allPlaysPuppet.Tween((gameObject.GetInstanceID() + "color"),
                DOTweenExtensions.DOSpriteColor(frontSprite, myColor, 0.3f).SetEase(Ease.InSine)
                );
        }
        else
        {
            frontSprite.color = myColor;
        }

        isFull = true;

    }

    override protected void unFull()
    {
        // Cancels a running fill tween, which would otherwise keep overwriting the empty color set
        // below.
        GameMaster.allPlaysPuppet.CancelTween(gameObject.GetInstanceID() + "color");
        if (isFajita)
        {
            frontSprite.color = new Color(0.2627451f, 0.41960785f, 0.5294118f);// 436b87
        }
        else
        {
            frontSprite.color = new Color(0.9529412f, 0.16078432f, 0.27450982f);
        }

        isFull = false;

        // Just in case the bomb didnt catch it
        if (myBomb != null)
        {
            myBomb.GetComponent<BombForCakesplosion>().GoExplode();
            myBomb = null;
        }

    }

    public void OnDisappearBomb()
    {
        if (myBomb != null)
        {
            myBomb.GetComponent<Puppet>().Pool();
            myBomb = null;
        }
    }
    public void OnAppearBomb(int wait)
    {
        // Spawns only on full pucks without a bomb, 3 units toward -z from the front sprite
        // centre, and parents it here.
        if (isFull && myBomb == null)
        {
            myBomb = Puppet.instantiate("MainCharEffects/StompInDoorBomb", frontSprite.GetComponent<Renderer>().bounds.center + new Vector3(0, 0, -3));
            myBomb.transform.parent = this.transform; myBomb.GetComponent<BombForCakesplosion>().appear(wait);
        }
    }


}

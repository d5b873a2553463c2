/*
 * Runs the final boss encounter. Each frame the boss follows the main character's height, and when
 * its x reaches the character it stops the character, shows the child graphic that matches the
 * character's form and takes a hit. Health is kept in the saved Progress object, so damage carries
 * over between attempts. Events from the MovieClip drive the rest: "askForStop" either pins the
 * character or starts cooking, and "explodeForReal" sends the character back out after the kill.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class LastBoss: Base
{
    /// <summary>
    /// Maximum health. The lifebar shows saved health divided by this value, so 650 saved gives a
    /// bar at 0.65.
    /// </summary>
    public static float bossHealth = 1000;
    float floatDiff;
    float phase = 0f;
    bool newRecording = false;
    int vY = 0;
    public Transform charPosTransform;
    public static LastBoss instance;
    public MovieClip mc;
    GameObject burritoGO;
    GameObject pineappleGO;
    GameObject polloGO;
    GameObject beastGO;
    GameObject beastGO2;
    GameObject burritoGO2;
    GameObject pineappleGO2;
    GameObject polloGO2;
    AudioObject aud;

    void OnInstantiate()
    {
        mc= GetComponentInChildren<MovieClip>();
        mc.Listen("askForStop", OnAskForStop);
        mc.Listen("explodeForReal", SendMainChar);
        burritoGO2 = mc.transform.FindChild("11_39").gameObject;
        polloGO2 = mc.transform.FindChild("12_40").gameObject;
        pineappleGO2 = mc.transform.FindChild("13_41").gameObject;
        beastGO2 = mc.transform.FindChild("10_38").gameObject;
        beastGO = mc.transform.FindChild("17_45").gameObject;
        burritoGO = mc.transform.FindChild("18_46").gameObject;
        polloGO = mc.transform.FindChild("19_47").gameObject;
        pineappleGO = mc.transform.FindChild("20_48").gameObject;

        FPI.inst.ShowLastBossLifebar();
        // Min keeps damage dealt in earlier attempts and caps saved health at the maximum.
        SaveObject.Get<Progress>().lastBossHealth = Mathf.Min(SaveObject.Get<Progress>().lastBossHealth, bossHealth);
        GameHelper.instance.UpdateLastBossHealth(SaveObject.Get<Progress>().lastBossHealth / bossHealth, true);
        UI.Get("bossName", true).GetComponent<I2.Loc.Localize>().SetTerm("op last boss title");
        instance = this;
        // These are two independent update slots: "update" tracks height and contact, and
        // "update2" watches for the character coming within 2000 units so centering can start.
        pup.SetUpdate(update, "update");
        pup.SetUpdate(updateToCenter, "update2");
    }


    /// <summary>
    /// If savedByChili2 is set, the character is placed on the burrito graphic and the clip stops.
    /// Otherwise a sizzle loop is queued for 20 ticks later under the key "sizzle".
    /// </summary>
    void OnAskForStop()
    {
        if (MainChar.instance.savedByChili2)
        {
            MainChar.instance.transform.position = burritoGO.transform.position;
            mc.Stop();
        }
        else
        {
            
            pup.WaitToDo(() => {
              aud =  AudioController.Play("BB3_SFX_Final_Boss_Cooking_loop");
            }, 20,"sizzle");
            MainChar.instance.centerBurrito3();
        }
    }

    void updateToCenter()
    {
        if (x <= MainChar.instance.x + 2000)
        {
            // The slot is cleared at once, so centerBurrito runs a single time.
            pup.SetUpdate(null, "update2");
            MainChar.instance.centerBurrito();

        }
    }

    void update()
    {
        Vector3 vec = transform.position;
        vec.y = MainChar.instance.y;
        transform.position = vec;
        // Contact happens once the boss's x is at or below the character's x.
        if (x <= MainChar.instance.x)
        {
            StopMainChar();

        }

    }

    void StopMainChar()
    {
        beastGO2.SetActive(MainChar.instance.isBeast);
        beastGO.SetActive(MainChar.instance.isBeast);
        // The burrito pair shows only when no other form flag is set; each of the other pairs
        // follows its own flag.
        burritoGO.SetActive(!MainChar.instance.isPollo && !MainChar.instance.isPineapple && !MainChar.instance.isBeast);
        polloGO.SetActive(MainChar.instance.isPollo);
        pineappleGO.SetActive(MainChar.instance.isPineapple);
        burritoGO2.SetActive(!MainChar.instance.isPollo && !MainChar.instance.isPineapple && !MainChar.instance.isBeast);
        polloGO2.SetActive(MainChar.instance.isPollo);
        pineappleGO2.SetActive(MainChar.instance.isPineapple);
        // Disabling the component and moving "update" to updateAfter ends the contact checks, so
        // one approach lands one hit.
        enabled = false;
        GetHurt(GameHelper.instance.generalSpeed);
        // The character is told whether this hit emptied the boss's health.
        MainChar.instance.StoppedByLastBoss(this, SaveObject.Get<Progress>().lastBossHealth <= 0);
        pup.SetUpdate(updateAfter, "update");
        GameHelper.instance.shaker.Shock(0.2F, new Vector2(100, 0));
        MainChar.instance.GetComponent<Renderer>().enabled = false;
        MainChar.instance.generalSpeed = 0;
    }

    void updateAfter()
    {
        // phase grows by 0.08 per tick, so this 40-unit sine wave completes a cycle in about 79
        // ticks (2π / 0.08).
        floatDiff = Mathf.Sin(Mathf.Max(phase, 0)) * 40;
        phase += .08f;

        Vector3 pos = transform.position;
        
        transform.position = pos;
    }

  

    public void GetHurt( float speed)
    {
        AudioController.Play("BB3_SFX_Final_Boss_Impact");
        // Each hit removes 50 plus the speed. At speed 30 a hit takes 80 off, so 1000 becomes 920
        // and the bar reads 0.92.
        SaveObject.Get<Progress>().lastBossHealth -= 50+speed;
        GameHelper.instance.UpdateLastBossHealth(SaveObject.Get<Progress>().lastBossHealth / bossHealth, false);
        if (SaveObject.Get<Progress>().lastBossHealth <= 0)
        {
            GetKilled();
        }
        else
        {
            mc.clip.stop();
            mc.gotoAndPlay("kickback");
            mc.Play();
            GameHelper.instance.UpdateMyHealth(0, false);
        }
    }

    void GetKilled()
    {
        AudioController.Play("BB3_SFX_Final_Explosion");
        // The character's pending "CompileRun" action is dropped before the explosion plays.
        MainChar.instance.GetComponent<Puppet>().CancelWaitToDo("CompileRun");
        mc.gotoAndPlay("explode");
        MainChar.instance.centerBurrito4();
    }

    /// <summary>
    /// This handles "explodeForReal". It makes the character visible at the burrito graphic, hides
    /// the boss health page after 10 ticks and triggers the character's hurt reaction after 1 tick.
    /// </summary>
    void SendMainChar()
    {
        MainChar.instance.transform.position = burritoGO.transform.position;
        MainChar.instance.onLastBoss = false;
        MainChar.instance.EndChili();
        PuppetMaster.WaitToDo(() => { UI.GetPage("bossHealth", true).Hide(); }, 10);
        MainChar.instance.GetComponent<Renderer>().enabled = true;
        pup.SetUpdate(MainChar.instance.HurtUpdate, "displayUpdate");
        pup.Pool();
        PuppetMaster.WaitToDo(() => { MainChar.instance.OnHurt(); }, 1);
    }

    internal void GetHurtByChili()
    {
        // The flag stays true for 10 ticks before it is cleared.
        pup.WaitToDo(() => {
            MainChar.instance.savedByChili2 = false;
        },10);
        MainChar.instance.bigExplosion();
    }
}

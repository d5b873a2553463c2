/*
 * Explosion entity; init2 gathers the non-invincible enemies its fake collider overlaps into a
 * list shared by all explosions and kills overlapped enemy victims. It then settles the rewards at
 * once in endExplosion. Stomp explosions give the hero the largest bounce and horizontal boost
 * among the enemies plus 75% of their gold. Other explosions pay gold and stomp only when the hero
 * is within 200 units, and cotton ones only queue special effects. It scrolls left with the world
 * and pools itself when its animation ends or past x -2000.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : BasicSimpleEntity
{
    public bool isStompExplosion = true;
    public bool isFallStompExplosion;
    public float modifShake = 1;
    public Vector2 shakeParam;
    public bool isCottonExplosion;

    FakeCollider fakeCollider;
    bool sustain;
    /// <summary>
    /// Shared by every explosion: init2 adds to it and each endExplosion empties it, so it only
    /// holds enemies between those calls.
    /// </summary>
    public static List<BasicEnemy> enemsTouched = new List<BasicEnemy>();
	protected override void Awake ()
	{
        fakeCollider = GetComponent<FakeCollider>();
        
        base.Awake();
        // Without a set shake, it is derived from the collider radius, e.g. radius 100 gives (100,
        // 150).
        if (shakeParam == Vector2.zero && fakeCollider!=null)
        {
            shakeParam = new Vector2(fakeCollider.radius, fakeCollider.radius * 1.5f);
        }
        colIdentity = "explosion";
        if (anim != null)
        {
            // The animation's end pools the explosion, so its length sets the explosion's
            // lifetime.
            anim.AnimationCompleted = FinishedExplosion;
            anim.Play();
        }
	}

    void FinishedExplosion(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {

        pup.Pool();
        onDoor = false;
    }

    // The hero is in cotton candy for as long as a cotton explosion lasts.
    void OnPool()
    {
        if (isCottonExplosion)
        {
            MainChar.instance.inCottonCandy = false;
            MissionMaster2.Call("outCotonCandy");
        }
    }

    public override void OnInstantiate()
    {
        onDoor = false;
        base.OnInstantiate();
    }

    public bool onDoor; //when the explosion is a part of the door
    public void init2(float modifShake2 = 1)
    {
        sustain = false;
        List<FakeCollider> colls = fakeCollider.GetCollisionList();
        int j = colls.Count;
        while (j-- > 0)
        {

            BasicEnemy enemy = colls[j].GetComponent<BasicEnemy>();
            // The else branch covers a missing enemy, an invincible one and one already listed;
            // each of those colliders is checked for an EnemyVictim to kill.
            if (enemy != null && enemy.invincible == false && !enemsTouched.Contains(enemy))
            {
                enemsTouched.Add(enemy);
            }
            else
            {
                EnemyVictim victim = colls[j].GetComponentInParent<EnemyVictim>();
                if (victim != null)
                    victim.die(false, true);
            }
            
        }
        // Door explosions stay still; others start 1.5 faster than the world speed.
        if (!onDoor)
            vX = GameHelper.instance.generalSpeed + 1.5f;
        else vX = 0;
        endExplosion();
        // Shake strength falls off linearly with the hero's distance, e.g. 100 units gives 0.75
        // and 400 or more gives 0 and no shake.
        float falloff = 1-Mathf.Clamp01(((Vector2)(MainChar.instance.transform.position - transform.position)).magnitude/400);

        if (falloff > 0 && isCottonExplosion == false)     
            GameHelper.instance.shaker.Shock(0.3f, shakeParam * falloff*1.2f*modifShake*modifShake2, 16, 0.1f);

        if (anim)
            anim.Play();

        // A cotton explosion reruns endExplosion every update through the puppet, so enemies added
        // later are exploded with sustain set while it lasts.
        if (isCottonExplosion)
        {
            sustain = true;
            pup.SetUpdate(endExplosion, "endExplosion");
            MissionMaster2.Call("cottonCandyImpact");
            MainChar.instance.inCottonCandy = true;
            MissionMaster2.Call("inCotonCandy");
            
        }
    }
    #region MAIN
    public override void update()
    {
        // Any exception while moving destroys the whole game object; base.update still runs after.
        try
        {
            // Speed loses 0.5% and then 0.05 per update and never exceeds world speed + 2.
            vX *= 0.995f;
            if (!onDoor)
                vX -= 0.05f;
            else vX = 0;
            vX = Mathf.Min(vX, GameHelper.instance.generalSpeed + 2);
            if (x < -2000)
            {
                pup.Pool();
            }
            transform.Translate(-GameHelper.instance.generalSpeed * GameHelper.timeTimeScale, 0, 0);
        }
        catch
        {
            Destroy(this.gameObject);
        }
        base.update();
    }
    #endregion
    void endExplosion()
    {
        // An enemy exploded on the way may end another explosion at once (a special state's blast),
        // which clears the shared list: the walk goes over its own copy.
        List<BasicEnemy> enemsTouched = new List<BasicEnemy>(Explosion.enemsTouched);
        float stompTogive = 0;
        float gold = 0;
        // Only the non-stomp branch uses this 200-unit range.
        bool closeEnough = (transform.position - MainChar.instance.transform.position).magnitude < 200;
        if (isStompExplosion)
        {
            float bounce = 0;
            float horizontal = 0;
            bool explosion=false;
            int j = enemsTouched.Count; 
            while (j-- > 0)
            {
                // Hooked or dead enemies give nothing and are not exploded again.
                if (enemsTouched[j].hooked || enemsTouched[j].isDead) continue;
                bounce = Mathf.Max(bounce, enemsTouched[j].bounceBoostToGive);
                // Hitting any exploder enemy cancels the vertical bounce below.
                if (!explosion) explosion = (enemsTouched[j] as EnemyExploder) != null;
                if (!enemsTouched[j].isPolice)
                    horizontal = Mathf.Max(horizontal, enemsTouched[j].horizontalBoostToGive);
                gold += enemsTouched[j].cashToGive;
                stompTogive += enemsTouched[j].stompToGive;
                enemsTouched[j].getExploded(isCottonExplosion, false);
                if (enemsTouched[j].specialEffect != SpecialEnemyType.none)
                {
                    // A police effect is queued only while the hero is fall-stomping; any other
                    // special effect always is.
                    if (MainChar.instance.fallStomping || enemsTouched[j].specialEffect!=SpecialEnemyType.police) 
                        MainChar.instance.QueueSpecialEffect(enemsTouched[j]);
                }

            }
            if (bounce != 0&& !explosion)
                MainChar.instance.receiveVerticalBoost(bounce, 18, explosion,false,0);

            // Stomp explosions pay 75% of the gold, e.g. two enemies worth 10 each give 15.
            if (gold>0)
                MainChar.instance.receiveGolds(gold*0.75f);
            // Horizontal and stomp boosts are sent even when zero.
            MainChar.instance.receiveHorizontalBoost(horizontal);
            MainChar.instance.receiveStompBoost(stompTogive);
        }
        else
        {
            int j = enemsTouched.Count;
            while (j-- > 0)
            {
                // Unlike the stomp branch, hooked enemies are exploded here too, with the sustain
                // flag passed on.
                if (enemsTouched[j].isDead) continue;
                enemsTouched[j].getExploded(isCottonExplosion, sustain);

                // Rewards need the hero within 200 units; cotton explosions skip gold and stomp
                // but still queue the listed special effects.
                if (closeEnough || isCottonExplosion)
                {
                    if (!isCottonExplosion)
                    {
                        gold += enemsTouched[j].cashToGive;
                        stompTogive += enemsTouched[j].stompToGive;
                    }
                    if (enemsTouched[j].specialEffect == SpecialEnemyType.cash ||
                    enemsTouched[j].specialEffect == SpecialEnemyType.airCash  ||
                    enemsTouched[j].specialEffect == SpecialEnemyType.explosive  ||
                    enemsTouched[j].specialEffect == SpecialEnemyType.airExplosive  ||
                    enemsTouched[j].specialEffect == SpecialEnemyType.goodPolice)      
                        MainChar.instance.QueueSpecialEffect(enemsTouched[j]);
                }

            }
            if (!isCottonExplosion)
            {
                if ( stompTogive > 0)
                    MainChar.instance.receiveStompBoost(stompTogive);
                if (gold>0)
                    MainChar.instance.receiveGolds(gold);
            }
        }
        // Clears the shared list, not the local copy walked above.
        Explosion.enemsTouched.Clear();
    }

    /// <summary>
    /// Empties the shared list without paying out any rewards.
    /// </summary>
    internal static void resetEnemsTouched()
    {
        enemsTouched.Clear();
    }
}

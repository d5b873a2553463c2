/*
 * Runs a stomping mode in which the character bounces with an inflated balloon attached and counts
 * stomps toward a goal. Once Success runs, a deflating balloon drives a wobbling, lifting glide
 * until the "quitSpecial" timer ends the state. OnStart sets the character flags, collider,
 * balloon, a 370-unit "quitSpecial" timer and a goal-escape listener. OnLand and LandStomp handle
 * each ground contact. Success swaps balloons, re-times "quitSpecial" and adds a per-update
 * follow, after which OnUpdate runs Spprrrrrrrrt. OnFinish undoes the setup, cancels named timers
 * and gives a final boost whose size depends on succeeded.
 */
using UnityEngine;
using DG.Tweening;

public class MainCharStateInfiniteStomp : MainCharState
	{
		/// <summary>
		/// Static, so shared by every instance. OnStomp sets lastStomp when curNumStomp equals
		/// this, and LandStomp divides by it, so 25 stomps add up to 0.33 of hotPepperHorizontal.
		/// </summary>
		public static float numStompToWin = 25;

		/// <summary>
		/// Reset to 0 by OnStart and advanced only by OnStomp.
		/// </summary>
		public static float curNumStomp;

		override public void OnStart()
		{
			base.OnStart();
			
			MissionMaster2.Call("inPricklyPair");
			MissionMaster2.Call("startSpecial");
			
			AudioController.Play("BB3_SFX_Cactus_Activate");

			// Clears the balloon and character spin velocities that Spprrrrrrrrt accumulates.
			vRot = vR = 0;

			// Raises priority to 6 after 1 unit; Success later schedules "decreasePrior" to drop
			// it to 1.
			MainCharState.pup.WaitToDo(delegate {
				this.priority = 6;
			}, 1, null, UpdatePhase.MIDDLE, 0);
			
			MainCharState.myChar.maybeTooMuchCurrency = true;

			// An escaping goal ends the state the same way Finish does; OnFinish removes this
			// listener.
			GameMaster.caller.Listen("GummyStompGoalEscaped", OnGummyStompGoalEscaped);
			curNumStomp = 0;

	
			// Lifts the ground offset and widens the collider for the balloon; OnClick lowers the
			// offset to 40, OnLand restores 75, and Success sets 0 and restores originalRadius.
			MainCharState.myChar.groundHeightMod = 75;
			MainCharState.myChar.col.radius = 80;

			MainCharState.myChar.inNormalState = false;
			MainCharState.myChar.infiniteStomp = true;
			MainCharState.myChar.playAnim("boot",true);
			// "quitSpecial" is the state's end timer; Success and OnUpdate rewrite its time and
			// OnFinish cancels it.
			MainCharState.pup.WaitToDo(Finish, 370, "quitSpecial", UpdatePhase.MIDDLE, 0);
			MainCharState.myChar.vY = 30;
			MainCharState.myChar.stopVerticalFor(1);

			// The inflated balloon rides on the character at its anchor; its sprite is what
			// OnClick and OnLand squash to balloonScaleIn and spring back to balloonScaleOut.
			balloonFlated = Puppet.instantiate ("enemies/BalloonFlated").transform;
			balloon = balloonFlated.GetComponent<tk2dSprite> ();
			balloonScaleIn = new Vector3 (1.3f, 0.7f, 1);
			balloonScaleOut = new Vector3 (1, 1, 1);
			balloonFlated.parent = MainCharState.myChar.transform;
			// Stays false unless Success runs, which makes OnFinish take the weak-boost branch.
			succeeded = false;
			balloonFlated.localPosition = MainCharState.myChar.transform.FindChild ("AnchorBalloonFlated").transform.localPosition;

			// One unit later, spawns the stomp goal 100 right, 50 up and 6 nearer in z, then
			// clears its parent so it sits at world level.
			MainCharState.pup.WaitToDo (delegate {
				Puppet.instantiate("enemies/StompsGoal", new Vector3(MainCharState.myChar.x+100, MainCharState.myChar.y+50, MainCharState.myChar.z-6)).transform.parent = null;
			}, 1, "InstanciateBanana", UpdatePhase.MIDDLE, 0);

			// The tutorial popup (at 15) and star (at 20) appear once, since the event is stored
			// in player stats, and only while the drill is locked.
			if(!SaveObject.Get<Progress>().isDrillUnlocked)
			{
				if(!GameMaster.playerStats.specialEvents.Contains(SpecialEvent.FirstCactusHit))
				{
					GameMaster.playerStats.specialEvents.Add(SpecialEvent.FirstCactusHit);
					MainCharState.pup.WaitToDo (delegate {
						UI.GetPage ("pop_tutoCactus").Show (false);	
					},15);
					MainCharState.pup.WaitToDo (delegate {
						MainCharState.myChar.GetStar("FirstCactusHit");
					},20);
				}
			}
		}

		/// <summary>
		/// Fired by the "quitSpecial" timer; clears stomping before QuitSpecial, like
		/// OnGummyStompGoalEscaped.
		/// </summary>
		void Finish()
		{
			MainCharState.myChar.stomping=false;
			MainCharState.myChar.QuitSpecial ();
		}

		void OnGummyStompGoalEscaped()
		{
			MainCharState.myChar.stomping=false;
			MainCharState.myChar.QuitSpecial ();
		}

		/// <summary>
		/// While stomping, a click squashes the balloon in 0.05s and lowers the ground offset to 40
		/// until OnLand puts it back.
		/// </summary>
		override public void OnClick()
		{
			base.OnClick ();
			if (MainCharState.myChar.stomping) {
				MainCharState.pup.Tween ("punchJump", DOTweenExtensions.DOSpriteScale(balloon, balloonScaleIn, 0.05f).SetEase (Ease.OutSine));
				MainCharState.myChar.groundHeightMod = 40;
			}
		}

		override public void OnFinish()
		{
			base.OnFinish();
			MainCharState.myChar.stomping=false;
			
			MissionMaster2.Call("outPricklyPair");
			MissionMaster2.Call("specialFinished");
 
			// Undoes the -200 collider offset set by Success.
			MainCharState.myChar.col.offset.x = 0;
			MainCharState.myChar.UnFocusOnBurrito(1);
			if (aud != null) {
				aud.Stop();
				aud = null;
			}
			// After Success the exit uses a full forced vertical boost with minimum bounce 34–36
			// and a third of the horizontal one. Otherwise it uses 15% vertical with minimum
			// bounce 10–12. Both pass forceBoost so this class's override lets them through.
			if (succeeded) {
				AudioController.Play ("BB3_SFX_Cactus_Deflate");
				receiveVerticalBoost (GummyStats.hotPepperVertical, Random.Range (34, 37), true, true);
				receiveHorizontalBoost (GummyStats.hotPepperHorizontal * 0.33f, 0.33f, true);
				balloonDeflate.GetComponent<Puppet> ().Pool ();
			} else {
				receiveVerticalBoost (GummyStats.hotPepperVertical * 0.15f, Random.Range (10, 13), false, true);
			}
			// May already be null, because Success pools the inflated balloon.
			if (balloonFlated != null) {
				balloonFlated.GetComponent<Pooled>().Pool();
				balloonFlated = null;
			}
			if(succeeded)
			{
				MainCharState.myChar.Kickback (0, 0.1f, 0f, 0.9f);
			}

			GameHelper.instance.spawnParticles(MainCharState.myChar, "enemies/02_particles/HotPepperBalloonPart", 0 ,0, -10);
			// Named timers, the follow update and the tween are cancelled so none of them fire on
			// the character after the state ends.
			GameMaster.caller.CancelListen("GummyStompGoalEscaped", OnGummyStompGoalEscaped);
			MainCharState.pup.CancelWaitToDo("quitSpecial");
			StopControlFor(3);
			MainCharState.pup.CancelWaitToDo("putGroundHeightBack");
			MainCharState.pup.CancelWaitToDo("decreasePrior");
			MainCharState.pup.CancelWaitToDo("sound2");
			MainCharState.pup.SetUpdate(null, "updateBalloon");
			MainCharState.myChar.infiniteStomp = false;
			MainCharState.pup.CancelTween("slipAnim");
			MainCharState.myChar.transform.rotation = new Quaternion ();
			GameHelper.instance.sliding = false;
			MainCharState.myChar.maybeTooMuchCurrency = false;
			// Three units later, checks whether the character ended on a door.
			MainCharState.pup.WaitToDo (MainCharState.myChar.CheckIfFinishedOnDoor, 3);
		}

		/// <summary>
		/// Drops unforced boosts of 5 or less; for example, 4 unforced is ignored but 4 forced
		/// passes.
		/// </summary>
		public override void receiveHorizontalBoost (float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false)
		{
			if (horizontalBoost > 5 || forceBoost) {
				base.receiveHorizontalBoost (horizontalBoost, strugglHelpPercent, forceBoost);
			}
		}

		/// <summary>
		/// The midAnim guard makes later calls return at once. Success removes control, tilts the
		/// character -10°, swaps the inflated balloon for a deflating one with an explosion and
		/// shake, and attaches the balloon's fake collider to the character.
		/// </summary>
		override public void Success()
		{
			if (midAnim) {
				return;
			}
			MissionMaster2.Call("pricklyPairSuccess");
			MainCharState.myChar.infiniteStomp = false;
			MissionMaster2.Call("outPricklyPair0");

			MainCharState.canControl = false;
			midAnim = true;
			MainCharState.myChar.transform.rotation = Quaternion.Euler (0, 0, -10);
			if (balloonFlated) {
				balloonFlated.GetComponent<Pooled> ().Pool ();
				balloonFlated = null;
			}
			Puppet.instantiate("enemies/99_misc/BigSmackExplosion", MainCharState.myChar.transform.position + new Vector3(0,0,-10));
			GameHelper.instance.shaker.Shock(0.3f, new Vector2(25, 25), 16, 0.1f);
			balloonDeflate = Puppet.instantiate ("enemies/BalloonDeflate").transform;
			// The deflating balloon is a sibling of the character, so the "updateBalloon" update
			// below has to move it each update.
			balloonDeflate.parent = MainCharState.myChar.transform.parent;
			balloonDeflate.position = MainCharState.myChar.transform.FindChild ("AnchorBalloonFlated").position + new Vector3 (0,0,0.1f);
			balloonCol = balloonDeflate.GetComponent<FakeCollider> ();
			if (balloonCol) {
				balloonCol.attachedRigidbody = MainCharState.myChar.transform;
			}
			MainCharState.myChar.playAnim("bootDeflate",true);

			// Cancels the pending restore to 75 so the ground offset stays 0.
			MainCharState.pup.CancelWaitToDo ("putGroundHeightBack");
			MainCharState.myChar.groundHeightMod = 0;
			MainCharState.myChar.col.radius = MainCharState.myChar.originalRadius;
			succeeded = true;

			aud = AudioController.Play("BB3_SFX_Cactus_Reward_Blast_begin");
			// Pins the deflating balloon 0.1 behind the character in the BEFORE phase at order
			// -10000; OnFinish removes it.
			MainCharState.pup.SetUpdate(delegate {
				balloonDeflate.position = MainCharState.myChar.transform.position + new Vector3(0,0,0.1f);
			},"updateBalloon", UpdatePhase.BEFORE, -10000);

			MainCharState.pup.WaitToDo (delegate{
				MainCharState.myChar.UnFocusOnBurrito(1);
			}, 15, "unfocus");

			(MainCharState.pup.GetWaitToDo ("quitSpecial")).time = 85 + 18 * (int)SaveObject.Get<Progress> ().hotPepper;

			// "quitSpecial" was just set to 85 + 18 × hotPepper, so hotPepper 5 gives 175: sound2
			// fires at 70 and "decreasePrior" at 87 (integer division).
			MainCharState.pup.WaitToDo (sound2, (int)(MainCharState.pup.GetWaitToDo ("quitSpecial")).time-105, "sound2");

			MainCharState.pup.WaitToDo(delegate {
				this.priority = 1;
			}, (int)(MainCharState.pup.GetWaitToDo ("quitSpecial")).time / 2, "decreasePrior", UpdatePhase.MIDDLE, 0);

			GameMaster.caller.Call("SucceedStomp");

			// Zeroes both spin velocities and vY, and "updateNull" keeps vY at 0 for a limit of 10
			// updates.
			GameHelper.instance.sliding = true;
			vR = vRot = 0;
			MainCharState.myChar.vY = 0;
			MainCharState.pup.SetLimitedUpdate (delegate {
				MainCharState.myChar.vY = 0;
			}, "updateNull", 10);

			MainCharState.myChar.Kickback (-200, 0.0f, 100f, 0.9f);
			MainCharState.myChar.col.offset.x = -200;
			MainCharState.myChar.receiveHorizontalBoost (GummyStats.hotPepperHorizontal * 0.33f, 0.33f, true);

			base.Success();
		}

		/// <summary>
		/// Cross-fades over 0.15s from the begin clip to the end clip; aud then holds the end clip
		/// so OnFinish can stop it.
		/// </summary>
		void sound2()
		{
			if (aud) {
				aud.FadeOut (0.15f);
			}
			aud = AudioController.Play ("BB3_SFX_Cactus_Reward_Blast_end");
			aud.FadeIn (0.15f);
		}

		override public bool IsAnimOk(string anim)
		{
			return anim=="boot";
		}

		/// <summary>
		/// Rebounds from a random base of 18–21.
		/// </summary>
		override public void BounceOnGround()
		{
			MainCharState.myChar.vY = MainCharState.myChar.calcFinalRebound(UnityEngine.Random.Range(18, 22), 0);
		}

		/// <summary>
		/// Only forced vertical boosts pass; all others are ignored in this state.
		/// </summary>
		override public void receiveVerticalBoost(float boost, float minBounce = 18, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0)
		{
			if(forceBoost)
			{
				base.receiveVerticalBoost(boost, minBounce, isBigBoost, forceBoost, bounceAbsorb);
			}
		}

		override public void OnLandOnGummy(BasicEnemy enem)
		{
		}

		/// <summary>
		/// The stomp cooldown applies even without control, so after Success has disabled control a
		/// landing does nothing else.
		/// </summary>
		override public void OnLand()
		{
			MainCharState.myChar.StompCooldown (3);
			if (!MainCharState.canControl) {
				return;
			}

			// Bounces unless the character is stomping now and was stomping before.
			if (!MainCharState.myChar.stomping || !MainCharState.myChar.wasStomping) {
				BounceOnGround ();
			}

			// The first landing schedules the "inPricklyPair2" mission call 20 units later.
			if(!wasIn)
			{
				wasIn = true;
				MainCharState.pup.WaitToDo (delegate {
					MissionMaster2.Call("inPricklyPair2");
				},20);
			}

			base.OnLand();
			MainCharState.myChar.StompExplosion();

			GameHelper.instance.shaker.Shock(0.2f, new Vector2(40, 30), 18, 0.1f);
			// Snaps the balloon to the squashed scale, then springs it back over 1s.
			balloon.scale = balloonScaleIn;
			MainCharState.pup.Tween ("punchJump", DOTweenExtensions.DOSpriteScale(balloon, balloonScaleOut, 1).SetEase (Ease.OutElastic));

			// The ground offset returns to 75 three units after landing, unless Success has
			// started.
			if (!midAnim) {
				MainCharState.pup.WaitToDo (delegate {
					MainCharState.myChar.groundHeightMod = 75;
				}, 3, "putGroundHeightBack");
			} 
		}

		override public void LandStomp()
		{
			base.LandStomp();
			AudioController.Play("cactusBounce");
			GameMaster.caller.Call("stompInput");
			// Each stomp adds a forced boost of hotPepperHorizontal / 25 × 0.33.
			MainCharState.myChar.receiveHorizontalBoost(GummyStats.hotPepperHorizontal / numStompToWin * 0.33f, 0.25f, true);
		}

		override public void OnUpdate()
		{
			base.OnUpdate ();
			if (succeeded) {
				Spprrrrrrrrt ();
			}
			// Once the last stomp has dropped the character below y -250 while the goal is not
			// leaving, this adds 30 to "quitSpecial" and signals "lastStomp"; clearing the flag
			// makes it happen once.
			if (lastStomp) {
				if (MainCharState.myChar.y < -250 && !EnemyStompGoal.goingAway) {
					(MainCharState.pup.GetWaitToDo ("quitSpecial")).time += 30;
					MainCharState.myChar.FocusOnBurrito (1.4f, 0.2f);
					GameMaster.caller.Call ("lastStomp");
					lastStomp = false;
				}
			}
		}

		bool midAnim;
		bool lastStomp;
		float rot;
		/// <summary>
		/// Counts down updates until the next random nudge of vRot.
		/// </summary>
		int cooldownChangeRot;
		Transform balloonDeflate;
		Transform balloonFlated;
		tk2dSprite balloon;
		Vector3 balloonScaleIn;
		Vector3 balloonScaleOut;
		bool succeeded;
		/// <summary>
		/// vR spins the character and vRot spins the deflating balloon; Spprrrrrrrrt integrates
		/// both.
		/// </summary>
		float vR;
		float vRot;
		FakeCollider balloonCol;
		AudioObject aud;
		bool wasIn;
	
		/// <summary>
		/// Runs each update after Success. It speeds the character up by 0.2% of
		/// hotPepperHorizontal, wobbles the balloon randomly and lifts the character by the
		/// balloon's tilt. The character spins with vY, and its tilt shrinks by 20% each update.
		/// </summary>
		void Spprrrrrrrrt()
		{
			MainCharState.myChar.generalSpeed += GummyStats.hotPepperHorizontal * 0.002f * MainCharState.myChar.time.timeScale;
			float z = 0;
			// Post-decrement fires the nudge when the old value is 0 or less, so a reset to 2–6
			// means the next nudge comes 3–7 updates later.
			if (cooldownChangeRot-- <= 0) {
				vRot *= 0.45f;
				vRot += Random.Range (-6, 4.5f) * MainCharState.myChar.time.timeScale;
				cooldownChangeRot = Random.Range (2, 7);
			}
			vRot *= 0.96f;
			balloonDeflate.Rotate (new Vector3 (0, 0, vRot * MainCharState.myChar.time.timeScale));
			Quaternion q = balloonDeflate.rotation;
			z = q.eulerAngles.z;
			// Maps the angle to -180..180; for example, 350 becomes -10.
			if (z > 180)
				z -= 360;
			
			// Past ±18° the balloon's spin is damped and pushed back toward level.
			if (z > 18) {
				vRot *= 0.9f;
				vRot--;
			} else if (z < -18) {
				vRot *= 0.9f;
				vRot++;
			}

			if (balloonDeflate.position.y < MainCharState.myChar.floorY) {
				Vector3 p = balloonDeflate.position;
				p.y = MainCharState.myChar.floorY;
				balloonDeflate.position = p;
			}

			Vector2 v = balloonDeflate.position - MainCharState.myChar.transform.position;
			v += new Vector2(0, 30);

			// The balloon's right vector y lifts the character in proportion to its tilt, plus 2
			// each update, then 6% damping.
			MainCharState.myChar.vY += balloonDeflate.transform.right.y * MainCharState.myChar.time.timeScale * MainCharState.myChar.time.timeScale * 14;
			MainCharState.myChar.vY += 2;

			MainCharState.myChar.vY *= 0.94f;
			// On the floor while falling, vertical speed stops and the character's tilt eases 10%
			// toward 0.
			if (MainCharState.myChar.y <= MainCharState.myChar.floorY && MainCharState.myChar.vY < 0) {
				MainCharState.myChar.vY = 0;
				q = MainCharState.myChar.transform.rotation;
				z = q.eulerAngles.z;
				if (z > 180)
					z -= 360;
				vRot++;
				MainCharState.myChar.transform.rotation = Quaternion.Euler (0, 0, Mathf.Lerp (z, 0, 0.1f));
			}
			vR += MainCharState.myChar.vY * MainCharState.myChar.time.timeScale * 0.055f;
			vR *= 0.95f;
			MainCharState.myChar.transform.Rotate (0, 0, vR * MainCharState.myChar.time.timeScale);

			z = MainCharState.myChar.transform.rotation.eulerAngles.z;
			if (z > 180)
				z -= 360;
			if (z > 20) {
				vR *= 0.9f;
				vR-=2;
			}
			if (z < -20) {
				vR *= 0.9f;
				vR+=2;
			}
			MainCharState.myChar.transform.rotation = Quaternion.Euler (0, 0, z * 0.8f);
			if (balloonCol) {
				balloonCol.CheckCollisions ();
			}
		}

		/// <summary>
		/// Rotates a vector counter-clockwise by angle degrees; for example, (1,0) at 90 gives
		/// (0,1).
		/// </summary>
		private Vector2 RotateVector(Vector2 v, float angle)
		{            
			float sinAngle = Mathf.Sin(angle * Mathf.Deg2Rad);            
			float cosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);            
			float tx = v.x;            
			float ty = v.y;            
			v.x = (cosAngle * tx) - (sinAngle * ty);            
			v.y = (sinAngle * tx) + (cosAngle * ty);            
			return v;        
		}

		/// <summary>
		/// Leans toward -20° when rising and 20° otherwise, blending by |vY|/200; vY 50 gives 0.25.
		/// Angles above 300 are mapped negative, so 350 becomes -10.
		/// </summary>
		void rotateUpdate()
		{
			float rZ = 20;
			if(MainCharState.myChar.vY > 0)
			{
				rZ = -20;
			}
			float baseRot = MainCharState.myChar.transform.rotation.eulerAngles.z;
			if(baseRot > 300)
				baseRot -= 360;
			float newZ = Mathf.Lerp(baseRot, rZ, Mathf.Abs(MainCharState.myChar.vY/200));
			MainCharState.myChar.transform.rotation = Quaternion.Euler(new Vector3(0,0, newZ));
		}

		/// <summary>
		/// Pre-increment then exact float compare; whole numbers up to 25 are exact, so only the
		/// 25th stomp sets lastStomp.
		/// </summary>
		internal void OnStomp()
		{
			if ((curNumStomp+=1) == numStompToWin)
				lastStomp = true;
		}

		/// <summary>
		/// Door exit gives a third of the hot pepper boosts, horizontal forced.
		/// </summary>
		public override void OnDoor()
		{
			MainCharState.myChar.receiveVerticalBoost(GummyStats.hotPepperVertical*0.33f, UnityEngine.Random.Range(22, 25));
			MainCharState.myChar.receiveHorizontalBoost(GummyStats.hotPepperHorizontal*0.33f, 0.5f, true);
			base.OnDoor();
		}
	}

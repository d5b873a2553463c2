/*
 * Runs a timed flying state. On start it plays sounds, swaps the music for a dedicated track,
 * attaches a particle trail, launches the character and makes it immune. OnUpdate damps the rise
 * to a stop, then alternates NyanDown and NyanUp tweens on vY so the character bobs, while it adds
 * speed and tilts trail and character to match vY. After timeNyan the "fallNyan" timer stops the
 * bobbing and applies gravity. Any landing then calls BounceOnGround, which boosts and quits.
 * OnFinish restores the music, turns the trail off and pools it, spawns a reward and ends immunity
 * after 5.
 */
using UnityEngine;
using DG.Tweening;

public class MainCharStateNyan : MainCharState
	{
		/// <summary>
		/// Duration before falling, and also the divisor in OnUpdate's speed gain, so 210 updates
		/// add two thirds of nyanHorizontal.
		/// </summary>
		private int timeNyan = 210;

		public MainCharStateNyan ()
		{
		}

		override public void OnStart()
		{
			AudioController.Play ("BB3_SFX_HoneyPot_Activate");
			AudioController.Play ("BB3_SFX_Wizard_Activate");
			MainCharState.myChar.music.Pause ();
			nyanMusic = AudioController.Play ("nyan");
			AudioController.PauseMusic (0);
			MainCharState.pup.WaitToDo (delegate {
				AudioController.Play ("BB3_SFX_Fly_Perfect_Launch");
			}, 15, "john");
			nyan = Puppet.instantiate ("MainCharEffects/NyanJuice").transform;
			var particles = nyan.GetComponentsInChildren<ParticleSystem> ();
			// Counts down over every particle system in the trail; OnFinish switches the same
			// emissions off.
			for (var i=particles.Length; i-->0; ) {
				var emission = particles[i].emission;
				emission.enabled = true;
			}
			nyan.parent = MainCharState.myChar.transform;
			if (MainCharState.myChar.isBeast) {
				nyan.localPosition = new Vector3 (-55, 10, 5);
			} else {
				nyan.localPosition = new Vector3 (-45, 0, 5);
			}
			MissionMaster2.Call("startSpecial");
			MainCharState.myChar.inNormalState = false;
			base.OnStart();
			if (Master.isHolidayEvent2016) {
				MainCharState.myChar.playAnim ("nyanHoliday", true);
			} else {
				MainCharState.myChar.playAnim ("nyanHoliday", true);
			}
			// Schedules a launch of 38–42, while vY is raised to at least 35 right away below.
			MainCharState.myChar.SetvYAfter(UnityEngine.Random.Range(38, 43));
			currY = MainCharState.myChar.y;
			MainCharState.myChar.immune = true;


			finished = false;
			succeeded = false;
			fallToFinish = false;
			startUpDownAnim = false;
			// When timeNyan elapses, stops the bob tween and lets OnUpdate apply gravity.
			MainCharState.pup.WaitToDo(delegate {
				fallToFinish = true;
				MainCharState.pup.CancelTween("NyanAnim");
			},timeNyan, "fallNyan");

			MainCharState.myChar.vY = Mathf.Max(MainCharState.myChar.vY, 35);
			priority = 4;
			MainCharState.pup.WaitToDo (delegate {
				Puppet.instantiate("enemies/02_particles/NyanPartGummy", MainCharState.myChar.transform.position).GetComponent<EnemyVictim>().Start2();
			},2);
		}

		public void Finish()
		{
			MainCharState.myChar.QuitSpecial();
		}

		override public void OnLand()
		{
			// Any landing ends the state through BounceOnGround.
			BounceOnGround();
		}

		override public void BounceOnGround()
		{
			MainCharState.myChar.midExplosion();
			MainCharState.myChar.receiveVerticalBoost(30, Random.Range(22, 26));
			MainCharState.myChar.receiveHorizontalBoost(10, 0.5f, true);
			MainCharState.myChar.QuitSpecial();
		}

		override public void OnClick()
		{
		}

		override public void OnUpdate()
		{
			base.OnUpdate ();
			// Falling adds -0.55 and 1.5% drag per update. Before bobbing, the rise decays by 3%
			// until it is at or below 0.1, and then NyanDown starts the loop.
			if (fallToFinish) {
				MainCharState.myChar.vY -= 0.55f;
				MainCharState.myChar.vY *= 0.985f;
			} else if (!startUpDownAnim) {
				if(MainCharState.myChar.vY > 0.1f)
				{
					MainCharState.myChar.vY *= 0.97f;
				}
				else
				{
					startUpDownAnim = true;
					MainCharState.myChar.vY = 0;
					NyanDown();
				}
			}
			
			MainCharState.myChar.generalSpeed += GummyStats.nyanHorizontal * 2 / 3/timeNyan;
			// Tilt follows the velocity direction with a fixed 60 forward component; vY 60 gives
			// 45° for the trail and 67.5° for the character.
			Vector2 normal = new Vector2(60, MainCharState.myChar.vY);
			float angle = Mathf.Atan2(normal.normalized.y, normal.normalized.x) * Mathf.Rad2Deg;
			nyan.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			MainCharState.myChar.transform.rotation = Quaternion.AngleAxis(angle * 1.5f, Vector3.forward);
		}

		/// <summary>
		/// NyanUp and NyanDown call each other on completion under the same tween name, cycling vY
		/// between 12 and -6 every 0.25s until "NyanAnim" is cancelled.
		/// </summary>
		public void NyanUp()
		{
			MainCharState.pup.Tween("NyanAnim", DOTween.To(()=>MainCharState.myChar.vY, (x)=>MainCharState.myChar.vY = x, 12, 0.25f).SetEase(Ease.InOutSine).OnComplete(NyanDown));
		}

		public void NyanDown()
		{
			MainCharState.pup.Tween("NyanAnim", DOTween.To(()=>MainCharState.myChar.vY, (x)=>MainCharState.myChar.vY = x, -6, 0.25f).SetEase(Ease.InOutSine).OnComplete(NyanUp));
		}

		/// <summary>
		/// Only forced vertical boosts pass during the flight.
		/// </summary>
		public override void receiveVerticalBoost(float boost, float minBounce = 18, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0)
		{
			if(forceBoost)
			{
				base.receiveVerticalBoost(boost, minBounce, isBigBoost, forceBoost, bounceAbsorb);
			}
		}

		/// <summary>
		/// Unforced boosts of 5 or less are dropped.
		/// </summary>
		public override void receiveHorizontalBoost (float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false)
		{
			if (horizontalBoost > 5 || forceBoost) {
				base.receiveHorizontalBoost (horizontalBoost, strugglHelpPercent, forceBoost);
			}
		}
		
		override public void OnLandOnGummy(BasicEnemy enem)
		{
		}

		override public void OnFinish()
		{
			MissionMaster2.Call("specialFinished");

			MainCharState.pup.CancelTween("NyanAnim");
			MainChar.instance.SpawnNyanHolidayRewardLikeCashbag (MainCharState.myChar.transform.position);
			base.OnFinish();
			StopControlFor(10);
			var particles = nyan.GetComponentsInChildren<ParticleSystem> ();
			for (var i=particles.Length; i-->0; ) {
				var emission = particles[i].emission;
				emission.enabled = false;
			}
			// Pools the trail after 20 units, once the particles whose emission has just stopped
			// have time to fade.
			MainCharState.pup.WaitToDo (nyan.GetComponent<Puppet> ().Pool, 20);
			MainCharState.myChar.midExplosion();
			MainCharState.myChar.activateBoucaneAfterBurn();

			MainCharState.myChar.transform.rotation = new Quaternion();
			MainCharState.pup.CancelWaitToDo("john");
			MainCharState.myChar.music.Unpause ();
			MainCharState.myChar.music.volume = 1;
			if(nyanMusic != null)
			{
				nyanMusic.Stop();
			}
			nyanMusic = null;
			// Immunity lasts 5 units past the end.
			MainCharState.pup.WaitToDo(delegate{
				MainCharState.myChar.immune = false;
			}, 5);
		}

		override public bool IsAnimOk(string anim)
		{
			// Accepts any animation name containing "nyan", such as "nyanHoliday".
			return anim.Contains("nyan");
		}

		Transform nyan;
		bool finished;
		bool succeeded;
		bool fallToFinish;
		bool startUpDownAnim;
		float currY;
		AudioObject nyanMusic;

		/// <summary>
		/// Door exit gives the full nyan vertical boost and a forced third of the horizontal one.
		/// </summary>
		public override void OnDoor()
		{
			MainCharState.myChar.midExplosion();
			MainCharState.myChar.activateBoucaneAfterBurn();
			MainCharState.myChar.receiveVerticalBoost(GummyStats.nyanVertical, UnityEngine.Random.Range(22, 26));
			MainCharState.myChar.receiveHorizontalBoost(GummyStats.nyanHorizontal/3f, 0.5f, true);
			base.OnDoor();
		}
	}

/*
 * Runs one door obstacle as it scrolls toward and past the hero. Each LateUpdate measures the
 * door's x minus the hero's x and fires one-shot stages in turn: approach, entry, full cover, mid,
 * exit and finish. Each stage is guarded by a bool that OnInstantiate resets, so a pooled door can
 * be reused. At entry and at exit, MainChar.CanBreakDoor(forceToHave) picks between breaking
 * through and slamming into the door. The static inst points at the active door from approach
 * until PoolMe, and the cake and blob cameras are moved and reset at fixed stages.
 */
using UnityEngine;
using Puppet_;
using GAF.Core;
using Vectrosity;
using DG.Tweening;

public class Door : Base {

	Transform trans;
	public float offset;
	bool hasSpawned2 = false;
	/// <summary>
	/// Strength threshold passed to every CanBreakDoor and SlowDueToBreakDoor call; it decides
	/// break-through versus slam.
	/// </summary>
	public float forceToHave;
	public float slowing;
	/// <summary>
	/// Gold paid out in exitDoor, read through the static inst.
	/// </summary>
	public float money;
	/// <summary>
	/// One-shot stage flags: LateUpdate sets each one once, OnInstantiate clears them all, and
	/// onRevive can clear entered or exited.
	/// </summary>
	bool entered = false;
	bool exited = false;
	bool atMid = false;
	bool doNotBlock = false;
	bool finished = false;
	/// <summary>
	/// hole1 is the entry hole and hole2 the exit hole; both are created once in Awake and
	/// reparented to the door by spawnHole.
	/// </summary>
	Transform hole1, hole2;


	/// <summary>
	/// Stuck-hero effect made by a failed exit; the next spawnHole destroys it.
	/// </summary>
	Transform MainCharStuckInDoorExit;

	/// <summary>
	/// Local x offset of the exit, 198 left of the "back" child; the exit, mid and finish
	/// thresholds are measured against it.
	/// </summary>
	float exitPos;
	/// <summary>
	/// Distance left of the door that ClampCamera allows the camera to reach; the tween can lower
	/// it to -330.
	/// </summary>
	float toClamp = 200;
	Transform particleCollider;
	Vector3 particleColliderPos;
	FakeCollider myColl;

	bool entered2 = false;
	Transform bothCams;
	public Transform cakeCam;
	Transform blobCam;
	Vector3 initBothPos;
	Vector3 initCakePos;
	Vector3 initBlobPos;

	public static Door inst;
	/// <summary>
	/// Set only when the hero really went through; onRevive uses these to tell a real pass from a
	/// slam.
	/// </summary>
	bool enteredReally;
	bool exitedReally;
	bool alreadyTween;
	Camera cakeCamCam;

	void Awake() {

		// Both holes are made without a parent and are destroyed in OnDestroy, not by pooling.
		hole1 = Puppet.instantiate("Doors/normal_hole", null).transform;
		hole2 = Puppet.instantiate("Doors/normal_hole", null).transform;

		cakeCam = GameObject.Find("cakeCam").transform;
		cakeCamCam = cakeCam.GetComponent<Camera>();
		// The camera component stays disabled, so its frames come only from the manual Render call
		// at the end of LateUpdate.
		cakeCamCam.enabled = false;

		var particleCol = GetComponentInChildren<RegisterMeToParticleColliders>();
		particleCollider = particleCol.transform;
		particleColliderPos = particleCollider.localPosition;
		// Parks the particle collider far off-screen until OnInstantiate restores the saved local
		// position.
		particleCollider.localPosition = new Vector3(500000, 0, 0);
	}

	// Use this for initialization
	void Start () {
		trans = transform;
		myColl = GetComponentInChildren<FakeCollider>();
		exitPos = transform.FindChild("back").localPosition.x - 198f; 
		colIdentity = "door";
		bothCams = GameObject.Find("bothCameras").transform;
		blobCam = GameObject.Find("blobCam").transform;
		initBothPos = bothCams.localPosition;
		initBlobPos = blobCam.localPosition;
		initCakePos = cakeCam.localPosition;

		// An eventMask of 0 stops the cameras under bothCameras from sending mouse events.
		var cams = bothCams.GetComponentsInChildren<Camera>();
		for (int i = 0; i < cams.Length; i++) {
			cams[i].eventMask = 0;
		}
	}

	void LateUpdate() {
		if(GameHelper.instance == null)
			return;

		// Above the maximum normal speed the level container scrolls only at that maximum, so the
		// door is moved on by the excess and still comes at the hero's full speed.
		if(GameHelper.instance.generalSpeed * GameHelper.timeTimeScale > GameHelper.maxNormalSpeed && !GameHelper.instance.scrollSlow) {
			// diff is negative, e.g. max 20 against 30 gives -10, so the door moves 10 further
			// left this frame.
			float diff = GameHelper.maxNormalSpeed - GameHelper.instance.generalSpeed * GameHelper.timeTimeScale;
			transform.Translate(diff, 0f, 0f);
		}

		if(!hasSpawned2) {
			// Looks ahead by generalSpeed * 20: at speed 10 the door counts as arrived below x
			// 1400.
			if(trans.position.x - GameHelper.instance.generalSpeed * 20f < 1200f) {
				inst = this;
				hasSpawned2 = true;
				doorIsHere();
				cakeCam.gameObject.SetActive(true);
				GetComponentInChildren<CakePartManager>().beginInstantiate2();
			}
		}

		if(!doNotBlock) {
			// Once the door is within 750 and the hero can break it, the camera clamp below stops
			// and stomping is cleared.
			if(trans.position.x < 750f && MainChar.instance.CanBreakDoor(forceToHave)) {
				doNotBlock = true;
				MainChar.instance.stomping = false;
			}
		}

		// The stage thresholds on (door x - hero x) are 0, -500, -exitPos + 1000, -exitPos and
		// -exitPos - 1200; with exitPos 1800 they are 0, -500, -800, -1800 and -3000.
		if(trans.position.x - MainChar.instance.transform.position.x <= 0 && !entered) {
			entered = true;
			collideWithChar();
		}

		if(trans.position.x - MainChar.instance.transform.position.x <= -500 && !entered2) {
			entered2 = true;
			OnDoorCoversEverything();
		}

		if(trans.position.x - MainChar.instance.transform.position.x <= -exitPos && !exited) {
			exited = true;
			MissionMaster2.Call("doorOver");
			// The second argument, true, selects CanBreakDoor's exit-time check.
			if(MainChar.instance.CanBreakDoor(forceToHave, true)) {
				MainChar.instance.SlowDueToBreakDoor(forceToHave, true);
				exitDoor();
				MissionMaster2.Call("doorExit");
				exitedReally = true;
			}
			else {
				slamIntoDoorAndItsFunny();
			}

		}

		if(trans.position.x - MainChar.instance.transform.position.x <= -exitPos - 1200 && !finished) {
			finished = true;
			pup.WaitToDo(PoolMe, 2);
		}

		if(trans.position.x - MainChar.instance.transform.position.x <= -exitPos + 1000 && !atMid) {
			atMid = true;
			midDoor();
		}


		// Lifts the camera limit every frame, so ClampCamera must run after this line to lower it
		// again.
		Cameraman.inst.maxX = 100000;

		// The clamp applies before entry, or while the game speed is 0 after a slam.
		if(!entered || GameHelper.instance.generalSpeed == 0) {
			if(!MainChar.instance.CanBreakDoor(forceToHave) && !doNotBlock) {
				ClampCamera();
			}
		}

		if(!atMid) {
			// Runs the fake-collider check only until the mid stage.
			myColl.checkIfAtMyRight();
		}

		PositionCakeCam();
		if(cakeCam.gameObject.activeInHierarchy)
			cakeCamCam.Render();
	}

	/// <summary>
	/// Before full cover, the camera group's x is the smaller of door x - 970 and its parent's x -
	/// 200, kept at a local x of at least -initCakePos.x. For example, a door at 2000 and a parent
	/// at 500 give min(1030, 300) = 300. After exit it follows the larger of door x + initCakePos.x
	/// / 2 and the parent's x. Between these stages the group is left where it is.
	/// </summary>
	public void PositionCakeCam() {
		if(!entered2 && hasSpawned2) {
			Vector3 newPos = bothCams.position;
			newPos.x = Mathf.Min(transform.position.x - 970, bothCams.parent.position.x - 200);

			bothCams.position = newPos;
			newPos = bothCams.localPosition;
			newPos.x = Mathf.Max(newPos.x, -initCakePos.x);
			bothCams.localPosition = newPos;
		}
		else if(exited) {
			Vector3 newPos = bothCams.position;
			newPos.x = Mathf.Max(transform.position.x + initCakePos.x * 0.5f, bothCams.parent.position.x);
			bothCams.position = newPos;
		}
	}

	/// <summary>
	/// Sets blobCam to the cake camera's start position and cakeCam to the blob camera's, resets
	/// the group, and hides blobCam until exitDoor shows it again.
	/// </summary>
	void OnDoorCoversEverything() {
		blobCam.localPosition = initCakePos;
		cakeCam.localPosition = initBlobPos;
		bothCams.localPosition = initBothPos;
		blobCam.gameObject.SetActive(false);
		GameMaster.caller.Call("doorCovered");
	}

	/// <summary>
	/// Runs after the finish delay or on "ClearEverything". It clears inst, restores the cameras,
	/// parks both holes, pools the door, and empties the graphics. Emptying the graphics also sets
	/// CakePartManager.currentManager to null.
	/// </summary>
	void PoolMe() {
		inst = null;

		blobCam.localPosition = initBlobPos;
		cakeCam.localPosition = initCakePos;
		bothCams.localPosition = initBothPos;
		cakeCam.gameObject.SetActive(false);
		hole2.position = new Vector3(-10000, -10000, -10000); hole1.position = hole2.position;
		pup.Pool();

		CakePartManager.currentManager.graphics.RemoveAllSections();	
		particleCollider.Translate(5000000, 0, 0);

		if(MainChar.instance.inRift) {
			DestroyImmediate(GameObject.Find("SkyCloudsCottonCandy"));
		}
	}

	/// <summary>
	/// The camera may not pass door x - toClamp. After the hero falls dead below -500, a single
	/// 2-second tween moves toClamp to -330 and repositions the cameras on each step.
	/// </summary>
	void ClampCamera() {
		Cameraman.inst.maxX = transform.position.x - toClamp;
		if(MainChar.instance.isDead && MainChar.instance.y < -500 && !alreadyTween) {
			alreadyTween = true;

			pup.Tween("easeCamClamp",
				DOTween.To(() => toClamp, x => toClamp = x, -330, 2f).SetEase(Ease.InOutSine).
				OnUpdate(delegate { PositionCakeCam(); })
			);
		}
	}

	void midDoor() {
		GameMaster.caller.Call("midDoor");
	}

	void doorIsHere() {
		cakeCam.localPosition = initCakePos;
		GameMaster.caller.Call("nextDoor");
		stickCamera();
	}

	/// <summary>
	/// Prepares a pooled door for reuse: it clears all stage flags, restores the particle collider,
	/// subscribes to revive and clear messages, and rebuilds the cake parts. Rift levels use step
	/// 10 instead of currentStep.
	/// </summary>
	public void OnInstantiate() {
		GameMaster.caller.Call("nextDoor0");
		hasSpawned2 = false;
		exitedReally = false;
		entered = false;
		enteredReally = false;
		entered2 = false;
		atMid = false;
		exited = false;
		finished = false;
		doNotBlock = false;
		alreadyTween = false;
		toClamp = 200;
		particleCollider.gameObject.SetActive(true);
		particleCollider.localPosition = particleColliderPos;

		pup.Listen("revive", onRevive);
		pup.Listen("ClearEverything", PoolMe);

		GetComponentInChildren<CakePartManager>().
			beginInstantiate(3, FieldStats.speedRemovedPerBlock, GameHelper.instance.riftLevel != 0 ? 10 : GameHelper.instance.currentStep,
			               GameHelper.instance.currentCakePercentSlow);
	}

	/// <summary>
	/// After a revive, clears the entry or exit flag if that stage ended in a slam, so LateUpdate
	/// fires it again. Door mode is re-armed for a failed entry.
	/// </summary>
	void onRevive() {
		if(entered && !enteredReally) {
			entered = false;
			MainChar.instance.inDoorMode = true;
		}
		else if(exited && !exitedReally) {
			exited = false;
		}
	}

	void stickCamera() {
	}

	[CatchCoroutineErrors]
	protected virtual void collideWithChar() {
		MissionMaster2.Call("doorReached");
		if(MainChar.instance.inCottonCandy) {
			MissionMaster2.Call("doorCottonCrash");
		}
		if(MainChar.instance.CanBreakDoor(forceToHave)) {
			MissionMaster2.Call("doorBusted");
			MainChar.instance.currentState.OnDoor();
			MainChar.instance.SlowDueToBreakDoor(forceToHave);
			if(MainChar.instance.y > -600) {
				var cacheChar = MainChar.instance.transform.position;
				GameMaster.allPlaysPuppet.WaitToDo(delegate {
					MainChar.instance.x = cacheChar.x;
				}, 1);
				MainChar.instance.x = transform.position.x;
			}
			Cameraman.inst.update();
			Time.timeScale = 0f;
			GameMaster.allPlaysPuppet.WaitToDo(() => {
				GameHelper.instance.ChangeEnvironment0();
			}, 0, "preventBugLIkes");
			GameMaster.allPlaysPuppet.WaitToDo(() => {
				goThroughDoor();
				Time.timeScale = 1f;
			}, 1, "preventBugLIkes2", UpdatePhase.Update);
		}
		else {
			slamIntoDoorAndItsFunny();
		}
	}


	void goThroughDoor() {
		enteredReally = true;
		Cameraman.inst.followX = null;
		// A hero below y -600 is treated as being in a hole, so no entry hole is spawned.
		bool inHole = MainChar.instance.y < -600;
		if(!inHole)
			spawnHole(true);
		MainChar.instance.beginThroughDoor(inHole);		
	}

	/// <summary>
	/// Hole height is the hero's y plus his direction times 40, plus 5, plus vY (exit uses 70, 10
	/// and 1.5 * vY), floored at -492. For example, y -300, direction y 0.5 and vY 10 give -300 +
	/// 20 + 5 + 10 = -265. The exit hole sits at exitPos + 150 and is mirrored with x scale -1.
	/// </summary>
	void spawnHole(bool entry) {
		var hole = entry ? hole1 : hole2;
		hole.parent = transform;
		float heightObject;
		if(entry) {
			heightObject = MainChar.instance.transform.position.y + MainChar.instance.totalSpeed.normalized.y * 40f + 5f + MainChar.instance.vY;
		}
		else {
			heightObject = MainChar.instance.transform.position.y + MainChar.instance.totalSpeed.normalized.y * 70f + 10f + MainChar.instance.vY * 1.5f;
			GameHelper.OnExitDoor();
		}
		heightObject = Mathf.Max(-492f, heightObject);
		hole.localPosition = new Vector3(entry ? 90 : exitPos + 150, heightObject, 140);
		hole.localScale = entry ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);

		if(MainCharStuckInDoorExit != null)
			Destroy(MainCharStuckInDoorExit.gameObject);
	}

	/// <summary>
	/// Pins the hero at the door's x, or at door x + exitPos with a character-specific stuck effect
	/// if he is exiting. It then zeroes the game speed; a slam at entry also clamps the camera.
	/// </summary>
	void slamIntoDoorAndItsFunny() {
		Vector3 newCharPos = MainChar.instance.transform.position;
		newCharPos.x = transform.position.x;
		
		if(exited) {
			if(MainChar.instance.isBison) {
				MainCharStuckInDoorExit = Puppet.instantiate("MainCharEffects/StuckInDoorExitBB", null).transform;
			}
			else if(MainChar.instance.isPollo) {
				MainCharStuckInDoorExit = Puppet.instantiate("MainCharEffects/StuckInDoorExitPollo", null).transform;
			}
			else if(MainChar.instance.isPineapple) {
				MainCharStuckInDoorExit = Puppet.instantiate("MainCharEffects/StuckInDoorExitPineA", null).transform;
			}
			else {
				MainCharStuckInDoorExit = Puppet.instantiate("MainCharEffects/StuckInDoorExitBeast", null).transform;
			}

			MainChar.instance.GetComponent<Renderer>().enabled = false;
			MainCharStuckInDoorExit.parent = transform;
			var heightObject = MainChar.instance.transform.position.y + MainChar.instance.totalSpeed.normalized.y * 70f;
			MainCharStuckInDoorExit.localPosition = new Vector3(exitPos + 85, Mathf.Max(heightObject, -500), 135);
			newCharPos.x = newCharPos.x + exitPos;
		}
		MainChar.instance.transform.position = newCharPos;
		MainChar.instance.QuitSpecial();
		MainChar.instance.SlamIntoDoor(exited);
		GameHelper.instance.generalSpeed = 0f;
		if(!exited)
			ClampCamera();
	}

	void exitDoor() {
		blobCam.gameObject.SetActive(true);
		bool inHole = MainChar.instance.y < -600;
		if(!inHole)
			spawnHole(false);

		// Runs after blobCam is shown and the exit hole is spawned.
		Resources.UnloadUnusedAssets();

		MainChar.instance.receiveGolds(inst.money, null, false, true);
		LevelEventMonitor.numDoors++;
		MainChar.instance.exitDoor(0f, 0f);
		if(!MainChar.instance.inRift)
			MainChar.instance.receiveStompBoost(1f, null);
		
		// The saved door count only ever keeps the higher of the stored value and this run's
		// count.
		SaveObject.Get<Progress>().numDoors = Mathf.Max(SaveObject.Get<Progress>().numDoors, LevelEventMonitor.numDoors);

		CompilePercentEaten();
		
		UI.Get<DistanceLine>("hud_lengthThisRun").OnDoorSmashed(GameHelper.instance.distance);
	}

	private void CompilePercentEaten() {

		// compiles cake percentEaten stat.
		var percent = CakePartManager.currentManager.percentEaten;

		MissionMaster2.Set("cakeEaten", percent);
	}

	/// <summary>
	/// Kills enemies, barrels, victims and prickly cash that touch the door. The first component
	/// found wins, and enemies below y -700 are ignored.
	/// </summary>
	void OnFakeTriggerEnter2D(FakeCollider col) {
		var enemy = col.GetComponent<BasicEnemy>();
		if(enemy != null) {
			if(enemy.y < -700)
				return;
			enemy.dieForNothing();
			return;
		}
		var barrel = col.GetComponent<BarrelBonus>();
		if(barrel != null) {
			barrel.dieForNothing();
			return;
		}

		var victim = col.GetComponent<EnemyVictim>();
		if(victim != null) {
			victim.die(true, false, false);
			return;
		}

		var pricklyCash = col.GetComponent<PricklyCash>();
		if(pricklyCash != null) {
			pricklyCash.dieForNothing();
			return;
		}
	}

	void OnDestroy() {
		Destroy(hole1.gameObject);
		Destroy(hole2.gameObject);
	}
}

/*
 * Moves the game camera so that the followed target sits at a chosen screen point, scaled from a
 * 1920 by 1080 design. After a new target is set, updateNotYetLocked eases in over about
 * timeToCatchUp frames. Then update closes half the pixel offset every frame. Both steps clamp y
 * between a zoom-dependent floor and ceiling and clamp x at maxX. The active step is registered
 * with the parent Puppet and mirrored in curUpdate, which also runs whenever the tk2d matrix
 * changes.
 */
using UnityEngine;
using System;
using Chronos;

public class Cameraman : Base {

	public static float supposedXPosition {get{return _supposedXPosition;}set{_supposedXPosition=value;}}

	[NonSerialized]public float timeToCatchUp=48;
	[NonSerialized]public float maxY;
	[NonSerialized]public float maxX=1000000;
	float lowerLimit=-280;

	private Vector2 currentResolution;
	private Vector2 lastResolution;
	private Vector2 diffRatio;
	
	public Vector2 originalResolution= new Vector2(1920,1080);

	[SerializeField] private Transform _toFollow; 

	public float speed=1;

	public Camera cam;
	public Vector2 wantedPositionTransformed;

	private Vector3 lPos;
	public Vector2 velocities;
	public tk2dCamera tk2dCam;

	Puppet pup;

	private static float _supposedXPosition;

	public static Cameraman inst;
	public System.Action curUpdate;

	void Awake(){
		tm=time;
		GameMaster.SessionInitialize();
		maxY=MainChar.instance.skyPosY-1200;
		pup=GetComponentInParent<Puppet>();
		cam=GetComponentInChildren<Camera>();
		inst=this;
		startY=transform.position.y;
		GameHelper.instance.camera=this;
		tk2dCam=GetComponent<tk2dCamera>();
		camMinY=tk2dCam.ScreenExtents.min.y+423.52941f;
		cam.opaqueSortMode=UnityEngine.Rendering.OpaqueSortMode.FrontToBack;
		// DoNotGoLower is registered in the late phase under the same name and priority that the
		// follow steps use later.
		pup.SetUpdate(DoNotGoLower,"update",UpdatePhase.LATE,-1000000000);
		tk2dCam.caller.Listen("updateMatrix",OnMatrixUpdated);
	}

	void OnMatrixUpdated(){
		//positionating the cam lights, since they don't update
		if(curUpdate!=null){
			curUpdate();
		}
	}

	void DoNotGoLower(){
		Vector3 curPos=transform.position;
		// At zoom 1 the floor is calculatedLowerLimit itself; at zoom 0.5 it sits 45 below it.
		if(curPos.y<calculatedLowerLimit-90f+tk2dCam.ZoomFactor*90f){
			curPos.y=calculatedLowerLimit-90f+tk2dCam.ZoomFactor*90f;
		}
		transform.position=curPos;
	}

	void Start () {
		// The self-assignment runs the setter, so the serialized _wantedPos is scaled to the
		// current resolution.
		wantedPosition=wantedPosition;
		if(_toFollow!=null){
			beginToFollow();
		}
		_supposedXPosition=transform.position.x;
	}

	void Update () {
		// Previous minus current position, so this is the opposite of the movement since the last
		// frame.
		velocities=lPos-transform.position;
		lPos=transform.position;
	}
	
	float curTimeToCatchUp;
	Vector2 lOffset;
	void beginToFollow(){
		curTimeToCatchUp=timeToCatchUp;
		curUpdate=updateNotYetLocked;
		pup.SetUpdate(updateNotYetLocked,"update",UpdatePhase.LATE,-1000000000);

		Vector2 toEval=toFollow.transform.position;
		if(followX!=null){
			toEval.x=followX.transform.position.x;
			toEval.y=followX.transform.position.y;
		}
		Vector2 screenP=(Vector2)cam.WorldToScreenPoint(toEval);
		Vector2 offset=screenP-wantedPositionTransformed;
		lOffset=offset;
	}

	void checkCurrentResolution(){
		currentResolution=new Vector2(Screen.width,Screen.height);
		if(currentResolution!=lastResolution){
			lastResolution=currentResolution;
			// A 1280 by 720 screen gives a ratio of 2/3, which turns a wanted point of (960,540)
			// into (640,360).
			diffRatio=new Vector2(currentResolution.x/originalResolution.x,currentResolution.y/originalResolution.y);
			wantedPositionTransformed=new Vector2(_wantedPos.x*diffRatio.x,_wantedPos.y*diffRatio.y);
		}
	}

	public void forceLock(){
		curUpdate=update;
		pup.SetUpdate(update,"update",UpdatePhase.LATE,-1000000000);
	}


	void updateNotYetLocked(){
		if(toFollow==null){
			pup.SetUpdate(null,"update",UpdatePhase.ANY,0);
			return;
		}
		Vector3 curPos=transform.position;
		Vector2 toEval=toFollow.transform.position;
		if(followX!=null){
			toEval.x=followX.transform.position.x;
			toEval.y=followX.transform.position.y;
		}
		Vector2 screenP=(Vector2)cam.WorldToScreenPoint(toEval);
		Vector2 offset=screenP-wantedPositionTransformed;
		// Locks once the offset swings well away from its previous direction. A target exactly on
		// the wanted point has a zero offset and a dot of 0, so it locks at once.
		if(Vector2.Dot(offset.normalized,lOffset.normalized)<0.2f){
			curUpdate=update;
			pup.SetUpdate(update,"update",UpdatePhase.LATE,-1000000000);
			return;
		}
		// The applied share of the offset grows as the countdown runs. With timeToCatchUp 48 the
		// first frame uses 1/48 and later frames approach 1, with the halving below on top.
		float e=(timeToCatchUp-curTimeToCatchUp+1f)/timeToCatchUp;
		Vector2 offs=offset*e;
		offs.y*=0.5f;
		offs.x*=0.5f;
		curPos+=(Vector3)offs;
		if(curPos.y>maxY+tk2dCam.ZoomFactor*700f){
			curPos.y=maxY+tk2dCam.ZoomFactor*700f;
		}else if(curPos.y<calculatedLowerLimit){
			curPos.y=calculatedLowerLimit;
		}

		if(curPos.x>maxX){
			curPos.x=maxX;
		}
		curPos+=transform.parent.position;
		transform.position=curPos;
		// Counts down in 60 fps frames, scaled by the timeline's time scale.
		curTimeToCatchUp-=tm.timeScale*Time.smoothDeltaTime/0.016666f;
		if(curTimeToCatchUp<1f){
			curUpdate=update;
			pup.SetUpdate(update,"update",UpdatePhase.LATE,-1000000000);
		}
		lOffset=offset;
		updateLowerLimit();
	}
	
	public void update () {
		if(toFollow==null){
			pup.SetUpdate(null,"update",UpdatePhase.ANY,0);
			return;
		}

		Vector3 curPos=transform.position;
		Vector2 toEval=toFollow.transform.position;
		if(followX!=null){
			toEval.x=followX.transform.position.x;
			toEval.y=followX.transform.position.y;
		}
		Vector2 screenP=(Vector2)cam.WorldToScreenPoint(toEval);
		Vector2 offset=screenP-wantedPositionTransformed;
		// Pixel offsets are applied directly as world units and halved, so the camera closes half
		// the gap each frame.
		Vector2 offs=offset;
		offs.y*=0.5f;
		offs.x*=0.5f;
		curPos+=(Vector3)offs;
		
		if(curPos.y>maxY+tk2dCam.ZoomFactor*700f){
			curPos.y=maxY+tk2dCam.ZoomFactor*700f;
		}else if(curPos.y<calculatedLowerLimit){
			curPos.y=calculatedLowerLimit;
		}

		if(curPos.x>maxX){
			curPos.x=maxX;
			// Called on every frame that the x clamp is active.
			Door.inst.PositionCakeCam();
		}
		curPos+=transform.parent.position;
		transform.position=curPos + (Vector3)wantedOffset;
		updateLowerLimit();
	}

	void updateLowerLimit(){
		if(MainChar.instance.canGoUnder){
			lowerLimit=-1000;
		}else{
			// Eases the limit 10% per call toward -275; from -1000, one call gives -927.5.
			lowerLimit=(lowerLimit*9 -275)*0.1f;
		}
	}

	Timeline tm;

	float camMinY;
	public float startY;

	public Vector2 wantedOffset;
	
	public Vector2 wantedPosition{get{return _wantedPos;}set{
			_wantedPos=value;
			if(diffRatio==new Vector2()){
				checkCurrentResolution();
			}
			wantedPositionTransformed=new Vector2(_wantedPos.x*diffRatio.x,_wantedPos.y*diffRatio.y);
		}}
	
	public Vector2 _wantedPos;
	private Transform _followX;
	
	/// <summary>
	/// Setting followX restarts the catch-up unless finished2 or there is nothing to follow.
	/// toFollow acts only on change, and null drops the follow update.
	/// </summary>
	public Transform followX{get{return _followX;}set{_followX=value;if(MainChar.instance.finished2||toFollow==null){return;}beginToFollow();}}
	public Transform toFollow{get{return _toFollow;}set{if(value!=_toFollow){
				if(MainChar.instance.finished2){
					return;
				}
				_toFollow=value;
				if(toFollow !=null){
					beginToFollow();
				}else{
					pup.SetUpdate(null,"update",UpdatePhase.ANY,0);
				}
			}}}

	internal Vector3 positionFromCam(Transform toEval){
		Vector3 pos=cam.WorldToScreenPoint(toEval.position);
		// Gives the screen position in 1920 by 1080 design pixels, the inverse of the
		// wantedPosition scaling.
		pos.x=pos.x/diffRatio.x;
		pos.y=pos.y/diffRatio.y;
		return pos;
	}

	/// <summary>
	/// Zooming out raises the floor: at zoom 1 the two 400 terms cancel, and at zoom 0.5 the floor
	/// is 400 higher.
	/// </summary>
	public float calculatedLowerLimit{get{return lowerLimit-400+400f/tk2dCam.ZoomFactor-camMinY;}}

	internal void curUpdate2(){
		curUpdate();
	}

	internal void StopEverything(){
		pup.CancelEverything();
		curUpdate=null;
	}
}

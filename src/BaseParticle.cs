using UnityEngine;

public class BaseParticle : MonoBehaviour {
	/* Here we have the most basic functions that any particle display should have 
	i.e. begin, update, end

	*/
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Vector3 startScale;
	protected Transform par;

	public float vY;
	public float vX;
	public float vR;

	[SerializeField]protected float fY=0.6f;
	[SerializeField]protected float frictY=0.99f;
	[SerializeField]protected float frictX=0.98f;

	protected Transform trans;

	bool awaken;
	public Puppet pup;

	public virtual bool isOut{//out of bounds or no reason to continue update
		get{
			return trans.position.y<-1600f;
		}
	}

	public virtual void Awake () {
		// Guards the start pose so a repeated Awake call does not overwrite it.
		if(awaken){return;}
		awaken=true;
		trans=transform;
		par=trans.parent;
		startPosition=trans.localPosition;	
		startRotation=trans.localRotation;
		startScale=trans.localScale;
	}
	
	public virtual void update(){
		// Velocities are per 60 fps frame: at 30 fps smoothDeltaTime/0.016666 is 2, doubling the
		// step. Rotation is not scaled by frame time.
		trans.Translate(vX*pup.time.timeScale*Time.smoothDeltaTime/0.016666f,vY*pup.time.timeScale*Time.smoothDeltaTime/0.016666f,0,par);
		trans.Rotate(0,0,vR*pup.time.timeScale);
	}
	public virtual void updateNoTime(){
		trans.Translate(vX,vY,0,par);
		trans.Rotate(0,0,vR);
	}

	//Use this to reset the particle to its supposed state
	public virtual void begin(){
		trans.parent=par;
		trans.localPosition=startPosition;
		trans.localRotation=startRotation;
		trans.localScale=startScale;
		vX=0;
		vY=0;
		vR=0;
	}
	public virtual void fixUpdate(){
		if(fY!=0f){
			// fY only switches gravity on or off; the amount comes from MainChar.
			vY-=MainChar.instance.calcGravityForParticules();
		}
		// frictY 0.99 removes 1% per call at timeScale 1.
		vY-=vY*(1f-frictY)*pup.time.timeScale;
		vX-=vX*(1f-frictX)*pup.time.timeScale;
	}
	public virtual void fixUpdateNoTime(){
		// Fixed gravity of 3, independent of timescale.
		vY-=3;
		vY-=vY*(1f-frictY);
		vX-=vX*(1f-frictX);
	}
}

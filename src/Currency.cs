/*
 * A collectible that bursts out, then slows and spins down. After a pause it homes in on the
 * player, credits pts on arrival and returns to the pool.
 */
using UnityEngine;
using Chronos;

public class Currency : BasicSimpleEntity {

	public float pts;
	
	float vR;
	public bool spreadWide;
	float resistance=0.8f;
	float vT=.38f;

	bool returning;

	public void init2(){//called by gamemaster whenever a currency pops out
		Vector2 vel=new Vector2(Random.Range(-0.1f,1f),Random.Range(.2f,1f));
		vel.Normalize();
		float speed=Random.Range(40,65);
		Vector2 v=MainChar.instance.transform.position-base.transform.position;
		// More than 10 units from the player, it flies away from them, turned by up to 50 degrees,
		// or 150 when spreadWide. Closer in, it takes a random, mostly upward direction with y
		// stretched 1.5 times.
		if(v.sqrMagnitude>100){
			v=rotateVector(v.normalized,spreadWide?Random.Range(-150,150):Random.Range(-50,50));
			vX=-v.normalized.x*speed;
			vY=-v.normalized.y*speed;
		}else{
			vX=speed*vel.x;
			vY=speed*vel.y*1.5f;
		}

		base.transform.position+=new Vector3(vX,vY);
		vT=0.38f;
		returning=false;
		vR=Random.Range(5,10);
		if(Random.value>0.5f){
			vR*=-1;
		}
	}

	Vector2 rotateVector(Vector2 v, float angle)
	{
		// The result is a counter-clockwise rotation by angle degrees.
		float sin = Mathf.Sin(angle*Mathf.Deg2Rad);
		float cos = Mathf.Cos(angle*Mathf.Deg2Rad);
		float rx = v.x * cos - v.y * sin;
		float ry = v.x * sin + v.y * cos;
		v.x=rx;
		v.y=ry;
		return v;
	}

	public override void update () {
		base.update();
		// At time scale 1 the speed drops to 80% per frame; at 0.5 it drops to 90%.
		vX=Mathf.Lerp(vX,vX*resistance,time.timeScale);
		vY=Mathf.Lerp(vY,vY*resistance,time.timeScale);
		trans.Rotate(new Vector3(0f,0f,vR));
		vR*=0.98f;
		// Homing starts once speed falls below about 3.16; negative pts wait longer first.
		if(vX*vX +vY*vY <10f && !returning){
			returning=true;
			if(pts>=0){
				pup.WaitToDo(()=>{pup.SetUpdate(gotoChar,"mainUpdate",UpdatePhase.ANY,0);},10,null);
			}else{
				pup.WaitToDo(()=>{pup.SetUpdate(gotoChar,"mainUpdate",UpdatePhase.ANY,0);},25,null);
			}
		}
	}

	void gotoChar(){
		Vector3 char_=MainChar.instance.transform.position;
		Vector3 you=base.transform.position;
		float y=char_.y-you.y;
		float x=char_.x-you.x;
		float dist=Mathf.Sqrt(x*x+y*y);
		float theta=Mathf.Atan2(y,x);
		// vT follows vT*0.995+2.5, accelerating toward 500, and is capped at the distance so the
		// coin never passes the player.
		vT*=0.995f;
		vT+=2.5f;
		vT=Mathf.Min(dist,vT);

		you.x+=Mathf.Cos(theta)*vT;
		you.y+=Mathf.Sin(theta)*vT;
		base.transform.position=you;

		if(dist<50){
			finish();
		}
	}

	public void falseFinish(){
		//a coin that made it to the character, but doesn't move to the pocket _yet_.
		MainChar.instance.onCurrencyAtChar(pts);
		// Zeroing pts means a later finish credits nothing more.
		pts=0;

	}

	void finish(){
		MainChar.instance.onCurrencyAtChar(pts);
		pup.Pool();
	}
}

/*
 * Flings a spinning piece forward from the player's vertical speed and lets it fall under fixed
 * per-frame gravity and friction. It bounces off any active collider it sinks below and is pooled
 * once its x passes -1200.
 */
using UnityEngine;

public class BonusLeftovers : BasicSimpleEntity {


	Vector3 initPos;
	Transform tr;
	float vR;

	protected override void Awake(){
		base.Awake();
		tr=GetComponentInChildren<Renderer>().transform;
		initPos=tr.localPosition;
	}

	public override void OnInstantiate(){
		base.OnInstantiate();
		if(tr==null){
			Awake();
		}
		tr.localPosition=initPos;
		vR=Random.Range(2f,3f);
		vX=GameHelper.instance.generalSpeed+7f;
		vY=MainChar.instance.vY+3f;
	}

	public override void update() {
		tr.Rotate(0f,0f,vR);
		tr.Translate(vX,vY,0,null);
		vX*=0.99f;
		vY-=1.33f;

		if(tr.position.x < -1200f){
			pup.Pool();
		}

		for(int k=UnityParticleExplosion.allColliders.Count;k-- >0;){
			Transform col=UnityParticleExplosion.allColliders[k];
			if(!col.gameObject.activeSelf){
				continue;
			}
			Vector2 dir=((Vector2)(tr.position-col.position)).normalized;
			Vector2 upV=new Vector2(col.up.x,col.up.y).normalized;
			if(Vector2.Dot(dir,upV)<0){
				HitCollider(upV);
			}
		}
	}

	virtual protected void HitCollider(Vector2 up){
		Vector2 v=new Vector2(vX,vY);
		// A velocity of (10,-20) against a flat floor reflects to (10,20), halves to (5,10), and
		// then gets vX -15.
		v=Vector2.Reflect(v,up)*0.5f;
		vR=Random.Range(11f,17f);
		vX=v.x;
		vY=v.y;
		vX-=20f;
	}
}

/*
 * Boulder debris that starts with rightward and upward speed, scrolls left with the world and
 * pools itself past x -2000. It bounces off each Transform in UnityParticleExplosion.allColliders.
 * Once vX reaches zero or below, update2 and update2F take over, with lighter gravity and floor
 * bounces at y -570. Colliding with a BasicEnemy explodes that enemy.
 */
using UnityEngine;

public class CottonExplosionBoulders : BasicSimpleEntity {
	public float vR;
	bool landed;
	int numBounces;
	public override void update () {
		base.update();
		int count = UnityParticleExplosion.allColliders.Count;
		while (count-- > 0) {
			Transform col = UnityParticleExplosion.allColliders [count];
			// Colliders at x -1000 or less are skipped.
			if (col.position.x > -1000)
			if (Vector2.Dot(((Vector2)(trans.position - col.up * 60) - (Vector2)col.position).normalized, ((Vector2)col.up).normalized) < 0) {
				HitCollider(((Vector2)col.up).normalized, col.position);
			}
		}
		if (y < -570 && vY < 0) {
			y = -570;
		}
		if (vX <= 0) {
			pup.SetUpdate (update2);
			pup.SetUpdate (update2F, "mainUpdate2");
		}
		if (x < -2000) {
			pup.Pool();
		}
		myTrans.Rotate (new Vector3 (0, 0, vR*time.timeScale));
		transform.Translate (-GameHelper.instance.generalSpeed * GameHelper.timeTimeScale, 0, 0, Space.World);
		this.col.CheckCollisions ();
	}
	protected virtual void HitCollider (Vector2 up, Vector3 col) {
		Vector2 v = new Vector2 (vX, vY);
		v = Vector2.Reflect (v, up) * .75f;
		vX = v.x;
		vY = v.y;
		// Snaps the boulder 60 units out along the normal. For up (0,1), x keeps its value (lerp t
		// = 1) and y becomes col.y + 60 (lerp t = 0).
		transform.position = new Vector3 (
			Mathf.Lerp (col.x + up.x * 60, transform.position.x, Mathf.Abs (up.y)),
			Mathf.Lerp (col.y + up.y * 60, transform.position.y, Mathf.Abs (up.x)),
			transform.position.z	
		);
		vX *= .96f;
		vX -= 8;
		vR -= 1;
		// Each hit bounces up by half the reflected vertical speed plus -5 to 25. The first hit
		// also knocks vX back by 40, halves vY again and adds -20 spin.
		vY = Mathf.Abs (vY) * .5f + Random.Range (-5, 25);
		if (!landed) {
			vX -= 40;
			vY = Mathf.Abs (vY) * .5f;
			vR -= 20;
			landed = true;
		}
	}
	void updateF () {
		if (!landed)
			vY -= 6*time.timeScale;
		else
			vY -= 2*time.timeScale;
		vX -= GameHelper.instance.generalSpeed * .002f * time.timeScale;
		vX -= .1f*time.timeScale;
	}
	void update2 () {
		vR *= .8f;
		if (x < -2000)
			pup.Pool();
		if (y < -570 && vY < 0) {
			y = -570;
			vY = Mathf.Abs (vY) * .5f;
			// numBounces counts down from 5, so from the sixth floor bounce on, each bounce pushes
			// vX back by 5 more.
			if (numBounces-- <= 0)
				vX -= 5;
		}
		// Scales velocity by frame time relative to 60 fps, keeping speeds in per-frame units at
		// other frame rates.
		myTrans.Translate(vX*Time.smoothDeltaTime/.016666f, vY*Time.smoothDeltaTime/.016666f, 0, Space.World);
	}
	void update2F () {
		vY -= 1.5f*time.timeScale;
	}
	public void GetDestroyed () {
		pup.Pool ();
	}
	public override void OnInstantiate () {
		int rand = Random.Range (1, 5);
		spr.SetSprite ("cotton_boulder_0"+ rand);
		landed = false;
		col.enabled = false;
		// The collider stays off until after a wait of 2.
		pup.WaitToDo (delegate {
			col.enabled = true;
		}, 2);
		vX = GameHelper.instance.generalSpeed + Random.Range(35, 65);
		vY = Random.Range (35, 110);
		vR = Random.Range (-4, -2);
		pup.SetUpdate (updateF, "mainUpdate2");
		numBounces = 5;
		base.OnInstantiate ();
	}
	public void dieForNothing () {
		Puppet.instantiate ("MainCharEffects/ExplosionBig", transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion> ().init2 ();
		GetDestroyed ();
	}
	protected override void Attack(Base colliding, string colIdentity) {
		if (colliding is BasicEnemy) {
			((BasicEnemy)colliding).getExploded();
		}
		base.Attack(colliding, colIdentity);
	}
}

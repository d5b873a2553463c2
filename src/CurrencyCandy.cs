/*
 * A collectible candy that bursts out in a random, mostly upward direction, slows under drag, then
 * flies to target. init2 sets launch velocity and spin and also schedules finish after a wait of
 * 120. updateNT damps the motion and, once speed is low, switches to gotoChar after a short wait.
 * finish cancels pending work, invokes act (which must be set) and pools the candy.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class CurrencyCandy : BasicSimpleEntity {
	public float pts;
	bool returning;
	public bool spreadWide;
	public Transform target;
	public Action act;

	private float resistance = .8f;
	float vT = .38f;

	float vR;

	public void init2 () {
		// Before normalising, x is in -.1..0.1 and y in .2..1, so the direction points mostly up.
		Vector2 randAxis = new Vector2 (UnityEngine.Random.Range (-.1f, .1f), UnityEngine.Random.Range (.2f, 1.0f));
		randAxis.Normalize ();
		float velInitMag = UnityEngine.Random.Range (40, 65);

		Vector2 axisOfChar = target.position - transform.position;
		if (!GameMaster.ingame)
			randAxis = rotateVector (randAxis, -45);
		axisOfChar = randAxis;
		
		vX = axisOfChar.normalized.x * velInitMag;
		// vY is forced positive, so the burst never starts downward.
		vY = Mathf.Abs(axisOfChar.normalized.y * velInitMag);
		// Applies one velocity step immediately, so the candy starts offset from its spawn point.
		transform.position = transform.position + new Vector3(vX,vY);

		vT = .38f;
		
		returning = false;
		
		vR = UnityEngine.Random.Range(5, 10);
		if (UnityEngine.Random.value > .5f) {
			vR *= -1;
		}
		transform.localScale = new Vector3(1, 1, 1);
		pup.WaitToDo (finish, 120);
		AudioController.Play ("Toto_pop");
	}
	private Vector2 rotateVector(Vector2 v, float angle)  
	{  
		// Rotating (0,1) by -45 gives about (0.707, 0.707).
		float sinAngle = Mathf.Sin (angle * Mathf.Deg2Rad);
		float cosAngle = Mathf.Cos (angle * Mathf.Deg2Rad);
		float tempX = v.x;
		float tempY = v.y;
		v.x = (cosAngle * tempX) - (sinAngle * tempY);
		v.y = (sinAngle * tempX) + (cosAngle * tempY);
		return v;
	} 
	protected override void updateNT () {
		base.updateNT();
		vX *= resistance;
		vY *= resistance;
		trans.Rotate (new Vector3(0,0,vR));
		vR *= .98f;
		// Speed squared under 10 is a speed of about 3.16. With drag .8 per update, a launch at 40
		// falls below it after about 12 updates. The wait before homing is 3 for non-negative pts
		// and 10 otherwise.
		if (vX * vX + vY * vY < 10 && !returning) {

			returning = true;
			if (pts >= 0) {
				transform.DORotate (new Vector3 (0, 0, 0), .3f);
				pup.WaitToDo (delegate{
					pup.SetUpdate(gotoChar);
				}, 3);
			} else {
				transform.DORotate (new Vector3 (0, 0, 0), .3f);
				pup.WaitToDo (delegate{
					pup.SetUpdate(gotoChar);
				}, 10);
			}
		}
	}
	void gotoChar () {
		Vector3 targetPos = target.position;
		Vector3 pos = transform.position;
		float yDif = targetPos.y - pos.y;
		float xDif = targetPos.x - pos.x;
		float dist = Mathf.Sqrt(xDif * xDif + yDif*yDif);
		float angle = Mathf.Atan2 (yDif, xDif);
		// vT decays slightly, then gains 4, capped at the remaining distance so the candy never
		// overshoots. From .38 it becomes about 4.38, then about 8.36.
		vT *= .996f;
		vT += 4;
		vT = Mathf.Min(dist, vT);
		pos.x += Mathf.Cos(angle) * vT;
		pos.y += Mathf.Sin(angle) * vT;
		transform.position = pos;
		if (dist < 50) {
			finish ();
		}
	}
	void finish () {
		pup.CancelEverything ();
		act ();
		pup.Pool ();
		AudioController.Play ("Toto_CoinGet_2");
	}
}

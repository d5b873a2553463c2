using UnityEngine;
using DG.Tweening;

public class ChiliBomb : Fairy {
	float spdX;
	bool returning;

	protected override void OnInstantiate () {
		base.OnInstantiate ();
		spdX = 0;
		returning = false;
		pup.Listen ("useBomb", OnUseBomb);
		// Answers the "isThereAChiliHere" echo with true.
		GameMaster.caller.ListenEcho("isThereAChiliHere", Yes);
	}
	bool Yes () {
		return true;
	}
	void OnUseBomb () {
		AudioController.Play ("BB3_SFX_Chili_Blasting");
		PuppetMaster.gameState = GameState.ingame;
		transform.Translate (0, 0, -100);
		PuppetMaster.GetStaticPuppet (GameState.intro).WaitToDo (delegate {
			pup.SetUpdate (null, "mainUpdate");
		}, 15);
		pup.Tween ("tween2", transform.DOScale (new Vector3 (1.5f, 1.5f, 1f), .2f).SetEase (Ease.OutBack));
		pup.Tween ("tween",
		           transform.DOLocalMove(MainChar.instance.transform.position + new Vector3 (0, 200, -200), .6f).SetEase (Ease.InQuad)
		           .OnComplete (BeginCharge)
		           );
	}
	void BeginCharge () {
		pup.Tween ("tween2", transform.DOScale (new Vector3 (1f, 1f, 1f), .2f).SetEase (Ease.InOutSine).SetDelay (.25f),
		           spr.DOSpriteColor (new Color (1, 1, 1, 1), .2f).SetDelay (.25f),
		           transform.DOScale (new Vector3 (2f, 2f, 1f), .1f).SetEase (Ease.OutBack).SetDelay (.55f),
		           spr.DOSpriteColor (new Color (0, 0, 0, 1), .1f).SetDelay (.55f)
		           );
		vX = -36;
		vY = 20;
		pup.SetUpdate (Homein, "mainUpdate");
	}
	void Homein () {
		transform.Translate (vX, vY, 0);
		Vector2 fromHero = transform.position - MainChar.instance.transform.position;
		vX -= fromHero.x * spdX;
		if (!returning) {
			spdX += .0001f;
			spdX *= 1.3f;
			vY *= .97f;
		} else {
			spdX += .0000002f;
			spdX *= 1.8f;
			vY *= .84f;
		}
		vY -= fromHero.y * .016f;
		vX *= .98f;
		if (Mathf.Abs (vX) < 4)
			vX *= .94f;
		if (vX > 0 && !returning) {
			spdX = 0;
			vY *= .5f;
			returning = true;
		}
		if (fromHero.magnitude <= 90)
			atDestination ();
	}
	void atDestination () {
		MainChar.instance.EndChili ();
		pup.Pool ();
		PuppetMaster.gameState = GameState.launching;
	}
	protected override void OnLaunch () {
		base.OnLaunch ();
		followFrict = .76f;
		followForce = .05f;
		dist = 150;
	}
}

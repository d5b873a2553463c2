using UnityEngine;
using DG.Tweening;

/// <summary>
/// DOTween shortcuts for 2D Toolkit sprites and text: colour and scale. Each tween has the sprite as
/// its target.
/// </summary>
public static class DOTweenExtensions {
	public static Tweener DOSpriteColor (this tk2dBaseSprite target, Color endValue, float duration) {
		Tweener t = DOTween.To (() => target.color, c => target.color = c, endValue, duration);
		t.target = target;
		return t;
	}

	public static Tweener DOSpriteColor (this tk2dTextMesh target, Color endValue, float duration) {
		Tweener t = DOTween.To (() => target.color, c => target.color = c, endValue, duration);
		t.target = target;
		return t;
	}

	public static Tweener DOSpriteScale (this tk2dBaseSprite target, Vector3 endValue, float duration) {
		Tweener t = DOTween.To (() => target.scale, s => target.scale = s, endValue, duration);
		t.target = target;
		return t;
	}
}

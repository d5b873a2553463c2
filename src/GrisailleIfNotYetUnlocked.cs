/*
 * Greys out a menu entry while its unlock flag is false. Each time the object is enabled, it reads
 * the Progress bool field named by availableVariable through reflection, then updates the button,
 * the sprite and the overlay renderer.
 */
using UnityEngine;
using System;
using System.Reflection;

public class GrisailleIfNotYetUnlocked : MonoBehaviour {
	private FieldInfo availableInfo;
	public string availableVariable;
	public UIButton toAffect1;
	public tk2dSprite toAffect2;
	public Renderer toAffect3;

	string sprDef;

	void Awake () {
		availableInfo = typeof(Progress).GetField(availableVariable);
		// The sprite shown at Awake is the unlocked base name, and the locked look appends
		// "_locked" to it.
		sprDef = toAffect2.GetCurrentSpriteDef().name;
	}

	void OnEnable () {
		bool avail = (bool)availableInfo.GetValue(SaveObject.Get<Progress>());
		toAffect1.available = avail;
		toAffect2.SetSprite(sprDef + (avail ? "" : "_locked") );
		toAffect3.enabled = !avail;
	}
}

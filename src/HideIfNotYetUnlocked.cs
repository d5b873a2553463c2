/*
 * Shows the first child only while the Progress bool field named by availableVariable is true,
 * reading it by reflection on every enable.
 */
using UnityEngine;
using System;
using System.Reflection;

public class HideIfNotYetUnlocked : MonoBehaviour {
	private FieldInfo availableInfo;
	public string availableVariable;
	GameObject toAffect;

	void Awake () {
		availableInfo = typeof(Progress).GetField(availableVariable);
		toAffect = transform.GetChild(0).gameObject;
	}

	void OnEnable () {
		toAffect.SetActive((bool)availableInfo.GetValue(SaveObject.Get<Progress>()));
	}
}

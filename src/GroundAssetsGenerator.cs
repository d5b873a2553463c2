/*
 * Scatters random foreground decoration sprites under this object as it moves horizontally. Update
 * counts the x movement against a random spacing between minDistForAsset and maxDistForAsset. When
 * the spacing runs out, CreateAsset takes an instance from the pooled stack, parents it here and
 * picks a sprite variant for the environment number in myAssets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GroundAssetsGenerator : MonoBehaviour
{
	public string myAssets;
	string myGroundPath;
	public Stack<GameObject> myAssetsStack;

	public float minDistForAsset;
	public float maxDistForAsset;	
	float curDistForAsset;
	int timeTillNextAsset;

	float lPosX;

	void Awake()
	{
		myGroundPath = "Backgrounds/bgSoClose/bgAssetSoClose";
		myAssetsStack = Pooled.GetStack(myGroundPath);
	}

	void Update()
	{
		// dX is positive when the object has moved left since the last frame, which counts down
		// the remaining spacing.
		float dX = lPosX - transform.position.x;
		curDistForAsset -= dX;
		if (curDistForAsset<=0) {
			curDistForAsset = UnityEngine.Random.Range(minDistForAsset, maxDistForAsset);
			CreateAsset();
		}
		lPosX = transform.position.x;
	}
	
	void CreateAsset(float xPos = 2000f)
	{
		GameObject go = Pooled.instantiate(myGroundPath, Vector3.zero, myAssetsStack);
		go.transform.parent = transform;
		go.transform.position = new Vector3(xPos, 0, 0);
		// World x is set first, then local y and z are zeroed, so the asset keeps the requested
		// world x but sits on this object's baseline.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();

		int max = 2;
		if (myAssets == "6") {
			max = 2;
		}
		// The integer Random.Range excludes max, so the suffix is 0 or 1, giving for example
		// env3_bgForeground_001.
		sprite.SetSprite("env" + myAssets + "_bgForeground_00" + UnityEngine.Random.Range(0, max));
	}
}

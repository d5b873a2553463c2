/*
 * Spawns pooled cloud sprites as children, spaced by how far this generator moves left. Update
 * subtracts each frame's leftward movement from curDistForCloud. When that runs out, it spawns a
 * cloud at x 2000 and draws a new gap of 1.3 times a value between minDistForCloud and
 * maxDistForCloud. CreateCloud randomises height, alpha, sprite variant, scale and flip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CloudGenerator : MonoBehaviour {
	public string myCloud;
	string myCloudPath;
	public Stack<GameObject> myCloudStack;
	public float minDistForCloud;
	public float maxDistForCloud;
	float curDistForCloud;
	public float minCloudHeight;
	public float maxCloudHeight;
	public Color color;
	int timeTillNextCloud;
	public float minScale;
	public float maxScale;
	float lPosX;
	void Awake () {
		myCloudPath = "Backgrounds/clouds/cloud";
		myCloudStack = Pooled.GetStack (myCloudPath);
	}
	void Start () {
		// Only the generator whose myCloud is "1" seeds five clouds spread over x -200 to 2200,
		// after a wait of 1 in intro state.
		if (myCloud == "1") {
			PuppetMaster.WaitToDo (delegate {
				CreateCloud (Random.Range (-200, 800));
				CreateCloud (Random.Range (0, 1000));
				CreateCloud (Random.Range (400, 1400));
				CreateCloud (Random.Range (800, 1800));
				CreateCloud (Random.Range (1200, 2200));
			}, 1, null, GameState.intro);
		}
	}
	void Update () {
		float actualDX = (lPosX - transform.position.x);
		// Mathf.Max ignores rightward movement, so moving right never brings the next cloud
		// closer.
		curDistForCloud -= Mathf.Max(0, actualDX);
		if (curDistForCloud <= 0) {
			curDistForCloud = Random.Range (minDistForCloud, maxDistForCloud)*1.3f;
			CreateCloud ();
		}
		lPosX = transform.position.x;
	}
	void CreateCloud (float xPos = 2000) {
		GameObject newCloud = Pooled.instantiate (myCloudPath, Vector3.zero, myCloudStack);
		newCloud.transform.parent = transform;
		newCloud.transform.position = new Vector3 (xPos, 0, 0);
		newCloud.transform.localPosition = new Vector3 (newCloud.transform.localPosition.x, Random.Range (minCloudHeight, maxCloudHeight), -10);
		tk2dSprite spr = newCloud.GetComponent<tk2dSprite> ();
		Color newColor = color;
		newColor.a *= Random.Range (1.1f, 1.3f);
		spr.color = newColor;
		int maxC = 6;
		if (myCloud == "6")
			maxC = 4;
		// Random.Range with ints excludes the maximum, so variants run 1 to 5, or 1 to 3 when
		// myCloud is "6".
		spr.SetSprite ("env"+myCloud+"_cloud1" + Random.Range (1, maxC));
		float newS = Random.Range (minScale * 1.25f, maxScale * 1.75f);
		spr.scale = new Vector2 (newS * (Random.value>.5f?1:-1), newS);
	}
}

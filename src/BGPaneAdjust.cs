/*
 * Pins this object's x to the left or right screen edge of the gameplay camera, shifted by offset
 * pixels, after zeroing the shaker's x and y.
 */
using UnityEngine;

public class BGPaneAdjust : MonoBehaviour {

	public bool anchorsLeft;
	public float offset;
	// Use this for initialization
	void Start () {
		//make it fit the actual screen
		Camera c=GameObject.Find("gameplayCam").GetComponent<Camera>();

		Vector3 shakerPos=GameHelper.instance.shaker.transform.position;
		shakerPos.x=0;
		shakerPos.y=0;
		GameHelper.instance.shaker.transform.position=shakerPos;
		float x;
		Vector3 p=transform.position;
		if(anchorsLeft){
			// p.z is passed as the depth for the screen-to-world conversion.
			Vector3 w=c.ScreenToWorldPoint(new Vector3(offset,0,p.z));

			x=w.x;
		}else{
			x=c.ScreenToWorldPoint(new Vector3(Screen.width+offset,0,p.z)).x;
		}
		p.x=x;
		transform.position=p;
	}

}

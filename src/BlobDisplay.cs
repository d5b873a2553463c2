/*
 * Turns this camera into a render-to-texture source: its child quad is scaled to the camera's
 * world view and shows a texture at one fifth of that size. During setup the main tk2d camera's
 * zoom is changed according to this camera's name. It is reset to 1 afterwards, except for
 * shadowCam and undergroundCam, which leave it at 0.85. cakeCam ends inactive.
 */
using UnityEngine;
using Chronos;

public class BlobDisplay : MonoBehaviour {
	/*
	 * This class makes the transform size of a camera into an renderable surface, so the camera can be rendered into another camera.
	 */
	void Start () {
		Transform display=transform.GetChild(0);

		Camera mainCam=GameObject.Find("gameCamera").GetComponent<Camera>();
		tk2dCamera tkCam=mainCam.GetComponent<tk2dCamera>();
		if(this.name!="cakeCam" && this.name!="shadowCam" && this.name!="undergroundCam"){
			tkCam.ZoomFactor=0.66f;
		}else if(this.name=="shadowCam"||this.name=="undergroundCam"){
			tkCam.ZoomFactor=0.85f;
		}
		Camera myCam=GetComponent<Camera>();
		Rect gameScreen=tkCam.ScreenExtents;


		transform.FindChild("display").GetComponent<MeshRenderer>().enabled=true;
		Vector3 bl = myCam.ViewportToWorldPoint(new Vector3(0,0,0));
		Vector3 ur = myCam.ViewportToWorldPoint(new Vector3(1,1,0));
		Vector3 size=gameScreen.size;
		size=ur-bl;
		size.z=1;

		if(name=="cakeCam"){
			transform.localPosition=new Vector3(display.localScale.x+425,0,0);
		}else if(this.name!="shadowCam" && this.name!="undergroundCam"){
			transform.localPosition=new Vector3();
		}
		display.localScale=size;

		// A view 1920 by 1080 units wide gives a 384 by 216 texture.
		Vector2 target_size = display.localScale*0.2f;

		myCam.targetTexture = new RenderTexture((int)target_size.x, (int)target_size.y, 0, RenderTextureFormat.Default);

		display.GetComponent<Renderer>().material.SetTexture("_MainTex",myCam.targetTexture);

		gameObject.SetActive(false);
		if(name!="cakeCam"){
			gameObject.SetActive(true);
		}
		if(this.name!="shadowCam" && this.name!="undergroundCam"){
			tkCam.ZoomFactor=1;
		}

	}
}

/*
 * Scrolls a background layer with parallax and keeps it endlessly tiled from a fixed set of child
 * panels. Start measures each direct child's horizontal extent. It then splits the children into
 * visible panels, sorted left to right, and a pool that is moved far to the left. Each LateUpdate
 * butts random pool panels onto whichever end shows a gap and parks panels that have scrolled out
 * back in the pool. The layer then follows a fraction of the camera's horizontal movement and
 * takes a height derived from the camera's vertical travel.
 */
using UnityEngine;
using System.Collections.Generic;
public class BGPane : MonoBehaviour {

	protected List<Transform> panels;

	public Vector2 parallaxPercent=new Vector2();

	/// <summary>
	/// For each panel, the leftmost and rightmost renderer edges as x offsets from the panel's own
	/// position; filled once in Start and never refreshed.
	/// </summary>
	Dictionary<Transform,Vector2> bounds=new Dictionary<Transform, Vector2>();

	float campixelWidth=1000;

	public static bool goesRight=true;

	public static float addedDisplaySpeed;
	public static float speed;

	protected Camera cam;




	bool isSky;

	protected virtual void Start () {
		isSky=transform.localPosition.y>0;
		cam=GameObject.Find("gameCamera").GetComponentInChildren<Camera>();
		initialY=transform.position.y;
		// The static sentinel means only the first pane to start records the camera height; later
		// panes keep that value.
		if(initialCamY==-10000){
			initialCamY=cam.transform.position.y;
		}
		panels=new List<Transform>();
		lP=transform.position-cam.transform.position;

		Transform[] allChildren=GetComponentsInChildren<Transform>();
		if(allChildren.Length==0){return;}
		for(int i=allChildren.Length;i-->0;){
			// Only direct children count; the pane's own transform and grandchildren fail this
			// check.
			if(allChildren[i].transform.parent==transform){
				panels.Add(allChildren[i]);
				SetBounds(allChildren[i]);
			}
		}
		panels.Sort((x,y)=>(int)(x.transform.position.x-y.transform.position.x));

		DeleteMeFromMyPane doomedOne=GetComponentInChildren<DeleteMeFromMyPane>();
		if(doomedOne){
			toDelete=doomedOne.transform;
		}

		bgPool=new List<Transform>();
		panels=new List<Transform>();
		Transform[] children=GetComponentsInChildren<Transform>();
		for(int i=children.Length;i-->0;){
			if(children[i].transform.parent==transform){
				// Children that start off screen go straight into the pool and are moved far left.
				if(!outsideScreen(children[i])){
					panels.Add(children[i]);
				}else{
					bgPool.Add(children[i]);
					children[i].transform.Translate(new Vector3(-100000f,0));
				}
			}
		}
		panels.Sort((x,y)=>(int)(x.transform.position.x-y.transform.position.x));


		GameMaster.caller.Listen("ResetContainer",onResetContainer);
	}
	Vector2 lP;
	public float initialY;
	List<Transform> bgPool;
	Transform toDelete;

	void SetBounds(Transform transform){
		Vector2 bounds=new Vector2(100000f,-100000);
		Renderer[] renderers=transform.GetComponents<Renderer>();
		for(int i=renderers.Length;i-->0;){
			bounds.x=Mathf.Min(bounds.x, renderers[i].bounds.min.x-transform.position.x);
			bounds.y=Mathf.Max(bounds.y,renderers[i].bounds.max.x-transform.position.x);
		}
		this.bounds.Add(transform,bounds);
	}

	void onResetContainer(){
		transiting=true;
	}

	bool transiting;
	void LateUpdate () {
		// One counter is shared by all four loops, so additions and removals together stop after
		// about 100 in a frame.
		int numTries=0;
		if(cam==null){return;} //something wrong
		Vector2 camP=(Vector2)(transform.position-cam.transform.position);
		if(panels.Count==0){
			return;
		}
		while(insideScreenLeft(panels[0]) && numTries++<100 && bgPool.Count>0){
			ShowNewPanel(false);
		}
		while(insideScreenRight(panels[panels.Count-1]) && numTries++<100 && bgPool.Count>0){
			ShowNewPanel(true);
		}
		// The Count>1 guard keeps at least one panel, so panels[0] and getBounds always have
		// something to work from.
		while(panels.Count>1&&outsideScreen(panels[0]) && numTries++<100){
			removePanel(panels[0]);
		}
		while (panels.Count>1 && outsideScreen(panels[panels.Count-1]) && numTries++<100){
			removePanel(panels[panels.Count-1]);
		}
		// diff is the change in the pane-to-camera offset since last frame, which is minus the
		// camera's own motion: a camera move of +100 gives diff.x -100, and with parallaxPercent.x
		// 0.3 the pane moves +30. On a ResetContainer frame the previous diff is reused, so the
		// camera's jump is not copied into the layer.
		if(!transiting){
			diff=camP-lP;
		}else{
			transiting=false;
		}

		try{
			Vector3 change=new Vector3(diff.x*parallaxPercent.x,0);
			Vector3 newPos=transform.position-change;
			// Height is absolute: initialY plus the camera's rise since its start, scaled by
			// parallaxPercent.y. Sky layers (local y above 0 at start) sink further as zoomScale
			// drops; zoomScale 0.8 with parallax 0.5 lowers them by 35.
			newPos.y=initialY+(Cameraman.inst.transform.position.y-Cameraman.inst.startY)*parallaxPercent.y;
			if(isSky){
				newPos.y-=(1f-Cameraman.inst.tk2dCam.zoomScale)*350f*parallaxPercent.y;
			}
			transform.position=newPos;
			lP=transform.position-cam.transform.position;
		}catch{
			enabled=false;
		}
	}


	protected virtual Vector3 changeSpeed(Vector3 spdVec){
		return spdVec;
	}

	void removePanel(Transform rend){
		panels.Remove(rend);
		// A panel that leaves the view is moved a million units left, below getBounds' -100000
		// cut-off. The one marked with DeleteMeFromMyPane is destroyed instead of pooled.
		rend.transform.Translate(new Vector3(-1000000f,0));
		if(rend==toDelete){
			toDelete=null;
			DestroyImmediate(rend.gameObject);
		}else{
			bgPool.Add(rend);
		}
	}

	void OnDestroy(){
		GameMaster.caller.CancelListen("ResetContainer",onResetContainer);
	}

	/// <summary>
	/// screenPosition returns x as the panel's left edge and y as its right edge plus 440, both
	/// relative to the camera x. A panel is out when its left edge is past 1300 or its right side
	/// lies left of -700 minus 500 times parallaxPercent.x.
	/// </summary>
	bool outsideScreen(Transform rend){
		Vector2 scrP=screenPosition(rend);
		return scrP.x>campixelWidth+300f || scrP.y< -700f-parallaxPercent.x*500f;
	}

	/// <summary>
	/// True while the leftmost panel's left edge is right of -700, meaning a gap is opening on the
	/// left.
	/// </summary>
	protected virtual bool insideScreenLeft(Transform rend){
		Vector2 scrP=screenPosition(rend);
		return scrP.x>-700;
	}
	/// <summary>
	/// Checks the right edge, which is stored in y, against the screen width plus 500 to spot a gap
	/// on the right.
	/// </summary>
	protected virtual bool insideScreenRight(Transform rend){
		Vector2 scrP=screenPosition(rend);
		return scrP.y<campixelWidth+500f;
	}

	Vector2 screenPosition(Transform rend){
		Vector2 screenP;
		Vector3 relP=rend.position;
		screenP=new Vector2(relP.x+bounds[rend].x-cam.transform.position.x,rend.position.x+bounds[rend].y+440f-cam.transform.position.x);
		return screenP;
	}

	void addPanelRight(){
	}
	void addPanelLeft(){
		ShowNewPanel(false);
	}

	protected Vector2 getBounds(){
		Vector2 limits=new Vector2(1000000000,-10000000000);
		for(int i=panels.Count;i-->0;){
			Vector3 pos=panels[i].position;
			if(pos.x>-100000){
				limits.x=Mathf.Min(limits.x,panels[i].position.x+bounds[panels[i]].x);
				limits.y=Mathf.Max(limits.y,panels[i].position.x+bounds[panels[i]].y);
			}
		}
		return limits;
	}

	/// <summary>
	/// The new panel overlaps its neighbour by 9 units. With a right limit of 2000 and a left
	/// extent of -500 it lands at 2491, which puts its left edge at 1991.
	/// </summary>
	void placePanel(Transform trans,bool right){
		Vector2 bounds=getBounds();
		Vector2 me=this.bounds[trans];
		Vector3 newPos=trans.transform.position;
		if(right){
			newPos.x=bounds.y-me.x-9;
		}else{
			newPos.x=bounds.x-me.y+9;
		}
		trans.transform.position=newPos;
	}

	Vector2 diff;

	static float initialCamY=-10000;

	//add a panel to the left or the right, and give it a position according to limits
	//randomly from the pool.
	void ShowNewPanel(bool right){
		// Random.value can return 1, so the index is clamped to the last item; the pool must not
		// be empty.
		int pos=Mathf.Min((int)(Random.value*bgPool.Count),bgPool.Count-1);
		Transform rend=bgPool[pos];
		placePanel(rend,right);
		if(right){
			panels.Add(rend);
		}else{
			panels.Insert(0,rend);
		}
		bgPool.RemoveAt(pos);
	}

}

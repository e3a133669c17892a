using UnityEngine;

public class GearCamControl : MonoBehaviour {
	public bool			dynamicRotation = false;
	public float		maxDistance = 1.0F;
	public float		lerpSpeedScale = 1.0F;
	
	private bool		lerping = false;
	private Vector3		origPos;
	private Vector3		srcPos;
	private Vector3		lerpToPos;
	private Vector3		destPos;
	private float		lerpAmt = 1.0F;
	
	private Vector2		lastMousePos;
	private Vector2		startMousePos;
	private float		mouseXMovement;
	private float		pixelsInMeter = 50.0F;
	// Use this for initialization
	void Start () {
		origPos = transform.position;
		srcPos = origPos;
		
		lastMousePos = Input.mousePosition;
	}
	
	// Update is called once per frame
	void Update () {  
		if(Input.GetMouseButtonDown(0)) {
			startMousePos = Input.mousePosition;
			destPos = transform.position + transform.forward * maxDistance;
		}else if(!Input.GetMouseButton(0) && !lerping && transform.position!=origPos) {
			//perfom a return when let go
			srcPos = transform.position;
			destPos = origPos;
			lerpToPos = origPos;
			lerpAmt = 0.0F;
			lerping = true;
		}
		mouseXMovement = Input.mousePosition.x-lastMousePos.x;
		if(mouseXMovement!=0) {
			float maxDistPixels = Vector3.Distance(origPos, destPos)*pixelsInMeter;
			float total = Input.mousePosition.x-startMousePos.x;
			
			
			// With a 1 m path (50 px), a 25 px drag gives 0.5. Drags over 50 px exceed 1, and
			// Lerp clamps that to the full distance.
			float percentage=total/maxDistPixels;
			Debug.Log("lerp percentage "+percentage);
			
			srcPos = transform.position;
			lerpToPos = Vector3.Lerp(origPos, destPos, percentage);
			lerpAmt = 0;
			lerping = true;
			lastMousePos = Input.mousePosition;
		}
		if(lerping) {
			transform.position = Vector3.Lerp(srcPos, lerpToPos, lerpAmt);
			// At lerpSpeedScale 1, each move spans about one second.
			lerpAmt += Time.deltaTime*lerpSpeedScale;
			if(lerpAmt>1.0F) {
				lerping = false;
			}
		}
		
	}
}

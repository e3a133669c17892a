using UnityEngine;

/// <summary>
/// Sets the starting scale: zero to hide the object, or one when reverse is set.
/// </summary>
public class ZeroScaleAtStart : MonoBehaviour {

	public bool reverse;
	// Use this for initialization
	void Start () {
		if(reverse)
		{
			transform.localScale = new Vector3(1f,1f,1f);
		}
		else
		{
			transform.localScale = new Vector3(0,0,0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Each frame after animation, this turns the object so its local aimVector points at the mean
 * position of the targets, blended from its current rotation by weight.
 */
using UnityEngine;

public class JointAiming : MonoBehaviour {

	public Transform[] targets;
	private float numTargets;

	public Vector3 aimVector = Vector3.forward;
	public Vector3 upVector = Vector3.up;
	public bool animatedUpVector = true;

	public float weight = 1.0f;

	// Use this for initialization
	void Start () {
		numTargets = targets.Length;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate() {
		if(numTargets > 0 && weight != 0) {
			Vector3 target = Vector3.zero;
			foreach(Transform t in targets) {
				target += t.position;
			}
			target /= targets.Length;

			Vector3 upPos = upVector;
			if(animatedUpVector) {
				upPos = transform.rotation * upVector;
			}

			// Multiplying by the inverse of the aim rotation makes aimVector, not local forward,
			// land on the target direction.
			Quaternion q = Quaternion.LookRotation(target - transform.position, upPos) * Quaternion.Inverse(Quaternion.LookRotation(aimVector, upVector));
			transform.rotation = Quaternion.Lerp(transform.rotation, q, weight);
		}
	}
}

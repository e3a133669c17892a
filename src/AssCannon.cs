/*
 * Spawns one of three prefabs as a child of this object at its local origin; nothing in this class
 * calls Play, PlayLong or PlaySplosion.
 */
using UnityEngine;

public class AssCannon : MonoBehaviour {
	public Transform	m_AssCannon;
	public Transform	m_AssCannonLong;
	public Transform	m_AssCannonSplosion;
	void 			Start() {
	
	}
	void			Update() {
		
	}

	void Play() {
		Transform Ass = Instantiate(m_AssCannon, transform.position, transform.rotation) as Transform;
		Ass.parent = transform;
		Ass.localPosition = Vector3.zero;
		Ass.localRotation = Quaternion.identity;
	}
	void PlayLong() {
		Transform Ass = Instantiate(m_AssCannonLong, transform.position, transform.rotation) as Transform;
		Ass.parent = transform;
		Ass.localPosition = Vector3.zero;
		Ass.localRotation = Quaternion.identity;
		// This searches every child, including earlier spawns as well as the new one, and repeats
		// the GameObject.Find lookup for each match.
		foreach(SyncAnimToAudio sync in transform.GetComponentsInChildren<SyncAnimToAudio>()){
			sync.audioObject = GameObject.Find("Scene");
		}
	}
	void PlaySplosion() {
		Transform Ass = Instantiate(m_AssCannonSplosion, transform.position, transform.rotation) as Transform;
		Ass.parent = transform;
		Ass.localPosition = Vector3.zero;
		Ass.localRotation = Quaternion.identity;
	}
}

using UnityEngine;

public class ScrubTime : MonoBehaviour {

	public float jumpToTime;
	public float currentTime;
	public AnimationState myAnimation;
	public bool bIsActive = true;

	// Use this for initialization
	void Start () {
	
	}

	void LateUpdate () {
		if(Input.GetKeyDown("s") && bIsActive)
			Scrub(jumpToTime);
	}

	/// <summary>
	/// Forces the show into its started state, then moves every audio source and animation in the
	/// scene to inTime.
	/// </summary>
	public void Scrub(float inTime) {

		GameObject.Find("Scene").GetComponent<TheStage>().MakeSureActivated();

		/*	jump all audio sources, by adjsting the samples, can simply use Animation.Play("name", PlayMode.StopAll);
			 * to stop an animation complete, resetting the time.
			 */ 
		AudioSource[] inAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource inAudio in inAudios)
		{
			// The sample count of inTime; at 44100 Hz a time of 12.7 gives sample 560070.
			inAudio.timeSamples = (int)(inAudio.clip.frequency * inTime);
		}
		
		Animation[] inAnimations = FindObjectsOfType(typeof(Animation)) as Animation[];
		foreach(Animation inAnim in inAnimations)
		{
			foreach(AnimationState stt in inAnim)
			{
				// Play comes before setting time so the state is enabled, and Sample applies the
				// new pose in this frame.
				inAnim.Play();
				stt.time = inTime;
				inAnim.Sample();
				currentTime = stt.time;
			}
		}
	}
}

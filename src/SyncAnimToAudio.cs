using UnityEngine;

/// <summary>
/// Nudges animation speed every interval seconds so the animation's time catches up with the
/// audio's playback position.
/// </summary>
public class SyncAnimToAudio : MonoBehaviour {
	/* Simple script, will sync any object's animation to an audio source
	 * specified. Typical implementation is where some audio might spawn
	 * in at a random time.
	 */

	public float offsetSeconds = 0f; //seconds to offset the sync

	public GameObject audioObject; //specify the object with the audio source that you want to sync to
						   //eg background music audio source object

	private float intervalTimer;
	public float interval = 0.5f;

	public bool syncOnSpawn = false; //should music be jumped to ahead of time, when spawned. (random music in ambience)

	public float speedOverride = 1f;
	private float sampleRate = 44100f;
	public float origAnimTime;
	public float currentAnimTime;
	public float audioTime;
	private float syncDif;

	// Use this for initialization
	void Start () {
		if(audioObject != null && audioObject.GetComponent<AudioSource>())
		{
			sampleRate = audioObject.GetComponent<AudioSource>().clip.frequency;
			if(syncOnSpawn) {
				// On spawn the audio may already be part way through, so its current position is
				// folded into a negative offset; audio at 10 s with offset 0 gives offset -10.
				offsetSeconds = ((audioObject.GetComponent<AudioSource>().timeSamples / sampleRate) + offsetSeconds) * -1f;
			}

		}
		else
		{
			Debug.LogWarning(gameObject + " is trying to sync to audio that doesnt exist, or audio object not specified!");
		}

	
	}
	
	// Update is called once per frame
	void Update () {
		if(audioObject == null || audioObject.GetComponent<AudioSource>() == null) return;

		// Skips work until interval seconds have passed, so the speed correction is only changed
		// about twice a second by default.
		if(intervalTimer < interval)
		{
			intervalTimer += Time.deltaTime;
			return;
		}
		else
		{
			intervalTimer = 0f;
		}

		// Converts the sample position to seconds; 88200 samples at 44100 Hz plus offset 0 is 2 s.
		audioTime = audioObject.GetComponent<AudioSource>().timeSamples / sampleRate + offsetSeconds;
		

		foreach (AnimationState state in gameObject.GetComponent<Animation>()) {
			origAnimTime = state.time + offsetSeconds;
			syncDif = (audioTime + offsetSeconds) - origAnimTime;

			if(audioTime != origAnimTime)
			{
				// Speed is 1 plus the gap in seconds, so an animation 0.2 s behind runs at 1.2
				// until the next check.
				state.speed = 1f + syncDif;

				speedOverride = state.speed;
			}

			// With the audio stopped or still before its offset start, the animation is pinned to
			// the audio time and frozen.
			if(!audioObject.GetComponent<AudioSource>().isPlaying || audioTime < 0)
			{
				state.time = audioTime;
				state.speed = 0f;

				speedOverride = state.speed;
			}

			//update for info:
			currentAnimTime = state.time;

		}

	}
}

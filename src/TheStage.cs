/*
 * Runs a staged show that depends on where the main camera looks. Before the show, Update measures
 * how far the light shafts sit from the camera's line of sight and tunes their pitch, volume and
 * animation speed. Looking straight at them raises the pitch to 20, which starts the show. While
 * the show runs, a double click resets the scene. After SetEnded or that reset, the scene resets
 * again once the viewer looks well away. Volume fades run as coroutines, which StopAllCoroutines
 * cancels.
 */
using UnityEngine;
using System.Collections;

public class TheStage : MonoBehaviour
{
	public GameObject buttsTitle;
	public GameObject lightShafts;
	public GameObject lightShaftsScale;
	public GameObject lightShaftFX;
	public GameObject endTitles;
	public GameObject ovrCam;

	//stuff to enable before the title sequence
	GameObject[] beforeTitleStuff;
	//stuff to enable after the title sequence
	GameObject[] afterTitleStuff;

	/// <summary>
	/// started is true while the show runs. ended stays true after SetEnded or a double-click
	/// reset, until Update sees the viewer look away.
	/// </summary>
	private bool started;
	private bool ended = false;

	/// <summary>
	/// doubleTapTimer counts up from a first click; a second click before it reaches the threshold
	/// resets the scene.
	/// </summary>
	private float doubleTapTimer;
	private float doubleTapThreshold = 0.5f;

    // Use this for initialization
    void Start()
    {
		Application.targetFrameRate = 60;
		Time.timeScale = 1;
		started = false;
		//get our stuff to activate at the begining
		beforeTitleStuff = GameObject.FindGameObjectsWithTag("StartBeforeTitle");
		afterTitleStuff = GameObject.FindGameObjectsWithTag("StartAfterTitle");

		//show and play the stage started stuff
		lightShaftFX.SetActive (true);

		// Volumes are set to zero before Play, so the fades start from silence.
		lightShafts.GetComponent<AudioSource>().volume = 0f;
		lightShafts.GetComponent<AudioSource>().Play();
		lightShaftsScale.GetComponent<AudioSource>().volume = 0f;
		lightShaftsScale.GetComponent<AudioSource>().Play();

		//start audio fades
		FadeAudio(lightShafts.GetComponent<AudioSource>(), 0f, 0.6f, 3f);
		FadeAudio(lightShaftsScale.GetComponent<AudioSource>(), 0f, 0.45f, 3f);

		//grid title shows wai before the light
		buttsTitle.GetComponent<Animation>().Play();

		endTitles.SetActive(false);
		// FindGameObjectsWithTag only finds active objects, so the after-title objects are
		// gathered above while active and only then switched off.
		ActivateStuff(false, afterTitleStuff);
    }

	void Update()
	{
		if(started)
		{

			// This check runs before the click test below, so the first click only starts the
			// timer. It adds one deltaTime, about 0.016 at 60 fps, and grows each frame until a
			// second click or 0.5 s.
			if(doubleTapTimer > 0f && doubleTapTimer < doubleTapThreshold)
			{
					if (Input.GetMouseButtonDown (0)) {
					//restart the whole level again (light scene)
					ResetScene ();
					started = false;
					ended = true;
					doubleTapTimer = 0f;
				}
				doubleTapTimer += Time.deltaTime;
			}
			else
			{
				doubleTapTimer = 0f;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				doubleTapTimer += Time.deltaTime;
			}
		}
		else
		{
			//get the main camera direction in world space
			float dis = (lightShafts.transform.position - Camera.main.transform.position).magnitude;

			Vector3 camPoint = Camera.main.transform.position + Camera.main.transform.TransformDirection(Vector3.forward) * dis;
			// camPoint lies along the camera's forward direction at the shafts' distance, so
			// shaftDis measures how far off-line the view is. With the shafts 100 away, looking
			// away means a gap over 40.
			float shaftDis = (lightShafts.transform.position - camPoint).magnitude;

			//check if there abouts
			if(shaftDis > dis/2.5f && !ended)
			{
				//adjust to light staring status, tone it down, etc
				lightShafts.GetComponent<AudioSource>().pitch = (1f / (shaftDis / 1200f)) + 0.33f;
				// With dis 100 and shaftDis 50, pitch is 1200/50+0.33 = 24.33, volume is 1 and the
				// idle animation speed is 16.
				lightShaftsScale.GetComponent<AudioSource>().volume = 0.5f / (shaftDis / dis);
				lightShafts.GetComponent<Animation>()["LightShafts_Idle"].speed = 1f / (shaftDis / 800f);

				lightShaftsScale.GetComponent<FadeObjectInOut>().alpha = 0.5f;

			}
			else if(!ended)
			{
				// Pitch climbs 30 per second, so going from 2 to 20 takes 0.6 s.
				if(lightShafts.GetComponent<AudioSource>().pitch < 20f)
				{
					lightShafts.GetComponent<AudioSource>().pitch += Time.deltaTime * 30f;

					if(lightShaftsScale.GetComponent<FadeObjectInOut>().alpha < 0.7f)
						lightShaftsScale.GetComponent<FadeObjectInOut>().alpha += 0.012f;
				}
				else
				{
					Debug.Log("Looked at the light...");
				    started = true;
                    lightShafts.GetComponent<AudioSource>().volume = 0f;
                    // Running fades are cancelled first, so they cannot fight the fade-out over
                    // volume.
                    StopAllCoroutines();
                    FadeAudio(lightShaftsScale.GetComponent<AudioSource>(), lightShaftsScale.GetComponent<AudioSource>().volume, 0f, 3f);

					lightShaftFX.SetActive (false);
				    
					StartTheShow();

				    
				}
			}
			else if(ended && shaftDis > (dis / 1.5f))
			{
				// Looking past dis/1.5 clears ended, so the look-at-the-light phase can run again.
				ResetScene ();
				
				started = false;
				ended = false;
			}
		}
	}

	/// <summary>
	/// Plays the title and both shaft animations, then restarts every before-title object from its
	/// start.
	/// </summary>
	public void StartTheShow()
	{
		Debug.Log ("Starting the title sequence...");
        
		buttsTitle.GetComponent<Animation> ().Play ();
		buttsTitle.SetActive (true);

		endTitles.SetActive (false);

        //play the light shafts
        lightShafts.GetComponent<Animation> ().Play ();
        lightShaftsScale.GetComponent<Animation> ().Play ();

        PlayStuff (beforeTitleStuff);
	}

	public void SetTitleFinished()
	{
		Debug.Log ("Title Done, loading level...");

		ActivateStuff (true, afterTitleStuff);
		PlayStuff (afterTitleStuff);
	}

	/// <summary>
	/// Hides the after-title objects, shows the end titles, stops this object's own audio and
	/// rearms the shafts. Update then waits for the viewer to look away.
	/// </summary>
	public void SetEnded()
	{
        Debug.Log("The show finished, waiting for you to look away from light...");

		//set ended
		started = false;
        ended = true;

        ActivateStuff(false, afterTitleStuff);

        endTitles.SetActive (true);
        endTitles.GetComponent<Animation>().Play();

        //stop all audio
        GetComponent<AudioSource>().timeSamples = 0;
        GetComponent<AudioSource>().Stop();

        //play re title
        buttsTitle.GetComponent<Animation>().Play();

        //restart lights
        lightShafts.SetActive(true);
        lightShaftFX.SetActive(true);
        lightShafts.GetComponent<AudioSource>().volume = 0f;
	}

	/// <summary>
	/// Puts the pre-show state back by hand: rewinds and stops audio, hides the end titles, resets
	/// pitch to 1 and fades both shaft sounds in from zero.
	/// </summary>
	public void ResetScene()
	{
		Debug.Log ("Restarting scene...");
		//do manual restart stuff

		//audio
		GetComponent<AudioSource>().timeSamples = 0;
		GetComponent<AudioSource>().Stop();

		//animations
		endTitles.GetComponent<Animation>().Stop();
		endTitles.SetActive(false);

		buttsTitle.GetComponent<Animation>().Play();

		lightShafts.SetActive(true);
		lightShafts.GetComponent<AudioSource>().Play();
		lightShafts.GetComponent<AudioSource>().pitch = 1f;
		lightShaftFX.SetActive (true);

		lightShaftsScale.GetComponent<AudioSource>().Play();

		FadeAudio(lightShafts.GetComponent<AudioSource>(), 0f, 0.6f, 3f);
		FadeAudio(lightShaftsScale.GetComponent<AudioSource>(), 0f, 0.4f, 3f);

		lightShaftsScale.GetComponent<FadeObjectInOut>().alpha = 0.5f;
		lightShaftsScale.GetComponent<Animation>().Play("LightShafts_Start");
	}

	//helper functions
	public void PlayStuff(GameObject[] stuffToPlay)
	{
		// Each AudioSource is rewound to sample 0 and each animation state to time 0 before Play,
		// so calling this again restarts rather than resumes.
		foreach(GameObject stuff in stuffToPlay)
		{
			//play all audio
			foreach(AudioSource stuffAudio in stuff.GetComponents<AudioSource>())
			{
				stuffAudio.timeSamples = 0;
				stuffAudio.Play();
			}

			//play all animations
			foreach(Animation stuffAnims in stuff.GetComponents<Animation>())
			{
				foreach(AnimationState stateAnims in stuffAnims)
				{
					stateAnims.time = 0f;
				}
				stuffAnims.Play();
			}

		}

	}

	public void ActivateStuff(bool active, GameObject[] stuffToActivate)
	{
		foreach(GameObject stuff in stuffToActivate)
		{
			stuff.SetActive(active);
		}
	}

	/// <summary>
	/// Forces the running state: stops fades and shaft audio, sets started so Update skips the look
	/// check, and plays all tagged objects.
	/// </summary>
	public void MakeSureActivated()
	{
		StopAllCoroutines ();
		lightShafts.GetComponent <AudioSource> ().Stop ();
		lightShaftsScale.GetComponent<AudioSource>().Stop();

		started = true;
		ActivateStuff (true, afterTitleStuff);
		PlayStuff (beforeTitleStuff);
		PlayStuff (afterTitleStuff);
	}

	public void FadeAudio(AudioSource audio, float startVolume, float toVolume, float time)
	{
		StartCoroutine(FadeAudioCoroutine(audio, startVolume, toVolume, time));
	}


	IEnumerator FadeAudioCoroutine(AudioSource audio, float startVolume, float toVolume, float time)
	{
		audio.volume = startVolume;
		// The step per frame uses the frame time at the start. At 60 fps, a 3 s fade from 0 to 0.6
		// spans 180 frames, about 0.0033 per frame.
		float speed = (toVolume - startVolume) / ((1f / Time.deltaTime)*time);

		// Only the loop matching the fade's direction runs, and neither runs when the start equals
		// the target. The last line snaps to the exact target after any overshoot.
		while(startVolume < toVolume && audio.volume < toVolume)
		{
			audio.volume += speed;
			yield return null;
		}
		while(startVolume > toVolume && audio.volume > toVolume)
		{
			audio.volume += speed;
			yield return null;
		}
		audio.volume = toVolume;
	}

}

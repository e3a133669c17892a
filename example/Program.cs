using UnityEngine;

// The host's part: builds in code the scene that the scripts in src/ expect, feeds the input, fires
// the clips' animation events, and prints what each job did.
public static class Program {
	public static TheStage BuildScene() {
		Player.Clear();
		// The root carries TheStage, ScrubTime and the music. Its 12.7 s jump time is what
		// ShowTests checks as 560070 samples (12.7 × 44100).
		GameObject scene = Make("Scene", "StartBeforeTitle", "Show", true);
		TheStage stage = scene.AddComponent<TheStage>();
		scene.AddComponent<ScrubTime>().jumpToTime = 12.7f;

		stage.ovrCam = Make("Camera", "MainCamera");
		stage.ovrCam.AddComponent<Camera>();
		stage.ovrCam.AddComponent<GearCamControl>();
		Look(new Vector3(1f, 0f, 1f));
		stage.buttsTitle = Make("Title", "Untagged", "Title");
		stage.lightShafts = Make("LightShafts", "Untagged", "LightShafts_Idle", true);
		stage.lightShafts.transform.position = new Vector3(0f, 0f, 1000f);
		stage.lightShaftsScale = Make("LightShaftsScale", "Untagged", "LightShafts_Start", true);
		stage.lightShaftsScale.AddComponent<FadeObjectInOut>();
		// Glow is a child of the faded object, and ShowTests reads FadeObjectInOut's alpha back
		// from this Renderer's material.
		Make("Glow", "Untagged", null, false, stage.lightShaftsScale).AddComponent<Renderer>();
		stage.lightShaftFX = Make("LightShaftFX");
		stage.endTitles = Make("EndTitles", "Untagged", "EndTitles");
		Make("Intro", "StartBeforeTitle", "Intro", true);

		GameObject character = Make("Character", "StartAfterTitle", "Dance");
		character.transform.position = new Vector3(0f, 0f, 5f);
		character.AddComponent<SyncAnimToAudio>().audioObject = scene;
		AssCannon cannon = character.AddComponent<AssCannon>();
		cannon.m_AssCannon = Prefab("Cannon").transform;
		cannon.m_AssCannonLong = Prefab("CannonLong").transform;
		// Only the long effect syncs to audio, and its audioObject is left unset here; ShowTests
		// expects the spawned copy to point at the Scene.
		cannon.m_AssCannonLong.gameObject.AddComponent<SyncAnimToAudio>();
		cannon.m_AssCannonSplosion = Prefab("CannonSplosion").transform;
		GameObject joint = Make("Joint", "Untagged", null, false, character);
		// Make left the joint at the world origin, which under the character at (0, 0, 5) is a
		// local position of (0, 0, -5). This moves it to local (0, 1, 0), which is world (0, 1,
		// 5).
		joint.transform.localPosition = new Vector3(0f, 1f, 0f);
		joint.AddComponent<JointAiming>().targets = new Transform[] { stage.ovrCam.transform };
		Make("Hat", "Untagged", null, false, character).AddComponent<ZeroScaleAtStart>();
		return stage;
	}

	static GameObject Make(string name, string tag = "Untagged", string clip = null, bool audio = false, GameObject parent = null) {
		GameObject made = new GameObject(name);
		made.tag = tag;
		if(parent != null) {
			made.transform.parent = parent.transform;
		}
		if(clip != null) {
			made.AddComponent<Animation>().AddState(clip);
		}
		if(audio) {
			// At 44100 Hz and pitch 1 the stub Player adds 735 samples per frame (44100 / 60).
			made.AddComponent<AudioSource>().clip = new AudioClip { frequency = 44100 };
		}
		return made;
	}

	// Kept out of the running scene, as a prefab is.
	static GameObject Prefab(string name) {
		GameObject prefab = Make(name, "Untagged", name);
		prefab.SetActive(false);
		return prefab;
	}

	public static void Look(Vector3 direction) {
		Camera.main.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
	}

	public static void Frames(int count) {
		for(int i = 0; i < count; i++) {
			Player.Frame();
		}
	}

	static void Print(string step, string values) {
		System.Console.WriteLine("== " + step + ": " + values);
	}

	static void Main() {
		TheStage stage = BuildScene();
		GameObject character = GameObject.Find("Character");
		AudioSource light = stage.lightShafts.GetComponent<AudioSource>();
		AudioSource music = stage.GetComponent<AudioSource>();
		Transform camera = stage.ovrCam.transform;

		Frames(60);
		Print("looking away", "pitch " + light.pitch + ", volume " + light.volume + ", alpha " + stage.lightShaftsScale.GetComponent<FadeObjectInOut>().alpha);
		Look(Vector3.forward);
		Frames(40);
		Print("looking at the light", "pitch " + light.pitch + ", effects on " + (GameObject.Find("LightShaftFX") != null) + ", music playing " + music.isPlaying);

		stage.gameObject.SendMessage("SetTitleFinished");
		Frames(1);
		Transform joint = GameObject.Find("Joint").transform;
		Print("title finished", "character on " + (GameObject.Find("Character") != null) + ", hat scale " + GameObject.Find("Hat").transform.localScale + ", joint aims along " + joint.forward + " at the camera from " + joint.position);

		character.SendMessage("PlayLong");
		character.SendMessage("Play");
		character.SendMessage("PlaySplosion");
		Frames(30);
		Transform effect = GameObject.Find("CannonLong").transform;
		Print("cannon", "long effect at " + effect.position + " under " + effect.parent.gameObject.name + ", synced to " + effect.GetComponent<SyncAnimToAudio>().audioObject.name + ", others on " + (GameObject.Find("Cannon") != null) + " " + (GameObject.Find("CannonSplosion") != null));

		// The button goes down at (0, 0, 0) in one frame and stays held while the pointer sits 25
		// px to the right. ShowTests shows this moves the camera 0.5 units along its forward
		// within 61 frames.
		Input.mousePosition = Vector3.zero;
		Player.Frame(0);
		Input.mousePosition = new Vector3(25f, 0f, 0f);
		Frames(61);
		Print("swipe 25 px", "camera at " + camera.position);
		Frames(70);
		Print("still held", "camera at " + camera.position);
		Player.Release();
		Frames(70);
		Print("let go", "camera at " + camera.position);

		// Key s makes ScrubTime jump the music and every animation to 12.7 s.
		Player.Frame(-1, "s");
		Print("key s", "music at " + (music.timeSamples / 44100f) + " s, show at " + stage.GetComponent<Animation>()["Show"].time + " s");

		stage.gameObject.SendMessage("SetEnded");
		Frames(1);
		Print("ended", "end titles on " + (GameObject.Find("EndTitles") != null) + ", music playing " + music.isPlaying + " at " + music.timeSamples);
		Look(new Vector3(1f, 0f, 1f));
		Frames(1);
		Print("looked away", "pitch " + light.pitch + ", end titles on " + (GameObject.Find("EndTitles") != null));
	}
}

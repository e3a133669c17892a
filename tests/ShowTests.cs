/*
 * Checks each script of the example scene, built by Program.BuildScene, after a set number of
 * frames and inputs. StartShow runs one frame looking 45 degrees away, then 45 frames facing the
 * light, and the later tests start from there. State returns the first AnimationState of an
 * object, the only one Make gives it. Each test rebuilds the shared scene, and the tests run one
 * at a time, so none depends on another.
 */
using UnityEngine;
using Xunit;

// Each job through the example's scene and the frame loop, as the show plays it.
public class ShowTests {
	static TheStage StartShow() {
		TheStage stage = Program.BuildScene();
		Program.Frames(1);
		Program.Look(Vector3.forward);
		Program.Frames(45);
		return stage;
	}

	/// <summary>
	/// Returns null when the Animation has no state; a holder without an Animation throws.
	/// </summary>
	static AnimationState State(GameObject holder) {
		foreach(AnimationState state in holder.GetComponent<Animation>()) {
			return state;
		}
		return null;
	}

	[Fact]
	public void StartUpFadesTheLightInWithTheEffectsOnAndTheRestOff() {
		TheStage stage = Program.BuildScene();
		AudioSource light = stage.lightShafts.GetComponent<AudioSource>();
		// 90 frames is 1.5 s. The volume is then near 0.3, half of the 0.6 it holds by frame 210.
		Program.Frames(90);
		Assert.InRange(light.volume, 0.28f, 0.32f);
		Assert.NotNull(GameObject.Find("LightShaftFX"));
		Assert.Null(GameObject.Find("EndTitles"));
		Assert.Null(GameObject.Find("Character"));
		Program.Frames(120);
		Assert.Equal(0.6f, light.volume);
	}

	[Fact]
	public void LookingAwayLowersThePitchByTheGazeDistance() {
		TheStage stage = Program.BuildScene();
		Program.Frames(2);
		// At 45 degrees from a light 1000 ahead, the gaze point is 1000 * sqrt(2 - sqrt(2)) from it.
		Assert.Equal(1200f / 765.367f + 0.33f, stage.lightShafts.GetComponent<AudioSource>().pitch, 3);
		Assert.Equal(0.5f, stage.lightShaftsScale.GetComponent<FadeObjectInOut>().alpha);
	}

	[Fact]
	public void LookingAtTheLightRaisesThePitchThenStartsTheShow() {
		TheStage stage = Program.BuildScene();
		GameObject intro = GameObject.Find("Intro");
		Program.Frames(1);
		// Moves the intro's audio and clip off zero, so the checks below show both were reset and
		// then played for one frame: 735 samples and 1/60 s at 44100 Hz and pitch 1.
		intro.GetComponent<AudioSource>().timeSamples = 5000;
		State(intro).time = 3f;
		Program.Look(Vector3.forward);
		Program.Frames(20);
		Assert.InRange(stage.lightShafts.GetComponent<AudioSource>().pitch, 10f, 20f);
		Assert.NotNull(GameObject.Find("LightShaftFX"));

		while(GameObject.Find("LightShaftFX") != null) {
			Player.Frame();
		}
		Assert.True(stage.lightShafts.GetComponent<AudioSource>().pitch >= 20f);
		Assert.True(intro.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(735, intro.GetComponent<AudioSource>().timeSamples);
		Assert.Equal(1f / 60f, State(intro).time, 4);
		Assert.True(stage.lightShafts.GetComponent<Animation>()["LightShafts_Idle"].time > 0f);
		Assert.True(stage.lightShaftsScale.GetComponent<Animation>()["LightShafts_Start"].time > 0f);
	}

	[Fact]
	public void TitleFinishedBringsInTheCharacter() {
		TheStage stage = StartShow();
		stage.gameObject.SendMessage("SetTitleFinished");
		Player.Frame();
		GameObject character = GameObject.Find("Character");
		Assert.NotNull(character);
		Assert.True(State(character).time > 0f);
	}

	[Fact]
	public void EndedWaitsForTheLookAwayThenResetsAndStartsAgain() {
		TheStage stage = StartShow();
		AudioSource music = stage.GetComponent<AudioSource>();
		stage.gameObject.SendMessage("SetEnded");
		Program.Frames(30);
		Assert.NotNull(GameObject.Find("EndTitles"));
		Assert.True(State(stage.endTitles).time > 0f);
		Assert.False(music.isPlaying);
		Assert.Equal(0, music.timeSamples);
		Assert.NotNull(GameObject.Find("LightShaftFX"));

		// Turning away resets the show within one frame: the pitch goes back to 1 and the end
		// titles go off.
		Program.Look(new Vector3(1f, 0f, 1f));
		Player.Frame();
		Assert.Equal(1f, stage.lightShafts.GetComponent<AudioSource>().pitch);
		Assert.Null(GameObject.Find("EndTitles"));

		Program.Look(Vector3.forward);
		Program.Frames(45);
		Assert.Null(GameObject.Find("LightShaftFX"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void OnlyADoubleTapResetsTheShowWhichThenWaitsForTheLookAway() {
		TheStage stage = StartShow();
		AudioSource light = stage.lightShafts.GetComponent<AudioSource>();
		// Taps 41 frames apart (about 0.68 s) leave the show running, while taps 6 frames apart
		// (0.1 s) reset it.
		Player.Frame(0);
		Program.Frames(40);
		Player.Frame(0);
		Assert.True(light.pitch >= 20f);

		Program.Frames(5);
		Player.Frame(0);
		Assert.Equal(1f, light.pitch);
		Assert.NotNull(GameObject.Find("LightShaftFX"));
		// A second more facing the light still leaves the pitch at 1 and the effects on, so the
		// reset waits for a look away.
		Program.Frames(60);
		Assert.Equal(1f, light.pitch);
		Assert.NotNull(GameObject.Find("LightShaftFX"));
	}

	[Fact]
	public void SyncAnimToAudioSpeedsUpABehindAnimationAndPinsItToStoppedAudio() {
		TheStage stage = StartShow();
		AudioSource music = stage.GetComponent<AudioSource>();
		stage.gameObject.SendMessage("SetTitleFinished");
		AnimationState dance = State(GameObject.Find("Character"));
		// Puts the music 2 s into its track while the dance has not yet advanced, so the sync must
		// speed the dance up.
		music.timeSamples = 2 * 44100;
		Program.Frames(32);
		Assert.True(dance.speed > 1f);

		// Once the music stops, the dance speed is 0 and its time equals the music position in
		// seconds.
		music.Stop();
		Program.Frames(32);
		Assert.Equal(0f, dance.speed);
		Assert.Equal(music.timeSamples / 44100f, dance.time, 4);
	}

	[Fact]
	public void AssCannonSpawnsRunningEffectsAtTheCharactersPivot() {
		TheStage stage = StartShow();
		stage.gameObject.SendMessage("SetTitleFinished");
		GameObject character = GameObject.Find("Character");
		character.SendMessage("PlayLong");
		character.SendMessage("Play");
		character.SendMessage("PlaySplosion");
		Player.Frame();
		// The three prefabs were inactive, yet each copy is found active, parented to the
		// character and at its pivot (0, 0, 5).
		foreach(string effect in new string[] { "CannonLong", "Cannon", "CannonSplosion" }) {
			Transform spawned = GameObject.Find(effect).transform;
			Assert.Same(character.transform, spawned.parent);
			ScriptTests.Near(character.transform.position, spawned.position);
		}
		Assert.Same(stage.gameObject, GameObject.Find("CannonLong").GetComponent<SyncAnimToAudio>().audioObject);
	}

	[Fact]
	public void FadeObjectInOutLowersTheAlphaAndHidesAtZero() {
		TheStage stage = StartShow();
		FadeObjectInOut fade = stage.lightShaftsScale.GetComponent<FadeObjectInOut>();
		Renderer glow = GameObject.Find("Glow").GetComponent<Renderer>();
		fade.alpha = 0.3f;
		Player.Frame();
		Assert.Equal(0.3f, glow.material.color.a);
		Assert.True(glow.enabled);

		fade.alpha = 0f;
		Player.Frame();
		Assert.False(glow.enabled);

		fade.alpha = 1f;
		Player.Frame();
		Assert.True(glow.enabled);
		Assert.Equal(1f, glow.material.color.a);
	}

	[Fact]
	public void GearCamControlMovesTheCameraBySwipeLengthThenReturnsWhenLetGo() {
		TheStage stage = Program.BuildScene();
		Transform camera = stage.ovrCam.transform;
		Program.Frames(1);
		Player.Frame(0);
		// The button goes down at the origin and is then held 25 px to the right. Within 61 frames
		// the camera sits 0.5 units along its forward and stays there while the button is held.
		Input.mousePosition = new Vector3(25f, 0f, 0f);
		Program.Frames(61);
		ScriptTests.Near(camera.forward * 0.5f, camera.position);

		Program.Frames(70);
		ScriptTests.Near(camera.forward * 0.5f, camera.position);
		Player.Release();
		Program.Frames(70);
		ScriptTests.Near(Vector3.zero, camera.position);
	}

	[Fact]
	public void ScrubTimeStartsTheShowAndJumpsAllAudioAndAnimationsToItsTime() {
		TheStage stage = Program.BuildScene();
		Program.Frames(1);
		Player.Frame(-1, "s");
		Assert.NotNull(GameObject.Find("Character"));
		// 12.7 s at 44100 Hz, plus the samples that this frame's own playback adds.
		foreach(AudioSource audio in Object.FindObjectsOfType(typeof(AudioSource))) {
			Assert.Equal(560070 + (audio.isPlaying ? (int)(44100 * Time.deltaTime * audio.pitch) : 0), audio.timeSamples);
		}
		foreach(Animation animation in Object.FindObjectsOfType(typeof(Animation))) {
			foreach(AnimationState state in animation) {
				// Likewise, each animation state is at 12.7 s plus one frame times its own speed.
				Assert.Equal(12.7f + Time.deltaTime * state.speed, state.time, 4);
			}
		}
	}
}

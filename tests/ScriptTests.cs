/*
 * Tests two scripts on their own: each test empties the shared scene with Player.Clear, builds
 * just the objects the script needs and runs one or two frames.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	/// <summary>
	/// Uses a tolerance of 1e-3, looser than Vector3's own 1e-5 equality, and puts both vectors in
	/// the failure message.
	/// </summary>
	public static void Near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " expected, was " + actual);
	}

	[Theory]
	[InlineData(false, 0f)]
	[InlineData(true, 1f)]
	public void ZeroScaleAtStartSetsTheScaleInTheFirstFrame(bool reverse, float scale) {
		Player.Clear();
		GameObject hidden = new GameObject("Hidden");
		hidden.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		hidden.AddComponent<ZeroScaleAtStart>().reverse = reverse;
		Player.Frame();
		Assert.Equal(new Vector3(scale, scale, scale), hidden.transform.localScale);
	}

	[Fact]
	public void JointAimingTurnsItsAimVectorAtTheTargetsAverageByWeight() {
		Player.Clear();
		GameObject joint = new GameObject("Joint");
		Quaternion posed = Quaternion.LookRotation(new Vector3(0f, 1f, 1f), Vector3.up);
		joint.transform.position = new Vector3(0f, 1f, 0f);
		joint.transform.rotation = posed;
		JointAiming aiming = joint.AddComponent<JointAiming>();
		aiming.aimVector = new Vector3(1f, 0f, 0f);
		aiming.targets = new Transform[] { new GameObject("Left").transform, new GameObject("Right").transform };
		aiming.targets[0].position = new Vector3(0f, 3f, 4f);
		aiming.targets[1].position = new Vector3(4f, 3f, 4f);
		aiming.weight = 0f;
		Player.Frame();
		Near(posed * Vector3.forward, joint.transform.forward);

		aiming.weight = 1f;
		Player.Frame();
		// The targets (0, 3, 4) and (4, 3, 4) average to (2, 3, 4), which is (2, 2, 4) from the
		// joint at (0, 1, 0). At weight 1 the aim vector must point along that direction,
		// normalised.
		Near(new Vector3(2f, 2f, 4f) / new Vector3(2f, 2f, 4f).magnitude, joint.transform.rotation * aiming.aimVector);
	}
}

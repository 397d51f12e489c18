/*
 * Runs the main camera controller and the look-at scripts through simulated frames, then checks
 * camera position, rotations and the shake buffer against values the test works out itself. Scene
 * builds a camera, a pooled player bullet set and a player in one Host.Build call. Shake reads the
 * controller's private shakeBuffer field by name. Each check samples the buffer before a frame and
 * compares against it after that frame.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	/// <summary>
	/// The player is assigned inside the build callback, so the returned value depends on
	/// Host.Build having run that callback.
	/// </summary>
	internal static Player Scene(Vector3 at)
	{
		Player p = null;
		Host.Build(() =>
		{
			Level.MainCamera();
			Bullet[] b = Level.Bullets("Player");
			Level.Pool(b);
			p = Object.Instantiate(Level.Player(b), at, Quaternion.identity).GetComponent<Player>();
		});
		return p;
	}

	/// <summary>
	/// The 1e-3 tolerance absorbs float error in the recomputed expectations, and the message
	/// prints both vectors when a check fails.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

	static Vector3 Shake() { return Host.Get<Vector3>(Camera.main.GetComponent<CameraController>(), "shakeBuffer"); }

	[Fact]
	public void J19_CameraFollowsBetweenPlayerAndReticuleTenBackAndShakes()
	{
		Player p = Scene(new Vector3(3f, 2f, 0f));
		CameraController cc = Camera.main.GetComponent<CameraController>();
		Transform cam = cc.transform;
		for (int i = 0; i < 3; i++)
		{
			// Shake is added only on the second pass, so the loop checks frames both before and
			// after a shake arrives.
			if (i == 1) CameraController.AddScreenShake(new Vector3(1f, -2f, 0f));
			Vector3 shake = Shake();
			Host.Frame();
			// Expected camera: a quarter of the way from the player to the reticule pushed ahead
			// by look, plus the shake sampled before the frame, 10 units back on z. Look is the
			// player's up scaled by 0.07 of the player–reticule distance, with its y stretched 8.5
			// times.
			Vector3 pos = p.transform.position, r = p.ReticuleTransform.position, look = p.transform.up * Vector3.Distance(pos, r) * 0.07f;
			look.y *= 8.5f;
			Near(Vector3.Lerp(pos, r + look, 0.25f) + shake - Vector3.forward * 10f, cam.position);
			// Each frame should scale the buffer by 0.1^(1/60), about 0.962. Sixty such frames
			// leave a tenth, which is what the one-second check below expects.
			Near(shake * Mathf.Pow(0.1f, 1f / 60f), Shake());
		}
		Vector3 left = Shake();
		Host.Seconds(1f);
		Near(left * 0.1f, Shake());

		// With following off, the camera should stay over the player's old spot (3, 2) at z −10,
		// moved only by shake, after the player jumps to (8, 8).
		Host.Set(cc, "followPlayer", false);
		p.transform.position = new Vector3(8f, 8f, 0f);
		Vector3 s = Shake();
		Host.Frame();
		Near(new Vector3(3f, 2f, -10f) + s, cam.position);

		// Once the player is gone, new shake must not move the camera at all, so exact equality is
		// used.
		Object.Destroy(p.gameObject);
		Host.Frame();
		Vector3 still = cam.position;
		CameraController.AddScreenShake(Vector3.one);
		Host.Frame();
		Assert.Equal(still, cam.position);
	}

	[Fact]
	public void J19_ScreenShakeOnEnableShakesForItsLengthUnlessControllerOff()
	{
		Scene(Vector3.zero);
		GameObject boom = null;
		Host.Build(() => boom = Level.Add<ScreenShakeOnAwake>(new GameObject("Boom"), "amountOfCameraShake", 1f, "lengthOfCameraShakeInSeconds", 0.5f).gameObject);
		Assert.NotEqual(Vector3.zero, Shake());
		Host.Seconds(0.6f);
		Vector3 left = Shake();
		Host.Seconds(1f);
		Near(left * 0.1f, Shake());

		Host.Seconds(5f);
		boom.SetActive(false);
		boom.SetActive(true);
		Assert.True(Shake().magnitude > 1e-3f);

		Host.Seconds(6f);
		Camera.main.GetComponent<CameraController>().enabled = false;
		left = Shake();
		boom.SetActive(false);
		boom.SetActive(true);
		Assert.Equal(left, Shake());
	}

	[Fact]
	public void J20_EachTurnsToItsCameraTargetEveryFrame()
	{
		Transform cam = null, target = null, a = null, b = null, c = null;
		Host.Build(() =>
		{
			cam = Level.MainCamera().transform;
			// The target is a child of the camera, so moving the camera each pass also moves the
			// target and forces B and C to re-aim.
			target = Level.Make("Invisible Target", new Vector3(0f, -3f, 0f), cam).transform;
			a = Level.Add<LookAtCamera>(Level.Make("A", new Vector3(2f, 1f, 0f))).transform;
			b = Level.Add<LookAtInvisibleCameraTarget>(Level.Make("B", new Vector3(-1f, 2f, 0f))).transform;
			c = Level.Add<LookAtCameraRestricted>(Level.Make("C", new Vector3(0f, 0f, -13f))).transform;
		});
		for (int i = 0; i < 2; i++)
		{
			Host.Frame();
			Near((cam.position - a.position).normalized, a.forward);
			Near((target.position - b.position).normalized, b.forward);
			// C only turns about z, by the x Euler angle of a look rotation toward the target. Its
			// other two angles must stay zero.
			Near(new Vector3(0f, 0f, Quaternion.LookRotation(target.position - c.position).eulerAngles.x), c.eulerAngles);
			cam.position += new Vector3(4f, 7f, 2f);
		}
	}
}

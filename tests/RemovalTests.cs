/*
 * Drives the removal and toggle components through the test host's frame clock and checks, frame
 * by frame, which objects still exist or are still active. Each test builds its scene inside
 * Host.Build and then advances time with At or Despawns, both of which count 60 frames per
 * simulated second. Pooled despawns are checked by spawning the same prefab again and expecting
 * the very same Transform back. Static tuning fields and the PlayerPrefs difficulty are set before
 * the scene is built.
 */
using System.Collections.Generic;
using PathologicalGames;
using TileSystem;
using UnityEngine;
using Xunit;

public class RemovalTests : GameTest
{
	static GameObject Go(bool active = true)
	{
		GameObject go = new GameObject("Go");
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Advances the host until Time.frameCount equals frame. It then requires alive to still exist,
	/// and a null alive skips that check. It also requires gone to be destroyed, since Unity's bool
	/// conversion is false for destroyed objects and for null. frame must not be behind the current
	/// frame, or Frames receives a negative count.
	/// </summary>
	static void At(int frame, Object alive, Object gone)
	{
		Host.Frames(frame - Time.frameCount);
		Assert.True(alive == null || alive);
		Assert.False(gone);
	}

	static SpawnPool Pool() { return Level.Add<SpawnPool>(Level.Make("Projectiles", Vector3.zero), "poolName", "Projectiles"); }

	/// <summary>
	/// Runs the given seconds as whole frames (seconds * 60, truncated) and expects the object to
	/// still be active. Two frames later it expects it to be inactive. For example, 1 s means
	/// active after 60 frames and despawned by frame 62, which leaves a two-frame margin.
	/// </summary>
	static void Despawns(Transform t, float seconds)
	{
		Host.Frames((int)(seconds * 60f));
		Assert.True(t.gameObject.activeSelf);
		Host.Frames(2);
		Assert.False(t.gameObject.activeSelf);
	}

	[Fact]
	public void J29_GoneAtTheSetOrRolledTime()
	{
		// These range fields are static, so they must be set before Build for the body-part
		// component to see them. A 3 to 3.25 s roll ends between frames 180 and 195, which is why
		// the last check is at 196.
		DestroyBodyPartsAfterSomeRandomTimeOut.DestroyInSecondsRangeLow = 3f;
		DestroyBodyPartsAfterSomeRandomTimeOut.DestroyInSecondsRangeHigh = 3.25f;
		GameObject bullet = Level.Prop("Bullet");
		Level.Add<DespawnAfterSomeTimeOut>(bullet, "DespawnInSeconds", 1f);
		GameObject a = null, b = null, target = Go(), part = null, hidden = Go();
		SpawnPool pool = null;
		Host.Build(() =>
		{
			pool = Pool();
			a = Level.Add<DestroyAfterSomeTimeOut>(Go(), "DestroyInSeconds", 1f).gameObject;
			b = Level.Add<DestroyAfterSomeRandomTimeOut>(Go(), "DestroyInSecondsRangeLow", 1.5f, "DestroyInSecondsRangeHigh", 1.75f).gameObject;
			Level.Add<DestroyObjectAfterSomeRandomTimeOut>(Go(), "destroyThis", target, "DestroyInSecondsRangeLow", 2f, "DestroyInSecondsRangeHigh", 2.25f);
			part = Level.Add<DestroyBodyPartsAfterSomeRandomTimeOut>(Go()).gameObject;
			Level.Add<HideAfterSomeTimeOut>(Go(), "HideInSeconds", 1f, "ObjectToHide", hidden);
		});
		// Each At pairs an object that must outlast a frame with one whose timer has run out. The
		// 1 s timers end at frame 60. b rolls 1.5 to 1.75 s, so it is alive at 90 and gone by 120.
		// target rolls 2 to 2.25 s, so it is alive at 120 and gone by 180. part is alive at 180
		// and gone by 196.
		At(59, hidden, null);
		At(60, a, hidden);
		At(90, b, a);
		At(120, target, b);
		At(180, part, target);
		At(196, null, part);
		// The bullet is spawned only after the scene, so its despawn timer starts here. Getting
		// the same Transform on the second Spawn shows the first one went back to the pool and was
		// not destroyed.
		Transform shot = pool.Spawn(bullet, Vector3.zero, Quaternion.identity);
		Despawns(shot, 1f);
		Assert.Same(shot, pool.Spawn(bullet, Vector3.zero, Quaternion.identity));
		Despawns(shot, 1f);
	}

	/// <summary>
	/// Low and high are both 3 s, so the roll is fixed. With adjustment on, difficulty 4 gives 2 s,
	/// 3 gives 3/1.15 s, 2 gives 4 s and 1 gives 6 s. With adjustment off, difficulty 4 stays at 3
	/// s. For 3/1.15 s, Despawns waits (int)156.5 = 156 frames.
	/// </summary>
	[Theory, InlineData(4, true, 2f), InlineData(3, true, 3f / 1.15f), InlineData(1, true, 6f), InlineData(2, true, 4f), InlineData(4, false, 3f)]
	public void J29_DespawnTimeScaledByDifficulty(int difficulty, bool adjust, float seconds)
	{
		PlayerPrefs.SetInt("difficulty", difficulty);
		GameObject casing = Level.Prop("Casing");
		Level.Add<DespawnAfterSomeRandomTimeOut>(casing, "adjustBasedUponDifficulty", adjust, "DespawnInSecondsRangeLow", 3f, "DespawnInSecondsRangeHigh", 3f);
		SpawnPool pool = null;
		Host.Build(() => pool = Pool());
		Transform t = pool.Spawn(casing, Vector3.zero, Quaternion.identity);
		Despawns(t, seconds);
		Assert.Same(t, pool.Spawn(casing, Vector3.zero, Quaternion.identity));
		Despawns(t, seconds);
	}

	[Fact]
	public void J30_RemovedByRollWhenChildlessOnMobileAndFirstTagged()
	{
		// Both music objects carry the same tag, and only the first one is expected to be removed.
		// The chance values 1 and 1000000 are expected to keep and remove respectively, both for
		// destroying and for hiding.
		GameObject kept = null, rolled = null, shown = Go(false), hidden = Go(), parent = null, child = null, pc = null, music1 = Go(), music2 = Go();
		music1.tag = music2.tag = "DestroyThis";
		Host.Build(() =>
		{
			kept = Level.Add<DestroyOnChance>(Go(), "DestroyChance", 1).gameObject;
			rolled = Level.Add<DestroyOnChance>(Go(), "DestroyChance", 1000000).gameObject;
			Level.Add<HideOnChance>(Go(), "ObjectToHide", shown, "HideChance", 1);
			Level.Add<HideOnChance>(Go(), "ObjectToHide", hidden, "HideChance", 1000000);
			parent = Level.Add<DestroyIfNoChildren>(Go()).gameObject;
			child = Level.Make("Child", Vector3.zero, parent.transform);
			pc = Level.Add<DestroyIfMobile>(Go()).gameObject;
			Level.Add<DestroyMenuMusic>(Go());
		});
		Host.Frame();
		Assert.True(kept && shown.activeSelf && parent && pc && music2);
		Assert.False(rolled || hidden.activeSelf || music1);
		// Destroying the only child leaves parent childless. parent is expected to be gone one
		// frame after the frame that completes the child's removal.
		Object.Destroy(child);
		Host.Frame();
		At(Time.frameCount + 1, null, parent);
		// Switching to mobile after the build leaves the existing pc untouched. A DestroyIfMobile
		// added afterwards is expected to remove its own object within one frame.
		Host.MobilePlatform = true;
		GameObject mobile = Level.Add<DestroyIfMobile>(Go()).gameObject;
		At(Time.frameCount + 1, pc, mobile);
	}

	[Fact]
	public void J31_TargetsSwitchedOnTimeAndOnThePlayersTrigger()
	{
		GameObject woken = Go(false), later = Go(false), off = Go(), door = Level.Make("Door", Vector3.zero, typeof(Animator)), wall = Go(), pad = null, pad2 = null;
		door.SetActive(false);
		Host.Build(() =>
		{
			Level.Add<ActivateOnAwake>(Go(), "activateThis", woken);
			Level.Add<ActivateAfterXSeconds>(Go(), "activateThis", later, "afterXSeconds", 1f);
			Level.Add<DeActivateAfterXSeconds>(Go(), "deactivateThis", off, "afterXSeconds", 1f);
			pad = Level.Make("Pad", Vector3.zero, typeof(SphereCollider));
			pad.GetComponent<Collider>().isTrigger = true;
			// The copy is made before any activation component is added, so pad2 gets the trigger
			// collider but not ActivateOnPlayerCollision.
			pad2 = Object.Instantiate(pad);
			Level.Add<ActivateOnPlayerCollision>(pad, "activateThis", door, "playAnimationOnTrigger", true,
				"animatorToPlayOnTrigger", door.GetComponent<Animator>(), "animationStateToPlayOnTrigger", "Open", "destroyWhenComplete", true);
			Level.Add<DeActivateOnPlayerCollision>(pad2, "activateThis", wall);
		});
		Assert.True(woken.activeSelf);
		// An Enemy-tagged body placed on both pads must not trip them. Only the timed components
		// change state, and not before frame 61.
		Level.Body("Stranger", "Enemy", Vector3.zero);
		At(60, pad, null);
		Assert.True(!later.activeSelf && off.activeSelf && !door.activeSelf && wall.activeSelf);
		GameObject player = Level.Body("Player", "Player", Vector3.right * 5f);
		At(61, pad, null);
		Assert.True(later.activeSelf && !off.activeSelf);
		// Moving the player onto the pads fires both in one frame. pad removes itself
		// (destroyWhenComplete), shows the door and sets its Open bool, while pad2 survives and
		// hides the wall.
		player.transform.position = Vector3.zero;
		At(62, pad2, pad);
		Assert.True(door.activeSelf && door.GetComponent<Animator>().GetBool("Open") && !wall.activeSelf);
	}

	[Fact]
	public void J32_AgentsOffTheTilesAreRemoved()
	{
		GameObject boom = Level.Prop("Boom"), grounded = null, stray = null;
		Host.Build(() =>
		{
			// The grid is 3 tiles wide from x 0. Column 1 is plain solid, column 2 is solid with
			// user flag 10, and column 0 is left at its default.
			TileGrid grid = Level.Grid(0f, 0f, 3, 1);
			grid.SetTile(0, 1, new TileData { solid = true });
			TileData marked = new TileData { solid = true };
			marked.SetUserFlag(10, true);
			grid.SetTile(0, 2, marked);
			grounded = Level.Add<DestroyIfNotGrounded>(Level.Make("In", new Vector3(0.5f, 0.5f, 0f)), "_waitForSeconds", 0.5f).gameObject;
			stray = Level.Add<DestroyIfNotGrounded>(Level.Make("Out", new Vector3(-3f, 0.5f, 0f)), "_waitForSeconds", 0.5f).gameObject;
			foreach (float x in new[] { 0.5f, 1.5f, 2.5f, -3f })
				Level.Add<DestroyByExplosionIfNotGrounded>(Level.Make("Agent", new Vector3(x, 0.5f, 0f)), "deathPrefab", boom, "_waitForSeconds", 0.5f, "moreRandomness", 0f);
		});
		// _waitForSeconds 0.5 is 30 frames, so frame 31 is the first check after the wait. The
		// agent outside the grid is removed and the one at x 0.5 is kept.
		At(31, grounded, stray);
		List<GameObject> booms = Host.All<GameObject>().FindAll(g => g.name == "Boom(Clone)");
		// Only the agents at x 1.5 and x -3 are expected to leave an explosion, each placed at the
		// agent's x and y but with z -1.
		Assert.Equal(new[] { new Vector3(1.5f, 0.5f, -1f), new Vector3(-3f, 0.5f, -1f) }, booms.ConvertAll(g => g.transform.position));
	}
}

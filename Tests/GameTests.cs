/*
 * Checks whole-game behaviour through a full Scene. Each test drives frames and input with
 * Scene.Step, then reads positions, scales, colours and camera values back from the scene's
 * fields. The tests cover level layout, rolling, jumping, winning, the fade, colour changes, the
 * mouse-driven view and quitting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, through the scene as Play builds it.</summary>
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own Scene and a cleared
	/// host.
	/// </summary>
	Scene scene = new Scene();

	Vector3 PlayerPosition => scene.PlayerObject.transform.position;

	/// <summary>
	/// Sums the absolute red, green and blue differences and ignores alpha. For example, (1, 0, 0)
	/// against (0.5, 0.2, 0) gives 0.7.
	/// </summary>
	static float Gap(Color a, Color b) => Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b);

	[Fact]
	public void LevelStartLaunchesThePlayerUnderTheFirstOfAChainOfAlignedPlatforms() {
		Scene.Step(1);
		// After one second the first level is built; _iCounter is read as the number of pool
		// platforms placed for it.
		int placed = scene.Pool._iCounter;
		Assert.InRange(placed, 2, scene.Manager.NumberOfPlatforms);
		List<Vector3> chain = new List<Vector3>();
		for (int i = 0; i < placed - 1; i++) {
			Assert.True(scene.Pool._ArrayObjects[i].activeSelf);
			chain.Add(scene.Pool._ArrayObjects[i].transform.position);
		}
		// The last platform placed was swapped for the exit.
		Assert.False(scene.Pool._ArrayObjects[placed - 1].activeSelf);
		Assert.True(scene.Exit.activeSelf);
		chain.Add(scene.Exit.transform.position);
		// Exactly the chain's pool platforms are active and no others.
		Assert.Equal(placed - 1, Array.FindAll(scene.Pool._ArrayObjects, o => o.activeSelf).Length);
		for (int i = 0; i < chain.Count; i++) {
			// Every coordinate lies within 2..Size+1, which is 2..11 for the first level of size
			// 10.
			foreach (float c in new[] { chain[i].x, chain[i].y, chain[i].z }) Assert.InRange(c, 2, scene.Manager.Size + 1);
			if (i > 0) {
				Vector3 step = chain[i] - chain[i - 1];
				// Consecutive platforms differ along exactly one axis, so each lies in line with
				// the one before.
				Assert.Equal(2, Array.FindAll(new[] { step.x, step.y, step.z }, c => c == 0).Length);
			}
		}
		// The player starts one unit below the first platform, which becomes its current platform.
		ScriptTests.Near(chain[0] - Vector3.up, PlayerPosition);
		Assert.Same(scene.Pool._ArrayObjects[0], scene.Player.CurrentPlatform);
		Assert.False(scene.StartPlatform.activeSelf);
	}

	[Fact]
	public void RollTakesTheCubeOneStepRoundItsPlatformAndIgnoresKeysMeanwhile() {
		Scene.Step(1);
		Vector3 platform = scene.Player.CurrentPlatform.transform.position;
		Scene.Step(Scene.FrameTime, new[] { KeyCode.D });
		// W arrives one frame after D, while the roll is still under way, and is expected to have
		// no effect.
		Scene.Step(Scene.FrameTime, new[] { KeyCode.W });
		Scene.Step(1);
		ScriptTests.Near(platform + Vector3.right, PlayerPosition);
		// The cube has rolled onto the platform's +x side, and the compass's up follows it.
		ScriptTests.Near(Vector3.right, scene.Bussola.transform.up);
		// A W given once the roll is over moves the cube on round to the +z side.
		Scene.Step(1, new[] { KeyCode.W });
		ScriptTests.Near(platform + Vector3.forward, PlayerPosition);
		ScriptTests.Near(Vector3.forward, scene.Bussola.transform.up);
	}

	[Fact]
	public void JumpLandsOnTheFacingSideOfThePlatformInLineAndOnNothingElse() {
		Scene.Step(1);
		Vector3 start = PlayerPosition;
		GameObject first = scene.Player.CurrentPlatform;
		// The column below the first platform is kept clear.
		Scene.Step(1, new[] { KeyCode.Space });
		// A jump with nothing in line leaves the player and its platform unchanged.
		ScriptTests.Near(start, PlayerPosition);
		Assert.Same(first, scene.Player.CurrentPlatform);

		GameObject below = scene.Pool.Get(start - Vector3.up * 4, Quaternion.identity);
		Scene.Step(1, new[] { KeyCode.Space });
		// Lands on the top of the platform placed 4 units below, one unit above its centre, with
		// the compass's up now +y.
		ScriptTests.Near(below.transform.position + Vector3.up, PlayerPosition);
		Assert.Same(below, scene.Player.CurrentPlatform);
		ScriptTests.Near(Vector3.up, scene.Bussola.transform.up);
	}

	[Fact]
	public void LandingOnTheExitWinsAndMakesALargerLevelAfterTheFade() {
		Scene.Step(1);
		int placed = scene.Pool._iCounter;
		// Far below the grid, so that it is not in the next level's launch column.
		scene.Exit.transform.position = PlayerPosition - Vector3.up * 40;
		Scene.Step(1, new[] { KeyCode.Space });
		// Growth multiplies the scale by 1 + 1/60 each frame, so passing 2 takes more than 41
		// frames of growth.
		Assert.True(scene.Exit.transform.localScale.x > 2);
		Assert.True(scene.Fade.color.a > 0.45f);
		// The size is still 10 during the fade; the next level of size 11 comes after it.
		Assert.Equal(10, scene.Manager.Size);
		Scene.Step(1.2f);
		ScriptTests.Near(Vector3.one, scene.Exit.transform.localScale);
		Assert.Equal(11, scene.Manager.Size);
		Assert.Equal(11, scene.Manager.NumberOfPlatforms);
		// _iCounter keeps counting across levels, so the difference is the number of platforms
		// placed for the new level.
		Assert.InRange(scene.Pool._iCounter - placed, 2, 11);
	}

	[Fact]
	public void FadeInFallsFromHalfToZeroAndFadeOutRisesToHalfInANewColour() {
		Scene.Step(Scene.FrameTime);
		// The first frame has only begun the fall from the 0.5 alpha the scene starts with.
		Assert.InRange(scene.Fade.color.a, 0.48f, 0.5f);
		Scene.Step(1.1f);
		float faded = scene.Fade.color.a;
		Assert.True(faded <= 0);
		Scene.Step(1);
		// Once at zero or below, the alpha stays there.
		Assert.Equal(faded, scene.Fade.color.a);

		Color before = scene.Fade.color;
		scene.Manager.FadeOut();
		// FadeOut restarts alpha at 0 and changes the fade's colour.
		Assert.Equal(0, scene.Fade.color.a);
		Assert.True(Gap(before, scene.Fade.color) > 0);
		Scene.Step(1.1f);
		float risen = scene.Fade.color.a;
		Assert.True(risen >= 0.5f);
		Scene.Step(1);
		Assert.Equal(risen, scene.Fade.color.a);
	}

	[Fact]
	public void ColoursSettleOnTheirTargetsAndF2PicksNewOnesWhileTheExitBounces() {
		Color low = new Color(1, 1, 1, 1), high = new Color(0, 0, 0, 0);
		// Samples the exit material for 1200 frames (20 s), keeping the lowest and highest value
		// of each channel.
		for (int i = 0; i < 1200; i++) {
			Scene.Step(Scene.FrameTime);
			Color c = scene.MatExit.color;
			low = new Color(Math.Min(low.r, c.r), Math.Min(low.g, c.g), Math.Min(low.b, c.b), 1);
			high = new Color(Math.Max(high.r, c.r), Math.Max(high.g, c.g), Math.Max(high.b, c.b), 1);
		}
		foreach (float c in new[] { low.r, low.g, low.b }) Assert.InRange(c, 0.06f, 0.15f);
		foreach (float c in new[] { high.r, high.g, high.b }) Assert.InRange(c, 0.95f, 1.09f);

		Color player = scene.MatPlayer.color, platform = scene.MatPlatform.color;
		Color background = scene.MainCamera.backgroundColor, ambient = RenderSettings.ambientLight;
		Scene.Step(1);
		// Without F2, the settled colours drift by less than 1e-3 in a second.
		Assert.True(Gap(player, scene.MatPlayer.color) < 1e-3f);
		Assert.True(Gap(background, scene.MainCamera.backgroundColor) < 1e-3f);
		Scene.Step(1, new[] { KeyCode.F2 });
		Assert.True(Gap(player, scene.MatPlayer.color) > 1e-3f);
		Assert.True(Gap(platform, scene.MatPlatform.color) > 1e-3f);
		Assert.True(Gap(background, scene.MainCamera.backgroundColor) > 1e-3f);
		Assert.True(Gap(ambient, RenderSettings.ambientLight) > 1e-3f);
		// F2 gives both cameras the same new background.
		Assert.Equal(scene.MainCamera.backgroundColor, scene.InputCamera.backgroundColor);
	}

	[Fact]
	public void MouseTurnsAndZoomsTheFollowingViewWithinLimitsAndResetRestoresIt() {
		Transform view = scene.Follow.transform;
		Scene.Step(2);
		float gap = Vector3.Distance(view.position, PlayerPosition);
		Scene.Step(1);
		// Between the second and third seconds the rig closes at least half its gap to the player.
		Assert.True(Vector3.Distance(view.position, PlayerPosition) < gap * 0.5f);

		// In one frame, mouse X 10 turns the yaw to -10 and mouse Y -500 drives the pitch to its
		// 80° limit. Wheel 100 drives the field of view to its lower limit of 15.
		Scene.Step(Scene.FrameTime, null, 10, -500, 100);
		ScriptTests.Near(Quaternion.Euler(80, -10, 0) * Vector3.forward, view.forward);
		Assert.Equal(15, scene.MainCamera.fieldOfView);
		// The opposite pitch and wheel stop at -80° and 45.
		Scene.Step(Scene.FrameTime, null, 0, 500, -100);
		ScriptTests.Near(Quaternion.Euler(-80, -10, 0) * Vector3.forward, view.forward);
		Assert.Equal(45, scene.MainCamera.fieldOfView);

		scene.Follow.ResetToTargetPos();
		Scene.Step(Scene.FrameTime);
		ScriptTests.Near(PlayerPosition, view.position);
		ScriptTests.Near(Quaternion.Euler(30, 0, 0) * Vector3.forward, view.forward);
		// The reset restores the scene's starting view: 30° pitch, no yaw, field of view 30.
		Assert.Equal(30, scene.MainCamera.fieldOfView);
	}

	[Fact]
	public void EscapeQuits() {
		Scene.Step(Scene.FrameTime);
		Assert.False(Host.Quitting);
		// Quitting is set during the first frame and stays set, since only Host.Clear resets it.
		Scene.Step(1, new[] { KeyCode.Escape });
		Assert.True(Host.Quitting);
	}
}

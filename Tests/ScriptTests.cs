/*
 * Tests the game's scripts one at a time on bare objects, without a Scene. Each test builds only
 * what its script needs, fills in its fields while the object is inactive, activates it and runs
 * frames through Scene.Step. Near is shared with the whole-game tests.
 */
using UnityEngine;
using Xunit;

// The stand-in's objects and clock are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scripts on objects of their own, running on the stand-in's frames.</summary>
public class ScriptTests {
	public ScriptTests() {
		// xUnit builds a new instance for each test, so every test starts from an empty host with
		// time at zero.
		Host.Clear();
	}

	internal static void Near(Vector3 expected, Vector3 actual) {
		// Vectors count as equal when they are less than 1e-3 apart.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
	}

	static GameObject Inactive(string name, Vector3 position) {
		GameObject o = new GameObject(name);
		o.SetActive(false);
		// The position is set before activation, so Awake already sees it.
		o.transform.position = position;
		return o;
	}

	static OPbase NewPool(int number, bool body, bool onTime = false, bool onDistance = false) {
		GameObject sample = Inactive("platform", Vector3.zero);
		sample.AddComponent<Platform>();
		if (body) sample.AddComponent<Rigidbody>();
		GameObject o = Inactive("pool", Vector3.zero);
		OPbase pool = o.AddComponent<OPbase>();
		pool.Sample = sample;
		pool.Number = number;
		// The recall tests rely on these two limits: 0.5 s and 2 units.
		pool.RecallTime = 0.5f;
		pool.RecallDistance = 2;
		pool.RecallBaseOnTime = onTime;
		pool.RecallBaseOnDistance = onDistance;
		o.SetActive(true);
		return pool;
	}

	/// <summary>A spawner facing +x whose push moves a body one unit a second.</summary>
	static OPexit NewSpawner(OPbase pool, Vector3 position) {
		GameObject o = Inactive("spawner", position);
		o.transform.rotation = Quaternion.Euler(0, 90, 0);
		OPexit spawner = o.AddComponent<OPexit>();
		spawner.Pool = pool;
		spawner.AddForce = true;
		// Rigidbody.AddForce here adds force × 0.02 to the velocity, so 50 gives 1 unit a second.
		// Euler(0, 90, 0) turns forward to +x.
		spawner.Force = 50;
		o.SetActive(true);
		return spawner;
	}

	[Fact]
	public void BussolaTurnsThePlayerHalfWayRoundThePivotFixedInAwakeInOneSecond() {
		GameObject player = new GameObject("player"), target = new GameObject("target"), mat = new GameObject("mat");
		target.transform.position = new Vector3(0, 0, 2);
		GameObject o = Inactive("bussola", Vector3.zero);
		Bussola bussola = o.AddComponent<Bussola>();
		bussola.Player = player;
		bussola.Target = target;
		bussola.matTransf = mat.transform;
		o.SetActive(true);
		// The pivot, (0, 0, 1), stays where Awake put it.
		player.transform.position = new Vector3(0, 5, 0);
		Scene.Step(1);
		// The player starts at (0, 5, -1) from the pivot; half a turn gives (0, -5, 1) from it,
		// that is (0, -5, 2).
		Near(new Vector3(0, -5, 2), player.transform.position);
	}

	[Fact]
	public void RotationAroundOrbitsAboutTheVerticalThroughItsHeight() {
		GameObject o = Inactive("sphere", new Vector3(5, 3, 0));
		// 90° in one second about the vertical through y = 3 takes (5, 3, 0) to (0, 3, -5).
		o.AddComponent<RotationAround>().Vel = 90;
		o.SetActive(true);
		Scene.Step(1);
		Near(new Vector3(0, 3, -5), o.transform.position);
	}

	[Fact]
	public void PoolHandsOutActiveClonesAndTakesThemBackToTheReturnPoint() {
		OPbase pool = NewPool(3, false);
		Assert.False(pool.Sample.activeSelf);
		GameObject a = pool.Get(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
		GameObject b = pool.Get(Vector3.one, Quaternion.identity);
		Assert.True(a.activeSelf && b.activeSelf);
		Assert.NotSame(a, b);
		Near(new Vector3(1, 2, 3), a.transform.position);
		Near(Vector3.right, a.transform.forward);
		Assert.Same(pool, a.GetComponent<OPobject>()._scriptPool);

		pool.Remove(a);
		Assert.False(a.activeSelf);
		// Remove deactivates the object and parks it at the pool's return point; RemoveAll does
		// the same for each handed-out object.
		Near(new Vector3(-9999, -9999, -9999), a.transform.position);
		pool.RemoveAll();
		Assert.False(b.activeSelf);
		Near(new Vector3(-9999, -9999, -9999), b.transform.position);
	}

	[Fact]
	public void PoolClearsTheMotionOfAReusedBody() {
		OPbase pool = NewPool(1, true);
		GameObject a = pool.Get(Vector3.zero, Quaternion.identity);
		a.rigidbody.velocity = Vector3.one;
		a.rigidbody.angularVelocity = Vector3.one;
		// With one slot, a second Get hands out the same object again even though it is still
		// active.
		Assert.Same(a, pool.Get(Vector3.zero, Quaternion.identity));
		Near(Vector3.zero, a.rigidbody.velocity);
		Near(Vector3.zero, a.rigidbody.angularVelocity);
	}

	[Fact]
	public void SpawnerPutsAPooledObjectThereAndPushesItAlongItsForward() {
		OPbase pool = NewPool(2, true);
		NewSpawner(pool, new Vector3(1, 2, 3)).Spawn();
		GameObject spawned = pool._ArrayObjects[0];
		Near(new Vector3(1, 2, 3), spawned.transform.position);
		Scene.Step(1);
		// One second at 1 unit a second along +x.
		Near(new Vector3(2, 2, 3), spawned.transform.position);
	}

	[Fact]
	public void ExitToldToWinGrowsEachFrameUntilReset() {
		GameObject o = Inactive("exit", Vector3.zero);
		Platform exit = o.AddComponent<Platform>();
		exit.Exit = true;
		o.SetActive(true);
		Scene.Step(Scene.FrameTime);
		Near(Vector3.one, o.transform.localScale);
		exit.ExitWinAnimation();
		Scene.Step(2 * Scene.FrameTime);
		// Two frames of growth give 1.0167² ≈ 1.034.
		Near(Vector3.one * (1 + Scene.FrameTime) * (1 + Scene.FrameTime), o.transform.localScale);
		exit.ExitReset();
		Scene.Step(Scene.FrameTime);
		Near(Vector3.one, o.transform.localScale);
	}

	[Fact]
	public void PoolRecallsAReusedObjectOnlyAfterRecallTime() {
		OPbase pool = NewPool(1, false, onTime: true);
		GameObject a = pool.Get(Vector3.zero);
		Scene.Step(0.6f);
		// 0.6 s is past RecallTime, 0.5 s.
		Assert.False(a.activeSelf);
		pool.Get(Vector3.zero);
		Scene.Step(Scene.FrameTime);
		// Handing the object out again makes it active again.
		Assert.True(a.activeSelf);
		Scene.Step(0.6f);
		Assert.False(a.activeSelf);
	}

	[Fact]
	public void PoolRecallsAnObjectFarFromTheOriginOnlyAfterRecallDistance() {
		OPbase pool = NewPool(1, true, onDistance: true);
		NewSpawner(pool, new Vector3(50, 0, 0)).Spawn();
		GameObject a = pool._ArrayObjects[0];
		Scene.Step(1);
		// It starts 50 units from the world origin yet stays active while it has moved 1 unit.
		Assert.True(a.activeSelf);
		Scene.Step(1.5f);
		// By 2.5 s it has moved 2.5 units, past RecallDistance, 2.
		Assert.False(a.activeSelf);
	}
}

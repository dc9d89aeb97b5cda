/*
 * Checks the guide arrows, the level-based arrow switches, the Timer, the Utils screen and input
 * helpers and StaticVariables.reset. Each test sets StaticVariables, builds objects through the
 * HostTest helpers and advances EngineHost. Objects are made first, and EngineHost.Step then runs
 * their per-frame code, so every assertion reads the state after one or more frames. Facing checks
 * compare a transform's forward with a flat direction, so an arrow that tilted toward a target at
 * another height would fail them.
 */
using UnityEngine;
using Xunit;

public class ArrowsAndHelpersTests : HostTest
{
	/// <summary>
	/// At places a tagged object at height 5, so targets sit above arrows at height 0. The Faces
	/// checks then require the arrows to turn only about the vertical axis.
	/// </summary>
	static GameObject At(string tag, float x, float z) { GameObject g = Make(tag, tag); g.transform.position = new Vector3(x, 5, z); return g; }
	/// <summary>
	/// True when forward points along the flat (x, 0, z) direction within 0.001. For example, a
	/// transform at the origin turned toward (2, 0, 0) passes Faces(t, 1, 0).
	/// </summary>
	static bool Faces(Transform t, float x, float z) { return Vector3.Distance(t.forward, new Vector3(x, 0, z).normalized) < 1e-3f; }

	[Fact]
	public void GuideArrowsFaceTheirGoalsAndSwitchOffByLevel()
	{
		// Level 2 with PersonCarControls set: ArrowLook must aim at CarPostion[2], placed at (2,
		// 0, 0), hence the expected direction (1, 0). The guide arrow must also show its renderer,
		// which starts disabled.
		StaticVariables.LevelCount = 2;
		StaticVariables.PersonCarControls = true;
		At("ReachPoint", 0, -4); At("Player", -3, 0);
		var look = Make("A").AddComponent<ArrowLook>();
		look.CarPostion = new Transform[5];
		for (int i = 0; i < 5; i++) look.CarPostion[i] = Make("P" + i).transform;
		look.CarPostion[2].position = new Vector3(2, 0, 0);
		GameObject arrow = Make("Arrow");
		MeshRenderer mesh = arrow.AddComponent<MeshRenderer>();
		mesh.enabled = false;
		arrow.AddComponent<ArrowLookAt>();
		// At level 2, arrowOff and Level8ArrowOff are expected to switch their objects off, while
		// PlayerArrowOff stays on.
		GameObject off = Make("O"), off8 = Make("O8"), offP = Make("OP");
		off.AddComponent<arrowOff>(); off8.AddComponent<Level8ArrowOff>(); offP.AddComponent<PlayerArrowOff>();
		GameObject bar = Make("Bar");
		bar.AddComponent<lookAtHealth>();
		// The bar at (0, 5, 0) and the Player at (-3, 5, 0) share a height, so lookAtHealth is
		// expected to face (-1, 0).
		bar.transform.position = new Vector3(0, 5, 0);
		EngineHost.Step();
		Assert.True(Faces(look.transform, 1, 0));
		// The ReachPoint at (0, 5, -4) is the arrow's goal here, giving forward (0, 0, -1).
		Assert.True(Faces(arrow.transform, 0, -1) && mesh.enabled);
		Assert.True(Faces(bar.transform, -1, 0));
		Assert.True(!off.activeSelf && !off8.activeSelf && offP.activeSelf);
	}

	/// <summary>
	/// Each row maps a level and Check to the CarPostion index ArrowLook aims at. Level 1 uses 0
	/// when Check is set and 1 otherwise, levels 3 and 4 use their own number, level 9 uses 0 and
	/// level 10 uses 1.
	/// </summary>
	[Theory]
	[InlineData(1, true, 0)]
	[InlineData(1, false, 1)]
	[InlineData(3, true, 3)]
	[InlineData(4, true, 4)]
	[InlineData(9, true, 0)]
	[InlineData(10, true, 1)]
	public void ArrowLookPicksTheCarOfTheLevel(int level, bool check, int index)
	{
		StaticVariables.LevelCount = level;
		StaticVariables.Check = check;
		var look = Make("A").AddComponent<ArrowLook>();
		look.CarPostion = new Transform[5];
		// Each target lies on the unit circle at i times 60 degrees, so forward equals the chosen
		// target's position and the Distance check identifies the index. For i = 1 the target is
		// about (0.866, 0, 0.5).
		for (int i = 0; i < 5; i++) (look.CarPostion[i] = Make("P" + i).transform).position = Quaternion.Euler(0, i * 60, 0) * Vector3.forward;
		EngineHost.Step();
		Assert.True(Vector3.Distance(look.transform.forward, look.CarPostion[index].position) < 1e-3f);
	}

	/// <summary>
	/// CarLevel alone leads to CarTarget (4, 0), CarLevel with carStop to Robber (-4, 0), and
	/// RescueLevel to RescuePoint (0, 4). The ReachPoint at (0, -4) exists in every row, so these
	/// flags take precedence over it.
	/// </summary>
	[Theory]
	[InlineData(true, false, false, "CarTarget")]
	[InlineData(true, true, false, "Robber")]
	[InlineData(false, false, true, "RescuePoint")]
	public void ArrowLookAtPicksTheGoalOfTheLevel(bool car, bool stop, bool rescue, string goal)
	{
		At("ReachPoint", 0, -4); At("CarTarget", 4, 0); At("Robber", -4, 0); At("RescuePoint", 0, 4);
		GameObject arrow = Make("Arrow");
		arrow.AddComponent<MeshRenderer>();
		arrow.AddComponent<ArrowLookAt>();
		StaticVariables.CarLevel = car; StaticVariables.carStop = stop; StaticVariables.RescueLevel = rescue;
		EngineHost.Step();
		Vector3 p = GameObject.FindWithTag(goal).transform.position;
		Assert.True(Faces(arrow.transform, p.x, p.z));
		// Without PersonCarControls the renderer ends disabled, the opposite of the level 2 case
		// above.
		Assert.False(arrow.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void ArrowLookAtKeepsItsGoalOnceParkingIsReached()
	{
		GameObject first = At("ReachPoint", 0, -4);
		GameObject arrow = Make("Arrow");
		arrow.AddComponent<MeshRenderer>();
		arrow.AddComponent<ArrowLookAt>();
		// The first frame finds the ReachPoint at (0, 5, -4); that object is then untagged and a
		// new ReachPoint is made at (4, 5, 0).
		EngineHost.Step();
		first.tag = "Untagged";
		At("ReachPoint", 4, 0);
		// While ParkingReached is set, the arrow keeps facing the old goal. Once it is cleared,
		// the next frame picks up the new ReachPoint, direction (1, 0).
		StaticVariables.ParkingReached = true;
		EngineHost.Step();
		Assert.True(Faces(arrow.transform, 0, -1));
		StaticVariables.ParkingReached = false;
		EngineHost.Step();
		Assert.True(Faces(arrow.transform, 1, 0));
	}

	/// <summary>
	/// Rows give the expected active state of arrowOff, Level8ArrowOff and PlayerArrowOff. Level 6
	/// keeps the first and third, level 8 the second and third, and level 9 switches all three off.
	/// </summary>
	[Theory]
	[InlineData(6, true, false, true)]
	[InlineData(8, false, true, true)]
	[InlineData(9, false, false, false)]
	public void ArrowsSwitchOffOnTheLevelsTheyName(int level, bool off, bool off8, bool offP)
	{
		StaticVariables.LevelCount = level;
		GameObject a = Make("O"), b = Make("O8"), c = Make("OP");
		a.AddComponent<arrowOff>(); b.AddComponent<Level8ArrowOff>(); c.AddComponent<PlayerArrowOff>();
		EngineHost.Step();
		Assert.Equal(new[] { off, off8, offP }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
	}

	[Fact]
	public void TimerLeavesPausedTimeOutAndTogglesOncePerDuration()
	{
		// Duration 2 trace: one running second, then three paused seconds that do not count
		// (elapsed stays 1). Half a running second brings it to 1.5, a paused second leaves it
		// there, and one more running second reaches 2.5, which GetElapsedTime reports as 2.
		var t = Make("T").AddComponent<Timer>();
		t.SetTimeDuration(2);
		t.StartTimer();
		EngineHost.Run(1);
		Assert.False(t.Toggle());
		t.pause();
		EngineHost.Run(3);
		Assert.Equal(1f, t.GetElapsedSeconds(), 2);
		Assert.False(t.Toggle());
		t.resume();
		EngineHost.Run(0.5f);
		t.pause();
		EngineHost.Run(1);
		t.resume();
		EngineHost.Run(1);
		Assert.Equal(2, t.GetElapsedTime());
		// Toggle is true once the duration has passed and false on the immediate repeat. The next
		// true needs another full 2 seconds, so 1.9 seconds is not enough and 2.1 is.
		Assert.True(t.Toggle());
		Assert.False(t.Toggle());
		EngineHost.Run(1.9f);
		Assert.False(t.Toggle());
		EngineHost.Run(0.2f);
		Assert.True(t.Toggle());
	}

	[Fact]
	public void TimerShiftsResetsAndFreezesWhenStopped()
	{
		var t = Make("T").AddComponent<Timer>();
		// -1 is the reading before StartTimer, and the second that passes before the start is not
		// counted.
		Assert.Equal(-1, t.GetElapsedTime());
		EngineHost.Run(1);
		t.StartTimer();
		EngineHost.Run(2);
		// Decrement(0.5) moves the reading from 2 to 2.5, and Increment(1) moves it to 1.5. After
		// Increment(5), the next frame finds the timer stopped with the reading still 1.5.
		t.Decrement(0.5f);
		Assert.Equal(2.5f, t.GetElapsedSeconds(), 2);
		t.Increment(1);
		Assert.Equal(1.5f, t.GetElapsedSeconds(), 2);
		t.Increment(5);
		EngineHost.Run(1);
		Assert.False(t.isStarted);
		Assert.Equal(1.5f, t.GetElapsedSeconds(), 2);
		t.StartTimer();
		// Decrement(9) leaves a freshly started timer stopped at once, without a frame passing.
		t.Decrement(9);
		Assert.False(t.isStarted);
		t.StartTimer();
		EngineHost.Run(1);
		// A second StartTimer while running does not restart the count: one second before it and
		// one after give 2.
		t.StartTimer();
		EngineHost.Run(1);
		Assert.Equal(2f, t.GetElapsedSeconds(), 2);
		// After Stop the reading stays at 2 and Toggle stays false while time passes.
		t.Stop();
		EngineHost.Run(1);
		Assert.Equal(2f, t.GetElapsedSeconds(), 2);
		Assert.False(t.Toggle());
	}

	[Fact]
	public void UtilsMapsToTheScreenAndReadsKeysAndConnectivity()
	{
		// At 1920 x 1080, getX and percX map 480 to 960, and getY and percY map 320 to 540. The
		// value 3 maps to 32/9 (about 3.5556) through getVector3, getMultiObjectX and
		// getMultiObjPosX, and a local y of 2 maps to 8/3 through getMultiObjectY.
		Screen.SetResolution(1920, 1080, true);
		Assert.Equal(new[] { 960f, 540f, 960f, 540f }, new[] { Utils.getX(480), Utils.getY(320), Utils.percX(480), Utils.percY(320) });
		Assert.Equal(3.5556f, Utils.getVector3(new Vector3(3, 1, 1)).x, 3);
		Transform o = Make("O").transform;
		o.localScale = new Vector3(3, 1, 1);
		o.localPosition = new Vector3(3, 2, 2);
		Assert.Equal(2.6667f, Utils.getMultiObjectY(o), 3);
		Assert.Equal(3.5556f, Utils.getMultiObjectX(o), 3);
		Assert.Equal(3.5556f, Utils.getMultiObjPosX(3), 3);
		// makeMultiresObject writes the mapped 32/9 into x of both local scale and local position,
		// leaving y and z as they were.
		Utils.makeMultiresObject(o);
		Assert.True(o.localScale == new Vector3(32f / 9, 1, 1) && o.localPosition == new Vector3(32f / 9, 2, 2));
		// isBackKeyPressed is true only in the frame the Escape press lands in; after one Step it
		// reads false.
		EngineHost.PressKey(KeyCode.Escape);
		Assert.True(new Utils().isBackKeyPressed());
		EngineHost.Step();
		Assert.False(new Utils().isBackKeyPressed());
		// With the host's starting reachability, isInternetConnected is true. Carrier data also
		// counts as connected, and NotReachable gives false.
		Assert.True(Utils.isInternetConnected());
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.True(Utils.isInternetConnected());
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(Utils.isInternetConnected());
	}

	[Fact]
	public void ResetClearsLevelValuesAndKeepsTheRest()
	{
		StaticVariables.soundsEnabled = false;
		StaticVariables.LevelCount = 4; StaticVariables.LevelSelectionCount = 3; StaticVariables.TotalEnemies = 7;
		StaticVariables.PlayerHealth = 0.2f; StaticVariables.EnemyHealth = 5; StaticVariables.Check = false;
		StaticVariables.GameOver = StaticVariables.PersonCarControls = StaticVariables.CarLevel = StaticVariables.ParkingReached = true;
		StaticVariables.noOfEnemyKilled = 9;
		// reset restores Check, GameOver, PersonCarControls, CarLevel, ParkingReached,
		// PlayerHealth 1, EnemyHealth 100 and a kill count of 0. It leaves soundsEnabled,
		// LevelCount, LevelSelectionCount and TotalEnemies as set.
		StaticVariables.reset();
		Assert.True(StaticVariables.Check && !StaticVariables.GameOver && !StaticVariables.PersonCarControls && !StaticVariables.CarLevel && !StaticVariables.ParkingReached);
		Assert.Equal(new[] { 1f, 100, 0 }, new[] { StaticVariables.PlayerHealth, StaticVariables.EnemyHealth, StaticVariables.noOfEnemyKilled });
		Assert.False(StaticVariables.soundsEnabled);
		Assert.Equal(new[] { 4, 3, 7 }, new[] { StaticVariables.LevelCount, StaticVariables.LevelSelectionCount, StaticVariables.TotalEnemies });
	}
}

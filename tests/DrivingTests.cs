/*
 * Drives the vehicle, bike and parking scripts through touch handlers, truck buttons, and
 * collisions and triggers raised by EngineHost. It then checks VehicleControl inputs,
 * StaticVariables flags, time scale and which objects are active. Helpers build a car with
 * VehicleControl, a player car with HitOtherCar wired to pivots, controls and particle objects,
 * and struck bodies with a fixed child order. The fields car, vc, p0, p1, ctl, fire and wh are set
 * by those helpers and read by the assertions, so a test calls Car or Player before using them.
 * Timed steps are checked on both sides of a deadline.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DrivingTests : HostTest
{
	GameObject car, p0, p1, ctl, fire;
	VehicleControl vc;
	GameObject[] wh;

	/// <summary>
	/// Off makes an object and deactivates it, for things a script is expected to switch on.
	/// </summary>
	static GameObject Off(string n, GameObject p = null) { var g = Make(n, "Untagged", p); g.SetActive(false); return g; }
	static float Z(GameObject g) => g.transform.position.z;
	/// <summary>
	/// Body gives a tagged object a collider, a kinematic Rigidbody and a NavMeshAgent, so tests
	/// can see a hit turn physics on and the agent off.
	/// </summary>
	static GameObject Body(string tag)
	{
		var g = Make(tag, tag); g.AddComponent<BoxCollider>(); g.AddComponent<Rigidbody>().isKinematic = true; g.AddComponent<NavMeshAgent>();
		return g;
	}
	static GameObject Person() { var h = Body("Head"); h.AddComponent<Animation>(); return h; }

	void Car(string tag = "CarPlayer") { car = Make("Car", tag); vc = car.AddComponent<VehicleControl>(); }
	/// <summary>
	/// Each button lists the active car and an inactive parked one; the assertions read only the
	/// active car's VehicleControl.
	/// </summary>
	ButtonHandle Btn(string t) { var b = Make(t, t).AddComponent<ButtonHandle>(); b.Cars = new[] { car, Off("Parked") }; return b; }

	void Player(float accel = 0)
	{
		Car(); vc.accel = accel; car.AddComponent<Rigidbody>();
		var h = car.AddComponent<HitOtherCar>();
		// p0 starts active and p1 inactive. A crash swaps them, and the end of the crash sequence
		// swaps them back.
		h.Pivots = new[] { p0 = Make("P0"), p1 = Off("P1") };
		h.CarControls = ctl = Make("Ctl"); h.FireParticals = fire = Off("Fire"); h.BloodParticals = Make("Blood");
	}

	/// <summary>
	/// Children are added in the order Body, Wreck, Wheels, so GetChild(0), GetChild(1) and
	/// GetChild(2) below refer to them. The wheels are kept in wh for checking.
	/// </summary>
	GameObject Struck(string tag, int n)
	{
		var c = Body(tag);
		Make("Body", "Untagged", c); Off("Wreck", c); var w = Make("Wheels", "Untagged", c);
		wh = new GameObject[n];
		for (int i = 0; i < n; i++) (wh[i] = Make("W", "Untagged", w)).AddComponent<WheelRotationScript>();
		return c;
	}

	[Fact]
	public void TouchButtonsDriveTheActiveCar()
	{
		Car();
		ButtonHandle s = Btn("Speed"), l = Btn("Left"), r = Btn("Right"), b = Btn("Back");
		var e = new PointerEventData();
		EngineHost.Step();
		// Holding Speed for ten frames sets accel to 0.5 and moves the car past z = 1, and
		// releasing resets it to 0 at once. Left and Right give steer -0.5 and 0.5 only while
		// held.
		s.OnPointerDown(e); EngineHost.Frames(10);
		Assert.Equal(0.5f, vc.accel);
		Assert.True(Z(car) > 1);
		s.OnPointerUp(e); Assert.Equal(0f, vc.accel);
		l.OnPointerDown(e); Assert.Equal(-0.5f, vc.steer);
		l.OnPointerUp(e); Assert.Equal(0f, vc.steer);
		r.OnPointerDown(e); Assert.Equal(0.5f, vc.steer);
		r.OnPointerUp(e); Assert.Equal(0f, vc.steer);
		// Reverse needs Back pressed and a frame to pass before Speed; then accel is -0.3 and
		// IsReverse is set. Releasing Back and stepping clears both.
		b.OnPointerDown(e); EngineHost.Step(); s.OnPointerDown(e); EngineHost.Step();
		Assert.True(StaticVariables.IsReverse);
		Assert.Equal(-0.3f, vc.accel);
		b.OnPointerUp(e); EngineHost.Step();
		Assert.False(StaticVariables.IsReverse);
		Assert.Equal(0f, vc.accel);
	}

	[Fact]
	public void TruckButtonsHoldThrottleSteerBrakeAndReleaseOnDisable()
	{
		Car();
		var t = Make("Ctl").AddComponent<TruckControls>();
		EngineHost.Step();
		// accel is zeroed by hand after the press, so its value of 1 after the frame shows the
		// held throttle is applied again each frame, not only on press.
		t.OnButtonDownPressed(); vc.accel = 0; EngineHost.Step();
		Assert.Equal(1f, vc.accel);
		Assert.True(StaticVariables.IsForward);
		t.OnUpPressed(); EngineHost.Step();
		Assert.Equal(0f, vc.accel);
		Assert.False(StaticVariables.IsForward);
		t.OnLeftButtonDownPressed(); Assert.Equal(-1f, vc.steer);
		t.OnLeftUpPressed(); Assert.Equal(0f, vc.steer);
		t.OnRightButtonDownPressed(); Assert.Equal(1f, vc.steer);
		t.OnRightUpPressed(); Assert.Equal(0f, vc.steer);
		// With throttle and brake both held, the frame sets IsReverse and leaves the 0.2 written
		// by hand. Releasing the brake clears IsReverse and accel without waiting for a frame.
		t.OnButtonDownPressed(); t.OnBrakeButtonDownPressed(); vc.accel = 0.2f; EngineHost.Step();
		Assert.True(StaticVariables.IsReverse);
		Assert.Equal(0.2f, vc.accel);
		t.OnBrakeUpPressed();
		Assert.False(StaticVariables.IsReverse);
		Assert.Equal(0f, vc.accel);
		// Disabling the component while both buttons are held clears IsForward, IsReverse and
		// accel by the next frame.
		t.OnButtonDownPressed(); t.OnBrakeButtonDownPressed(); t.enabled = false; EngineHost.Step();
		Assert.False(StaticVariables.IsForward || StaticVariables.IsReverse);
		Assert.Equal(0f, vc.accel);
	}

	[Fact]
	public void CrashIntoCarSlowsTimeLaunchesItAndGivesControlBack()
	{
		StaticVariables.LevelCount = 3; Player(); var o = Struck("car", 4);
		// On level 3, hitting a car tagged car freezes the player car, swaps p0 for p1, shows the
		// fire and launches the other car upward. It also stops that car's agent, sets time scale
		// 0.3 and adds one to LevelCompCount.
		EngineHost.Collide(car, o);
		var rb = car.GetComponent<Rigidbody>();
		Assert.True(rb.isKinematic && p1.activeSelf && fire.activeSelf && o.GetComponent<Rigidbody>().velocity.y > 0);
		Assert.False(vc.enabled || p0.activeSelf || ctl.activeSelf || o.GetComponent<NavMeshAgent>().enabled);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal(1, StaticVariables.LevelCompCount);
		// Driving returns between 1.4 and 1.6 seconds, with physics back on but the controls still
		// hidden and time still slowed. The controls, p0 and normal time return between 4.4 and
		// 4.6 seconds.
		EngineHost.Run(1.4f); Assert.False(vc.enabled);
		EngineHost.Run(0.2f);
		Assert.True(vc.enabled && !rb.isKinematic && !ctl.activeSelf);
		Assert.Equal(0.3f, Time.timeScale);
		EngineHost.Run(2.8f); Assert.False(ctl.activeSelf);
		EngineHost.Run(0.2f);
		Assert.True(ctl.activeSelf && p0.activeSelf && !p1.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Rows pair a tag and level with the expected time scale and count: car2 and car give 0.3,
	/// MoveCar gives 0.1. car2 counts on level 3, MoveCar on level 8, and car on neither. Only car2
	/// leaves the player's Rigidbody non-kinematic. Every row untags the struck car, empties its
	/// wheel holder and leaves each wheel unparented with its WheelRotationScript disabled.
	/// </summary>
	[Theory]
	[InlineData("car2", 3, 0.3f, 1, 3)]
	[InlineData("car", 8, 0.3f, 0, 3)]
	[InlineData("MoveCar", 8, 0.1f, 1, 3)]
	[InlineData("MoveCar", 3, 0.1f, 0, 4)]
	public void CarTagsSlowTimeCountOnTheirLevelAndShedEveryWheel(string tag, int level, float scale, int count, int wheels)
	{
		StaticVariables.LevelCount = level; Player(); var o = Struck(tag, wheels);
		EngineHost.Collide(car, o);
		Assert.Equal(scale, Time.timeScale);
		Assert.Equal(count, StaticVariables.LevelCompCount);
		Assert.Equal("Untagged", o.tag);
		Assert.Equal(tag != "car2", car.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(0, o.transform.GetChild(2).childCount);
		foreach (var w in wh) Assert.False(w.transform.parent || w.GetComponent<WheelRotationScript>().enabled);
	}

	[Fact]
	public void OnLevelTenPedestrianCarsCountPollsFallAndCarsAreIgnored()
	{
		StaticVariables.LevelCount = 10; Player(); var o = Struck("PersionCar", 3);
		var poll = Body("Poll");
		// On level 10 the PersionCar hit adds one and the Poll hit adds nothing, so the count is 1
		// after both.
		EngineHost.Collide(car, o); EngineHost.Collide(car, poll);
		Assert.Equal(1, StaticVariables.LevelCompCount);
		// The wreck child is shown and the body child hidden. Unlike the car tags above, each
		// loose wheel keeps its WheelRotationScript enabled and gains a Rigidbody.
		Assert.True(o.transform.GetChild(1).gameObject.activeSelf && !o.transform.GetChild(0).gameObject.activeSelf);
		foreach (var w in wh) Assert.True(!w.transform.parent && w.GetComponent<WheelRotationScript>().enabled && w.GetComponent<Rigidbody>());
		var a = o.GetComponent<NavMeshAgent>();
		Assert.False(a.enabled || o.GetComponent<Rigidbody>().isKinematic || poll.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(0f, a.speed);
		// A car tagged car is ignored on level 10: driving stays on, the tag stays and time is not
		// slowed.
		var c = Struck("car", 2); EngineHost.Collide(car, c);
		Assert.True(vc.enabled && c.tag == "car");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PersonHitAboveThirtyPercentThrottleIsThrownAndHidden()
	{
		// accel 0.5 is above 0.3, so the person is untagged, plays Idle_Combat_Neck and is thrown
		// upward with its agent off. A Blood clone appears, and the body is hidden between 2.9 and
		// 3.1 seconds.
		Player(0.5f); var h = Person();
		EngineHost.Collide(car, h);
		var rb = h.GetComponent<Rigidbody>();
		Assert.Equal("Untagged", h.tag);
		Assert.True(h.animation.IsPlaying("Idle_Combat_Neck") && rb.velocity.y > 0 && GameObject.Find("Blood(Clone)"));
		Assert.False(h.GetComponent<NavMeshAgent>().enabled || rb.isKinematic);
		EngineHost.Run(2.9f); Assert.True(h.activeSelf);
		EngineHost.Run(0.2f); Assert.False(h.activeSelf);
	}

	[Fact]
	public void StoppedCarHoldsPersonUntilItLeaves()
	{
		// At exactly 0.3 the hit does nothing, so the throttle limit is strict. With the car
		// stopped, a staying contact halts the agent and plays Idle_Combat_Neck; leaving the
		// contact restarts the agent and plays Walk.
		Player(0.3f); var h = Person(); var a = h.GetComponent<NavMeshAgent>();
		EngineHost.Collide(car, h); EngineHost.Collide(car, h, "OnCollisionStay");
		Assert.True(h.tag == "Head" && a.enabled && !h.animation.IsPlaying("Idle_Combat_Neck"));
		vc.accel = 0; EngineHost.Collide(car, h, "OnCollisionStay");
		Assert.True(!a.enabled && h.animation.IsPlaying("Idle_Combat_Neck"));
		EngineHost.Collide(car, h, "OnCollisionExit");
		Assert.True(a.enabled && h.animation.IsPlaying("Walk"));
	}

	/// <summary>
	/// Only level 6 adds to LevelCompCount. On both levels the person is pushed toward negative z
	/// and time slows to 0.3.
	/// </summary>
	[Theory]
	[InlineData(6, 1)]
	[InlineData(3, 0)]
	public void BikeKnocksPersonBackSlowsTimeAndCountsOnLevelSix(int level, int count)
	{
		StaticVariables.LevelCount = level;
		var bike = Make("Bike"); var ctrl = Off("BikeCtl"); bike.AddComponent<BikeHit>().bikeControl = ctrl;
		var h = Person(); EngineHost.Collide(bike, h);
		var rb = h.GetComponent<Rigidbody>();
		Assert.Equal(count, StaticVariables.LevelCompCount);
		Assert.Equal("Untagged", h.tag);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.False(rb.isKinematic || h.GetComponent<NavMeshAgent>().enabled);
		Assert.True(rb.velocity.z < 0 && h.animation.IsPlaying("Idle_Combat_Neck"));
		// The bike controls come back between 0.9 and 1.1 seconds. The person is hidden between
		// 3.9 and 4.1 seconds, by when time scale is 1 again.
		EngineHost.Run(0.9f); Assert.False(ctrl.activeSelf);
		EngineHost.Run(0.2f); Assert.True(ctrl.activeSelf);
		EngineHost.Run(2.8f); Assert.True(h.activeSelf);
		EngineHost.Run(0.2f); Assert.False(h.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BikeAtCarDropWalksRiderToCarThenCarDrivesItsWaypoints()
	{
		var bike = Make("Bike"); var s = bike.AddComponent<BikeParkOnPoint>();
		var mb = s.MoveBike = Make("MoveBike"); mb.AddComponent<NavMeshAgent>();
		// The third child of MoveBike is the seat expected to be hidden when the rider gets off.
		Make("a", "Untagged", mb); Make("b", "Untagged", mb); var seat = Make("c", "Untagged", mb);
		var mc = s.MoveCar = Make("MoveCar"); var ag = mc.AddComponent<NavMeshAgent>(); ag.enabled = false;
		var ai = mc.AddComponent<AIGaldelor>(); ai.enabled = false; ai.AIPlayer = ag; ai.PathParent = Make("Path").transform;
		Make("wp", "Untagged", ai.PathParent.gameObject).transform.position = new Vector3(10, 0, 0);
		var driver = Off("Driver", mc);
		s.BikeCamera = Make("BikeCam"); s.BikeControl = Make("BikeCtl"); s.PlayerBike = Make("PlayerBike");
		s.AnimCamera = Off("AnimCam"); s.Car = Off("Car"); s.CarControl = Off("CarCtl"); s.CarCamera = Off("CarCam");
		// The car sits 20 units ahead on z and the rider is expected at z = 2 after one second, a
		// walk of about 2 units per second.
		var ch = s.CharacterBike = Off("Rider"); var w = ch.AddComponent<CharacterMoveTowordCar>();
		(w.car = s.Car).transform.position = new Vector3(0, 0, 20);
		var drop = Make("Drop", "CarDrop"); drop.AddComponent<BoxCollider>();
		// Entering CarDrop starts the walk: the animation camera and rider come on, and the bike
		// controls, bike camera, seat and bike agent go off.
		EngineHost.Trigger(bike, drop);
		Assert.True(s.AnimCamera.activeSelf && ch.activeSelf && w.Check);
		Assert.False(s.BikeControl.activeSelf || s.BikeCamera.activeSelf || seat.activeSelf || mb.GetComponent<NavMeshAgent>().enabled);
		EngineHost.Run(1); Assert.Equal(2f, Z(ch), 1);
		// The rider is hidden and Check cleared between 3.4 and 3.6 seconds. The car comes on with
		// its controls, camera, driver, agent and AIGaldelor between 5.4 and 5.6 seconds. One
		// second later it has moved toward the waypoint at x = 10, into the 3 to 4.5 range.
		EngineHost.Run(2.4f); Assert.True(ch.activeSelf);
		EngineHost.Run(0.2f); Assert.False(ch.activeSelf || w.Check);
		EngineHost.Run(1.8f); Assert.False(s.Car.activeSelf);
		EngineHost.Run(0.2f);
		Assert.True(s.Car.activeSelf && s.CarControl.activeSelf && s.CarCamera.activeSelf && driver.activeSelf && ag.enabled && ai.enabled);
		Assert.False(s.AnimCamera.activeSelf || s.PlayerBike.activeSelf || s.BikeControl.activeSelf);
		EngineHost.Run(1); Assert.InRange(mc.transform.position.x, 3f, 4.5f);
	}

	[Fact]
	public void ParkingAtCarDropStopsCarThenPutsPlayerOnFoot()
	{
		var anim = Make("AnimCam", "AnimCam"); var an = anim.AddComponent<Animator>(); an.enabled = false;
		Car(); vc.accel = 1; var rb = car.AddComponent<Rigidbody>(); var seat = Make("Seat", "Untagged", car);
		var p = car.AddComponent<CarParkingScript>();
		p.CarCamera = Make("CarCam"); p.CarButton = Make("CarBtn");
		var on = new GameObject[7];
		for (int i = 0; i < 7; i++) on[i] = Off("Hud");
		p.player = on[0]; p.PlayerCamera = on[1]; p.PlayerHealth = on[2]; p.joyStick = on[3]; p.ZoomButton = on[4]; p.Buttons = on[5]; p.HealthBg = on[6];
		var drop = Make("Drop", "CarDrop"); drop.AddComponent<BoxCollider>();
		// The first Step runs start-up code before the trigger. Entering CarDrop then brakes and
		// freezes the car, zeroes accel, enables the Animator and hides the car camera, car button
		// and drop point.
		EngineHost.Step(); EngineHost.Trigger(car, drop);
		Assert.True(an.enabled && vc.brake && rb.isKinematic);
		Assert.Equal(0f, vc.accel);
		Assert.False(p.CarCamera.activeSelf || p.CarButton.activeSelf || drop.activeSelf);
		// All seven on-foot objects switch on between 9.9 and 10.1 seconds, and the animation
		// camera and the seat child switch off.
		EngineHost.Run(9.9f); Assert.False(on[0].activeSelf);
		EngineHost.Run(0.2f);
		Assert.All(on, o => Assert.True(o.activeSelf));
		Assert.False(anim.activeSelf || seat.activeSelf);
	}

	[Fact]
	public void ParkingPointOpensTheBankAndDoorButtonFollowsCarContact()
	{
		StaticVariables.LevelCount = 2;
		Car(); car.AddComponent<BoxCollider>(); var rb = car.AddComponent<Rigidbody>();
		var m = car.AddComponent<CarColliderManager>();
		var pp = Make("PP", "ParkingPoint"); pp.AddComponent<BoxCollider>();
		m.ParkingPoint = pp; m.Controls = Make("Ctl"); m.DoorCollider = Off("Door"); m.insideBankRobbers = new[] { Off("R1"), Off("R2") };
		// On level 2 the parking trigger sets ParkingReached and shows only the second robber and
		// the door. It also freezes the car and hides the point and the driving controls.
		EngineHost.Trigger(car, pp);
		Assert.True(StaticVariables.ParkingReached && m.insideBankRobbers[1].activeSelf && m.DoorCollider.activeSelf && rb.isKinematic);
		Assert.False(m.insideBankRobbers[0].activeSelf || pp.activeSelf || m.Controls.activeSelf);
		var pl = Make("Player"); var cm = pl.AddComponent<ColliderManager>(); cm.DoorBtn = Off("Btn");
		// The door button follows contact with the car only: staying on the parking point does not
		// show it, staying on the car does, and leaving the car hides it.
		EngineHost.Collide(pl, pp, "OnCollisionStay"); Assert.False(cm.DoorBtn.activeSelf);
		EngineHost.Collide(pl, car, "OnCollisionStay"); Assert.True(cm.DoorBtn.activeSelf);
		EngineHost.Collide(pl, car, "OnCollisionExit"); Assert.False(cm.DoorBtn.activeSelf);
		var bd = Make("BD", "BankDoor"); bd.AddComponent<BoxCollider>();
		// Entering the BankDoor trigger sets isFiring, the flag the bank robbers in EnemyTests
		// wait for.
		EngineHost.Trigger(pl, bd);
		Assert.True(StaticVariables.isFiring);
	}

	[Fact]
	public void StayPointCountsDropsAndLevelTwoCarContact()
	{
		var sp = Make("Stay"); var s = sp.AddComponent<StayPoint>();
		var an = (s.Char = Make("Char")).AddComponent<Animator>(); an.enabled = false;
		var drop = Make("D", "Drop"); drop.AddComponent<BoxCollider>();
		var c = Make("C", "car"); c.AddComponent<BoxCollider>();
		// With Check as it stands at the start, a Drop trigger does not count; after Check is
		// cleared, each of two triggers adds one.
		EngineHost.Trigger(sp, drop);
		Assert.Equal(0, StaticVariables.LevelCompCount);
		StaticVariables.Check = false; EngineHost.Trigger(sp, drop); EngineHost.Trigger(sp, drop);
		Assert.Equal(2, StaticVariables.LevelCompCount);
		// Car contact is ignored on level 4. On level 2 it sets IsAnim, enables the Animator and
		// hides the car, and one more completion is counted between 8.9 and 9.1 seconds later.
		StaticVariables.LevelCount = 4; EngineHost.Collide(sp, c);
		Assert.True(c.activeSelf && !an.enabled);
		StaticVariables.LevelCount = 2; EngineHost.Collide(sp, c);
		Assert.True(StaticVariables.IsAnim && an.enabled && !c.activeSelf);
		EngineHost.Run(8.9f); Assert.Equal(2, StaticVariables.LevelCompCount);
		EngineHost.Run(0.2f); Assert.Equal(3, StaticVariables.LevelCompCount);
	}
}

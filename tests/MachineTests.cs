/*
 * Exercises the game's machine components in a simulated scene. Each test builds objects with the
 * SceneTest helpers. It fires trigger and collision handlers directly by message instead of
 * waiting for physics. It then advances time with Engine.Step and asserts on the state that
 * results. Tests that check the win or lose screens or the ad count first call Level or Playing,
 * because those build the GameManager screens and the Ads object that the asserts read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MachineTests : SceneTest {
    /// <summary>
    /// Builds the main camera with an RCCCarCamera at distance 5. The hitch test expects that
    /// distance back after unplugging, and the cab test expects CarInput to take this camera over.
    /// </summary>
    RCCCarCamera MainCamera()
    {
        var camera = Make("Main Camera");
        // The tag makes this the scene's main camera, which is the object Unity's Camera.main
        // looks up.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<RCCCarCamera>();
        follow.distance = 5;
        return follow;
    }

    /// <summary>
    /// Calls OnTriggerEnter synchronously through SendMessage, so the handler runs at once without
    /// a physics step.
    /// </summary>
    static void Touch(Component target, Collider with)
    {
        target.gameObject.SendMessage("OnTriggerEnter", with);
    }

    /// <summary>
    /// The Collision carries only the other object and a relative velocity along x. The default
    /// speed of 0 suits handlers that only check what was hit.
    /// </summary>
    static void Hit(Component target, GameObject with, float speed = 0)
    {
        target.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = with, relativeVelocity = new Vector3(speed, 0, 0) });
    }

    [Fact]
    public void TractorAnchorHitchesThePlugAndUnPlugRestoresAndWaitsASecond()
    {
        var follow = MainCamera();
        var traktor = Make("Traktor");
        traktor.AddComponent<Rigidbody>();
        // The tractor is turned 90 degrees in yaw and placed at x 3. The anchor is a child at its
        // local origin, so the anchor also sits at x 3.
        traktor.transform.rotation = Quaternion.Euler(0, 90, 0);
        traktor.transform.position = new Vector3(3, 0, 0);
        var config = traktor.AddComponent<RCCCarCameraConfig>();
        config.distance = 5;
        var anchor = Add<Collider>("Anchor", traktor.transform);
        anchor.gameObject.AddComponent<Rigidbody>();

        var plug = Add<Plug>("Plough");
        var joint = plug.gameObject.AddComponent<SpringJoint>();
        var body = plug.gameObject.AddComponent<Rigidbody>();
        var rope = plug.gameObject.AddComponent<LineRenderer>();
        // The camera distance is 9 while hitched. The config and the follow camera both start at
        // 5.
        plug.distance = 9;
        Make("Anchor", plug);
        plug.text = Make("Label", plug).transform;
        plug.unplug_button = Make("Unplug", null, false);
        var seeds = Add<ParticleSystem>("Seeds", plug);
        seeds.gameObject.AddComponent<CornParticle>();
        // The first step lets components start up before any trigger arrives.
        Engine.Step(0.1f);

        Touch(plug, anchor);
        Engine.Step(0.1f);
        Assert.Same(anchor.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.False(body.isKinematic);
        Assert.Equal(9, config.distance);
        Assert.Equal(9, follow.distance);
        Assert.True(plug.unplug_button.active && rope.enabled && seeds.isPlaying);
        // The rope's second point is expected at the anchor, x 3.
        Assert.Equal(3, rope.GetPosition(1).x);
        Assert.False(plug.text.gameObject.active);
        // After a single 0.1 s step the plough's yaw is expected between 30 and 40 degrees, not at
        // its final value.
        Assert.InRange(plug.transform.rotation.eulerAngles.y, 30, 40);

        plug.UnPlug();
        Assert.Equal(5, config.distance);
        Assert.Equal(5, follow.distance);
        Assert.False(plug.pluged_in);
        Assert.True(body.isKinematic);
        Assert.Null(joint.connectedBody);
        // A touch 0.5 s after unplugging is ignored, but a touch at 1 s re-hitches. This pins a
        // lockout that ends somewhere between 0.5 and 1 s.
        Engine.Step(0.5f);
        Touch(plug, anchor);
        Assert.False(plug.pluged_in);
        Engine.Step(0.5f);
        Touch(plug, anchor);
        Assert.True(plug.pluged_in);
    }

    [Fact]
    public void HarvesterPoursGrainAndCountsCornOnlyWhileReversing()
    {
        var field = Add<Field>("Field");
        var harvester = Add<Harvester>("Harvester");
        var rigidbody = harvester.gameObject.AddComponent<Rigidbody>();
        var spout = Make("Spout", harvester).transform;
        // The harvester sits at the origin, so grain poured at the spout lands at x 2.
        spout.localPosition = new Vector3(2, 3, 0);
        var tube = Make("Tube", harvester).transform;
        var opened = Make("Opened", harvester).transform;
        opened.localRotation = Quaternion.Euler(0, 0, 90);
        Wire(harvester, "point", spout, "hay_tube", tube, "opened_dummy", opened, "wheat_prefab", Engine.Asset(Make("Grain")));
        // The header is tagged Harvester and parented under the harvester. Corn reacts to it by
        // pouring grain.
        var header = Contact("Harvester");
        header.transform.parent = harvester.transform;
        var corn = new Corn[3];
        for (int i = 0; i < 3; i++)
            corn[i] = Add<Corn>("Corn", field);

        Touch(corn[0], header);
        Assert.Equal(2, GameObject.Find("Grain").transform.position.x);
        Assert.False(corn[0].gameObject.active);

        // The PlugEnd touch counts only while the body moves toward negative z. Of the two
        // touches, only the one made while reversing counts, so plowed is 1.
        rigidbody.velocity = new Vector3(0, 0, 1);
        Touch(corn[1], Contact("PlugEnd"));
        rigidbody.velocity = new Vector3(0, 0, -1);
        Touch(corn[2], Contact("PlugEnd"));
        Assert.Equal(1, field.plowed);

        // The tube starts 90 degrees from the opened pose. After 0.1 s the gap is expected to be
        // 60 to 80 degrees, so the tube turns only part way per step.
        Engine.Step(0.1f);
        Assert.InRange(Quaternion.Angle(tube.localRotation, opened.localRotation), 60, 80);
    }

    [Fact]
    public void LoaderSlidersMoveTheJointsWithinLimitsAndEaseBackAndSwitchSwapsPanels()
    {
        var input = Add<BucketInput>("Loader");
        var slider = Add<Slider>("Arm1Slider");
        var arm1 = Make("Arm1").transform;
        var driver = Make("DriverPanel");
        // All three joints share one limit range, -5 to 12.
        var limits = new float[] { -5, 12 };
        Wire(input, "arm1", arm1, "arm2", Make("Arm2").transform, "bucket", Make("Bucket").transform, "arm1_slider", slider, "arm2_slider", Add<Slider>("Arm2Slider"),
            "bucket_slider", Add<Slider>("BucketSlider"), "arm1_extremum", limits, "arm2_extremum", limits, "bucket_extremum", limits,
            "driver_panel", driver, "bucket_panel", Make("BucketPanel"));

        // Arm1Event is called once here and again below, enclosing the time the slider drives
        // arm1.
        input.Arm1Event();
        slider.value = 5;
        // The slider is held at 5 for 0.25 s in five steps of 0.05 s. Arm1 is expected to end at
        // 10 degrees, inside the 12-degree limit.
        for (int i = 0; i < 5; i++)
            Engine.Step(0.05f);
        Assert.Equal(10, arm1.localEulerAngles.x, 3);
        Assert.True(driver.active);

        // After the second Arm1Event, one 0.05 s step eases the slider halfway back, from 5 to
        // 2.5. Switch hides the driver panel.
        input.Arm1Event();
        input.Switch();
        Engine.Step(0.05f);
        Assert.Equal(2.5f, slider.value, 3);
        Assert.False(driver.active);
    }

    [Fact]
    public void BucketTakesOneBaleDropsItTippedAndTheTruckCountsItOnce()
    {
        var field = Add<Field>("Field");
        field.total = 100;
        var bucket = Contact("Bucket");
        var truck = Contact("Truck");
        var bales = new Straw[2];
        for (int i = 0; i < 2; i++)
        {
            bales[i] = Add<Straw>("Bale");
            bales[i].gameObject.AddComponent<BoxCollider>();
            bales[i].gameObject.AddComponent<Rigidbody>();
        }
        Engine.Step(0.1f);

        // The bucket holds one bale: the first bale is parented to it and the second stays free.
        Touch(bales[0], bucket);
        Touch(bales[1], bucket);
        Assert.Same(bucket.transform, bales[0].transform.parent);
        Assert.Null(bales[1].transform.parent);
        // A bale still riding in the bucket does not count when it touches the truck.
        Touch(bales[0], truck);
        Assert.Equal(0, field.plowed);

        Engine.Step(1);
        // The bale stays held at -100 degrees of pitch and drops at -110, so the tipping threshold
        // lies between the two.
        bucket.transform.localRotation = Quaternion.Euler(-100, 0, 0);
        Engine.Step(0.1f);
        Assert.NotNull(bales[0].transform.parent);
        bucket.transform.localRotation = Quaternion.Euler(-110, 0, 0);
        Engine.Step(0.1f);
        Assert.Null(bales[0].transform.parent);

        // Two touches by the same dropped bale count only once.
        Touch(bales[0], truck);
        Touch(bales[0], truck);
        Assert.Equal(1, field.plowed);
    }

    [Fact]
    public void TruckCountsHardHitsWithALockoutAndLosesOnTheThird()
    {
        // Playing provides the lose screen and the ad counter.
        Playing();
        var crash = Add<TruckCrash>("Truck");
        crash.text = Add<Text>("CrashText");
        var wall = Make("Wall");
        Engine.Step(0.1f);

        // Two hard hits in quick succession count once, which shows a lockout after each counted
        // crash.
        Hit(crash, wall, 3);
        Hit(crash, wall, 3);
        Engine.Step(0.5f);
        Assert.Equal("Crash: 1/3", crash.text.text);
        // A speed of 2.5 does not count, so the hard-hit threshold lies between 2.5 and 3. Hits
        // against objects tagged Cargo or Haybaler do not count even at speed 9.
        Hit(crash, wall, 2.5f);
        Hit(crash, Contact("Cargo").gameObject, 9);
        Hit(crash, Contact("Haybaler").gameObject, 9);
        Engine.Step(0.5f);
        Assert.Equal("Crash: 1/3", crash.text.text);

        // Two more hits, each 0.5 s apart, both count and reach 3/3. That shows the lose screen
        // and one interstitial ad.
        for (int i = 0; i < 2; i++)
        {
            Hit(crash, wall, 3);
            Engine.Step(0.5f);
        }
        Assert.Equal("Crash: 3/3", crash.text.text);
        Assert.True(lose.active);
        Assert.Equal(1, ads.interstitials);
    }

    [Fact]
    public void CargoLeavesItsParentAndLosesOnTouchingAnythingButTruckOrCargo()
    {
        Level();
        var truck = Contact("Truck");
        // The cargo is created under the truck but is expected to have no parent by the next line.
        var cargo = Add<Cargo>("Cargo", truck);
        Assert.Null(cargo.transform.parent);

        // Touching the truck or other cargo is allowed. Touching any other object loses.
        Hit(cargo, truck.gameObject);
        Hit(cargo, Contact("Cargo").gameObject);
        Assert.False(lose.active);
        Hit(cargo, Make("Ground"));
        Assert.True(lose.active);
    }

    [Fact]
    public void GoalsOpenTheNextStepPointTheArrowAndTheLastWins()
    {
        Level();
        var arrow = Add<Arrow>("Arrow");
        var first = Add<Goal>("First");
        var last = Make("Last", null, false).AddComponent<Goal>();
        last.transform.position = new Vector3(10, 0, 0);
        var sign = Make("Sign", null, false);
        // Both goals react only to objects tagged Player, so the Cow touch below leaves the first
        // goal active.
        first.trigger_tag = last.trigger_tag = "Player";
        first.next_objective = last.gameObject;
        first.to_activate = new[] { sign };
        var player = Contact("Player");

        Touch(first, Contact("Cow"));
        Assert.True(first.gameObject.active);
        Touch(first, player);
        // A zero-length step lets the goal's changes and the arrow's update take effect.
        Engine.Step(0);
        Assert.False(first.gameObject.active);
        Assert.True(last.gameObject.active && sign.active);
        // The arrow sits at the origin and the last goal at (10, 0, 0), so the arrow is expected
        // to face along +x.
        Assert.Equal(1, arrow.transform.forward.x, 3);

        last.gameObject.SendMessage("OnTriggerStay", Contact("Cow"));
        Assert.False(win.active);
        // The last goal has no next objective, and reaching it shows the win screen.
        Touch(last, player);
        Assert.True(win.active);
    }

    [Fact]
    public void GoalThatNeedsAStayWaitsForTheBodyToStop()
    {
        Add<Arrow>("Arrow");
        var goal = Add<Goal>("Parking");
        goal.trigger_tag = "Player";
        goal.need_to_stay = true;
        goal.to_activate = new GameObject[0];
        goal.next_objective = Make("Next", null, false);
        var body = Add<Rigidbody>("Car");
        var car = Contact("Player");
        // The collider is a child of the body, so the speed the goal checks is that of the parent
        // Rigidbody.
        car.transform.parent = body.transform;
        body.velocity = new Vector3(0, 0, 1);

        Touch(goal, car);
        goal.gameObject.SendMessage("OnTriggerStay", Contact("Cow"));
        // At speed 1 the stay does not complete the goal, but at 0.05 it does. The stop threshold
        // lies between the two speeds.
        goal.gameObject.SendMessage("OnTriggerStay", car);
        Assert.False(goal.next_objective.active);
        body.velocity = new Vector3(0, 0, 0.05f);
        goal.gameObject.SendMessage("OnTriggerStay", car);
        Assert.True(goal.next_objective.active);
    }

    [Fact]
    public void CarAISteersToTheWaypointAndWinsOnceAfterTheLast()
    {
        Playing();
        var car = Add<CarAI>("Car");
        var wheels = new WheelCollider[4];
        var names = new[] { "fl", "fr", "rl", "rr" };
        for (int i = 0; i < 4; i++)
            Engine.Set(car, names[i], wheels[i] = Add<WheelCollider>(names[i], car));
        car.waypoints = new[] { Make("Waypoint").transform };
        // The waypoint at (10, 7, 10) is 45 degrees off the car's +z heading. The expected steer
        // of 0.7071 is sin 45, and the height of 7 has no effect on it.
        car.waypoints[0].position = new Vector3(10, 7, 10);

        Engine.Step(0.1f);
        Assert.Equal(0.7071f, car.inputSteer, 3);
        // The front-right wheel's angle is expected at -0.7071 × 35, about -24.7. Rear torque is
        // expected at -300 × (1 − 0.7071) × 0.5, about -43.9.
        Assert.Equal(-0.7071f * 35, wheels[1].steerAngle, 2);
        Assert.Equal(-300 * (1 - 0.7071f) * 0.5f, wheels[2].motorTorque, 1);

        // At (8, 0, 8) the car is near the last waypoint. After two steps it is disabled and
        // exactly one interstitial is shown, so the win fires once.
        car.transform.position = new Vector3(8, 0, 8);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.False(car.enabled);
        Assert.Equal(1, ads.interstitials);
    }

    [Fact]
    public void CamSwitchesBetweenTheFollowCameraAndTheCabView()
    {
        var follow = MainCamera();
        var car = Make("Tractor");
        var config = car.AddComponent<RCCCarCameraConfig>();
        var input = car.AddComponent<CarInput>();
        input.cam_pos = new[] { new Vector3(0, 2, 1) };
        input.cam_rot = new[] { new Vector3(10, 0, 0) };
        input.cam = follow.transform;
        car.transform.position = new Vector3(50, 0, 0);

        input.cabine = Make("Cabin");
        // Entering the cab takes two zero-length steps. The camera is then parented to the car at
        // the first cab pose: local height 2 and pitch 10. The config and follow components are
        // disabled.
        input.Cam();
        Engine.Step(0);
        Engine.Step(0);
        Assert.True(input.cabine.active);
        Assert.False(config.enabled || follow.enabled);
        Assert.Same(car.transform, follow.transform.parent);
        Assert.Equal(2, follow.transform.localPosition.y, 3);
        Assert.Equal(10, follow.transform.localRotation.eulerAngles.x, 3);

        // A second Cam call unparents the camera, re-enables both components and hides the cabin.
        input.Cam();
        Engine.Step(0);
        Assert.Null(follow.transform.parent);
        Assert.True(config.enabled && follow.enabled);
        Assert.False(input.cabine.active);
    }

    [Fact]
    public void SteeringWheelTurnsWithTheDragClampsAndRecentres()
    {
        var steering = Add<SteeringWheel>("SteeringWheel");
        steering.wheel = Make("Wheel").transform;
        steering.wheel.position = new Vector3(100, 100, 0);

        // The wheel centre is at (100, 100). The touch starts straight above it, and dragging to
        // its right is a 90-degree turn. The expected axis of 90/170 implies a full lock of 170
        // degrees.
        steering.OnSteerTouch(new PointerEventData { position = new Vector2(100, 200) });
        steering.Drag(new PointerEventData { position = new Vector2(200, 100) });
        Engine.Step(0.1f);
        Assert.Equal(90f / 170, steering.steer_axis, 3);
        // Dragging to straight below would be 180 degrees, and the result is clamped to 170.
        steering.Drag(new PointerEventData { position = new Vector2(100, 0) });
        Assert.Equal(170, steering.wheelAngle);

        // On release the wheel returns 50 degrees in 0.1 s, from 170 to 120. After a further
        // second it rests at 0 without overshooting.
        steering.OnSteerUp();
        Engine.Step(0.1f);
        Assert.Equal(120, steering.wheelAngle, 3);
        Engine.Step(1);
        Assert.Equal(0, steering.wheelAngle);

        steering.OnSteerTouch(new PointerEventData { position = new Vector2(100, 200) });
        // Dragging from the top to the left side gives -90, the mirror of the first turn.
        steering.Drag(new PointerEventData { position = new Vector2(0, 100) });
        Assert.Equal(-90, steering.wheelAngle, 3);
    }
}

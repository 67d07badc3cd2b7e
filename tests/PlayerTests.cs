/*
 * Drives the first-person player in SampleScene with simulated keys, mouse buttons and axes, then
 * checks positions, angles, controller height and component fields. Most tests begin with Stand.
 * Stand runs Duty (load, click ProvodnikDolzn, wait 0.1), which enables the player's controls,
 * then places him and lets him settle. Play.Dispose releases held keys and zeroes the axes, so a
 * test may finish with input still down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    // Puts the player, his duty chosen, on the station floor facing -z, and lets him land.
    static Transform Stand(float x, float y, float z)
    {
        // The controls are enabled only after Duty, so it has to run before the player is placed.
        Duty();
        var player = At("Player");
        player.position = new Vector3(x, y, z);
        // The 0.2 s lets the controller fall onto the floor before input starts.
        Do("wait 0.2");
        return player;
    }

    [Fact]
    public void PlayerWalksRunsCrouchesJumpsAndLooksAround()
    {
        var player = Stand(X + 5, 1, -5);
        // Walking covers z -5 to -10 in 1 s, 5 units a second. Running with LeftShift covers -10
        // to -20, 10 a second. Crouching covers -20 to -22, 2 a second, at height 1.
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(-10, player.position.z, 1);
        Do("press LeftShift", "wait 1", "release LeftShift");
        Assert.Equal(-20, player.position.z, 1);
        Do("press LeftControl", "wait 1");
        Assert.Equal(-22, player.position.z, 1);
        Assert.Equal(1, Get<CharacterController>("Player").height, 1);
        // Two seconds after LeftControl is released, the height is back to 2.
        Do("release LeftControl", "axis Vertical 0", "wait 2");
        Assert.Equal(2, Get<CharacterController>("Player").height, 2);

        // Within 0.2 s of Space the player is above 1.5. After 1.5 s more he has landed at y 1.
        Do("press Space", "wait 0.2");
        Assert.True(player.position.y > 1.5f);
        Do("release Space", "wait 1.5");
        Assert.Equal(1, player.position.y, 2);

        // Facing -z is a yaw of 180. Half a second of Mouse X 1 adds 50 degrees, giving 230.
        Do("axis Mouse X 1", "wait 0.5");
        Assert.Equal(230, player.eulerAngles.y, 1);
    }

    [Theory]
    [InlineData(1, 300)]
    [InlineData(-1, 60)]
    public void LookingUpAndDownStopsAt60Degrees(float mouseY, float pitch)
    {
        // Euler angles are read back in 0 to 360. Mouse Y 1 pitches up to the -60 limit, read as
        // 300; -1 pitches down to 60.
        Stand(X + 5, 1, -5);
        Do($"axis Mouse Y {mouseY}", "wait 1");
        Assert.Equal(pitch, At("MainCamera").localEulerAngles.x, 1);
    }

    [Fact]
    public void ThePlayerDoesNotStandUpUnderACeiling()
    {
        // Crouching in the open, then moving under the ceiling at z -10 and releasing LeftControl,
        // keeps height 1. Moving back to open ground at z -20 lets him stand to 2.
        var player = Stand(X - 20, 1, -20);
        Do("press LeftControl", "wait 1");
        player.position = new Vector3(X - 20, 0.5f, -10);
        Do("release LeftControl", "wait 1");
        Assert.Equal(1, Get<CharacterController>("Player").height, 1);

        player.position = new Vector3(X - 20, 0.5f, -20);
        Do("wait 2");
        Assert.Equal(2, Get<CharacterController>("Player").height, 2);
    }

    [Fact]
    public void OnALadderForwardClimbsAtHalfSpeed()
    {
        // On the ladder, forward input lifts y from 1 to 3.5 in one second while z stays at -8.
        // That is 2.5 units a second, half the walking speed of 5.
        var player = Stand(X - 10, 1, -8);
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(3.5f, player.position.y, 1);
        Assert.Equal(-8, player.position.z, 2);
    }

    [Fact]
    public void Pos1PinsThePlayerToPos2For60SecondsAndStartsTheScene()
    {
        // After Duty, PlayScene is already true. Walking into the pos1 area pins the player to
        // pos2 even though Vertical is still held. "audio: 7" has been printed once by 55 s. After
        // 61 s he is free and walks past z -17.
        var player = Stand(X + 10, 1, -8);
        Assert.True(Get<Dolznosti>("Respawn").PlayScene);
        Assert.False(Engine.Find("UiObject4").activeSelf);
        Do("axis Vertical 1", "wait 55");
        Assert.Equal(At("pos2").position.ToString(), player.position.ToString());
        Assert.Equal(1, Count("audio: 7"));

        Do("wait 6");
        Assert.True(player.position.z < -17);
    }

    [Fact]
    public void KeysTakePutAwayAndSwitchTheFlags()
    {
        Duty();
        var flag = Get<Flag>("Player");
        // The 0.5 s before each press lets the key's cool-down pass. Alpha1 sets A, moves Flag1 to
        // AttachFlag and hides Flag3. Alpha2 here leaves B false.
        Do("wait 0.5", "press Alpha1", "wait 0.02", "release Alpha1");
        Assert.True(flag.A);
        Assert.Equal(At("AttachFlag").position.ToString(), At("Flag1").position.ToString());
        Assert.False(Engine.Find("Flag3").activeSelf);

        Do("wait 0.5", "press Alpha2", "wait 0.02", "release Alpha2");
        Assert.False(flag.B);

        // E sets C, moves Flag6 to AttachFlag and returns Flag1 to (1, 1, 1).
        Do("wait 0.5", "press E", "wait 0.02", "release E");
        Assert.True(flag.C);
        Assert.Equal(At("AttachFlag").position.ToString(), At("Flag6").position.ToString());
        Assert.Equal(Vector3.one.ToString(), At("Flag1").position.ToString());

        // Pressing E and then Alpha1 again leaves both A and C false, with Flag1 at (1, 1, 1) and
        // Flag3 shown again.
        Do("wait 0.5", "press E", "wait 0.02", "release E", "wait 0.5", "press Alpha1", "wait 0.02", "release Alpha1");
        Assert.False(flag.A || flag.C);
        Assert.Equal(Vector3.one.ToString(), At("Flag1").position.ToString());
        Assert.True(Engine.Find("Flag3").activeSelf);
    }

    [Fact]
    public void AHeldFlagKeyTogglesOnlyAfterItsCoolDown()
    {
        Duty();
        var flag = Get<Flag>("Player");
        // The key is held throughout. A turns on at the press, is still on at 0.22 s and is off at
        // 0.42 s, so a held key toggles again somewhere between those times.
        Do("wait 0.5", "press Alpha1", "wait 0.02");
        Assert.True(flag.A);
        Do("wait 0.2");
        Assert.True(flag.A);
        Do("wait 0.2");
        Assert.False(flag.A);
    }

    [Fact]
    public void FOpensTheDoorInViewAndClosesItAgain()
    {
        // From X, -8 the door is in view. Each F press flips isOpen, with 0.1 s between presses.
        Stand(X, 1, -8);
        var door = Get<Animator>("Door");
        Do("press F", "wait 0.02", "release F");
        Assert.True(door.parameters["isOpen"]);
        Do("wait 0.1", "press F", "wait 0.02", "release F");
        Assert.False(door.parameters["isOpen"]);
    }

    [Fact]
    public void ThingsRideThePlatformAndThePlayerRidesTheTrain()
    {
        Do("load SampleScene", "wait 1");
        var crate = At("Crate");
        // The crate is parented to the platform, so its offset stays the same while the platform
        // moves and its height stays 1.
        Assert.Same(At("Platform"), crate.parent);
        var onPlatform = crate.position - At("Platform").position;
        Do("wait 1");
        Assert.Equal(onPlatform.ToString(), (crate.position - At("Platform").position).ToString());
        Assert.Equal(1, crate.position.y, 2);

        // Five seconds after the duty starts, the train is past x 50 and the player's x matches it
        // to two decimals.
        Do("click Respawn ProvodnikDolzn", "wait 5");
        Assert.True(At("Train").position.x > 50);
        Assert.Equal(At("Train").position.x, At("Player").position.x, 2);
    }

    [Theory]
    [InlineData("InteractObject", -1.5f, -7.1f, 3, true)]
    [InlineData("InteractItemObject", 0, -8.1f, 1, true)]
    [InlineData("DoorObject", 1.5f, -7.1f, 2, false)]
    public void LeftButtonHoldsWhatIsInRangeAtItsDistance(string thing, float x, float z, float distance, bool inRange)
    {
        // The player stands 1 in front of each thing's row. A thing in range loses gravity and is
        // held its distance ahead along -z: 3 for InteractObject, 1 for InteractItemObject.
        // DoorObject is out of range and keeps gravity.
        Stand(X - 30 + x, 1, z);
        Do("press Mouse0", "wait 0.5");
        var body = Get<Rigidbody>(thing);
        Assert.Equal(!inRange, body.useGravity);
        if (inRange) Assert.Equal(z - distance, body.position.z, 1);
    }

    [Fact]
    public void ReleasingDropsAndRightButtonThrows()
    {
        Stand(X - 30, 1, -8);
        var item = Get<Rigidbody>("InteractItemObject");
        // After Mouse0 is released, the item falls back under gravity within 0.3 s.
        Do("press Mouse0", "wait 0.5", "release Mouse0", "wait 0.3");
        Assert.True(item.useGravity && item.position.y < 1.8f);

        // The item is put 1.5 ahead of the player at grab height. Mouse1 while holding throws it
        // with a z velocity below -40.
        item.position = new Vector3(X - 30, 1.8f, -9.5f);
        Do("press Mouse0", "wait 0.2", "press Mouse1", "wait 0.02");
        Assert.True(item.useGravity);
        Assert.True(item.velocity.z < -40);
    }

    [Fact]
    public void HeldThingsDropBeyondTheirMaxGrabDistance()
    {
        // Moving the player 5 back along +z puts the held object past its max grab distance, and
        // it is dropped within 0.1 s.
        var player = Stand(X - 31.5f, 1, -7);
        Do("press Mouse0", "wait 0.5");
        Assert.False(Get<Rigidbody>("InteractObject").useGravity);
        player.position += new Vector3(0, 0, 5);
        Do("wait 0.1");
        Assert.True(Get<Rigidbody>("InteractObject").useGravity);
    }

    [Fact]
    public void TheCrosshairIsDrawnAtTheCentreWhileEnabled()
    {
        // Before the duty the crosshair draws nothing. Afterwards it draws one '+' label, a 20 by
        // 20 box centred on (960, 540), the middle of a 1920 by 1080 screen.
        Do("load SampleScene", "wait 0.1");
        Assert.Empty(GUI.DrawnBy(Engine.Find("MainCamera")));
        Do("click Respawn ProvodnikDolzn", "wait 0.1");
        Assert.Equal("label '+' at (x:950.00, y:530.00, width:20.00, height:20.00)", GUI.DrawnBy(Engine.Find("MainCamera")).Single());
    }

    [Fact]
    public void CamerasFollowOrbitSpinAndRoll()
    {
        var player = Stand(X + 5, 1, -5);
        // Krutilka is put under a panel turned 90 degrees, so its local angles are read in the
        // panel's frame.
        var panel = new GameObject("Panel").transform;
        At("Krutilka").parent = panel;
        panel.eulerAngles = new Vector3(0, 90, 0);
        Do("wait 0.02");
        // CamFollow sits 5 above the player.
        Assert.Equal((player.position + new Vector3(0, 5, 0)).ToString(), At("CamFollow").position.ToString());

        // With lockCursor set, the cursor locks, and 0.5 s of Mouse X 1 turns both the orbit
        // camera and its body to yaw 50. Clearing it unlocks the cursor.
        Do("set OrbitCamera lockCursor true", "axis Mouse X 1", "wait 0.5");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(50, At("OrbitCamera").eulerAngles.y, 1);
        Assert.Equal(50, At("OrbitBody").eulerAngles.y, 1);
        Do("set OrbitCamera lockCursor false", "axis Mouse X 0", "wait 10");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        var orbit = At("OrbitCamera");
        // At rest, the orbit camera is 10 behind the player along its forward and 5 up.
        Assert.Equal((player.position - orbit.forward * 10 + Vector3.up * 5).ToString(), orbit.position.ToString());

        // 1 + 1000 degrees a second for the 10.82 s since the scene loaded, less 30 turns, in the panel.
        Assert.Equal("(0.00, 0.00, 21.00)", At("Krutilka").localEulerAngles.ToString());
        // Roll's z angle follows currentRotation: 92 gives 5 degrees within 0.1 s, and 88 gives 4
        // within one step.
        Do("set Roll currentRotation 92", "wait 0.1");
        Assert.Equal(5, At("Roll").eulerAngles.z, 3);
        Do("set Roll currentRotation 88", "wait 0.02");
        Assert.Equal(4, At("Roll").eulerAngles.z, 3);
    }
}

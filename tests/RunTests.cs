/*
 * Tests the run in SampleScene. It covers the ProvodnikDolzn duty that hands the player control,
 * Pult's announcements, the full timed run, passengers, and the track logic of NewTramMovement,
 * VagonScript and KolesoScript. That logic includes the strelka1 and strelka2 switches, handovers
 * among paths S1 to S4, braking and couplers. S0 is the path a body currently follows and
 * distanceTravelled its place along it. Tests set both together, then wait a 0.02 s step for the
 * handover. Announcements are counted by printed "audio: " lines.
 */
using PathCreation;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void DutyGivesThePlayerControlAndOffTakesItAway()
    {
        Do("load SampleScene");
        var player = Engine.Find("Player");
        // Four player components and the crosshair make up the control set. All of them are off
        // after load.
        Behaviour[] control = { player.GetComponent<PlayerController>(), player.GetComponent<SC_MovingPlatform>(), player.GetComponent<Flag>(),
            player.GetComponent<DragRigidbodyUse>(), Get<CrosshairGUI>("MainCamera") };
        Assert.All(control, c => Assert.False(c.enabled));

        Do("click Respawn ProvodnikDolzn", "wait 0.1");
        Assert.All(control, c => Assert.True(c.enabled));
        Assert.False(Engine.Find("UiObject2").activeSelf);
        Assert.True(Engine.Find("UiObject3").activeSelf);
        Assert.True(Get<Dolznosti>("Respawn").aktive);
        // UiObject3, once hidden by hand, stays hidden, so the duty does not re-show it every
        // frame.
        Engine.Find("UiObject3").SetActive(false);
        Do("wait 0.1");
        Assert.False(Engine.Find("UiObject3").activeSelf);

        // The cursor is locked first so that its return to None shows Off unlocking it.
        Cursor.lockState = CursorLockMode.Locked;
        Do("click Respawn Off");
        Assert.All(control, c => Assert.False(c.enabled));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void AnnouncementsPlayByNameAndOnTheirTimers()
    {
        // A known clip name prints one "audio: " line. The unknown name prints none, and Dispose
        // confirms it threw nothing.
        Do("load SampleScene", "click Pult Play opasno", "click Pult Play nothing");
        Assert.Equal(1, Count("audio: "));

        // After the duty, "manevr" plays by 31 s.
        Do("click Respawn ProvodnikDolzn", "wait 31");
        Assert.Equal(1, Count("audio: manevr"));
        // Setting time7 and time8 directly skips the long waits. Each of the two announcements
        // then plays exactly once, and Go becomes true.
        Do("set Pult time7 569.9", "set Pult StopTime7 true", "wait 5");
        Assert.Equal(1, Count("audio: pribit_st_dv"));
        Do("set Pult time8 120.5", "wait 0.1");
        Assert.Equal(1, Count("audio: provodnik"));
        Assert.True(Get<AudioManage>("Pult").Go);
    }

    [Fact]
    public void ThePos1SceneSpeaksItsLinesAndShowsTheFlagFrom3To54Seconds()
    {
        Duty();
        Do("set Respawn PlayScene true", "wait 3.5");
        Assert.Equal(1, Count("audio: 1"));
        Assert.True(Engine.Find("flagis").activeSelf);

        Do("wait 51");
        foreach (var line in new[] { "2", "3", "4", "5", "6", "7" }) Assert.Equal(1, Count("audio: " + line));
        Assert.False(Engine.Find("flagis").activeSelf);
    }

    [Fact]
    public void TheRunGoesThroughItsPhasesAndEndsInTheMenu()
    {
        // Run times are cumulative: 100, 160, 700, 1100, 1503 and 1506 s.
        Duty();
        var run = Get<Upravlen>("Pult");
        var train = Get<NewTramMovement>("Train");
        var wagon = Get<VagonScript>("Vagon6");

        // Out along S2 to the station, where the switch to the siding is set.
        Do("wait 100");
        Assert.True(run.StopTime2 && run.strelka2);
        Assert.Same(train.S2, train.S0);
        // The train stops with distanceTravelled equal to X, the station's x, to the nearest unit.
        Assert.Equal(X, train.distanceTravelled, 0);

        // Back through the switch onto the siding, where the coupler feeds the wagons.
        Do("wait 60");
        Assert.True(run.StopTime4);
        Assert.Same(train.S3, train.S0);
        // On the siding the train backs at speed -2, and the coupled wagon takes the same -2.
        Assert.Equal(-2, train.speed);
        Assert.Equal(-2, wagon.speed);

        // Out again with the wagons, through the switch and along S2, then onto S1.
        Do("wait 540");
        Assert.True(run.StopTime7);
        Assert.Same(wagon.S2, wagon.S0);
        Assert.Equal(20, wagon.speed);
        Do("wait 400");
        Assert.True(run.StopTime8);
        Assert.Same(train.S1, train.S0);
        Assert.Same(wagon.S1, wagon.S0);

        // At 1503 s the player's controller is already off but the menu has not loaded. By 1506 s
        // it has loaded once.
        Do("wait 403");
        Assert.False(Get<PlayerController>("Player").enabled);
        Assert.Equal(0, Count("scene Glav Meny loaded"));
        Do("wait 3");
        Assert.Equal(1, Count("scene Glav Meny loaded"));
    }

    [Fact]
    public void PassengersWalkTheirPositionsInTurn()
    {
        // After 10 s the passenger index i is 2 and Passenger1 stands at z 18. By 13 s the current
        // setting is IISettings[1] and Passenger2 has walked past z 15.
        Do("load SampleScene", "wait 10");
        var run = Get<Upravlen>("Pult");
        Assert.Equal(2, run.i);
        Assert.Equal(18, At("Passenger1").position.z, 0);

        Do("wait 3");
        Assert.Same(run.IISettings[1], run._setting);
        Assert.True(At("Passenger2").position.z > 15);
    }

    [Fact]
    public void LocomotiveGoesAtAFifthOfItsAccelerationAndClampsIt()
    {
        // Pult acceleration 50 gives speed 10, a fifth of it. Speed 10 moves 0.2 per 0.02 s step,
        // so 99.6 is 498 such steps. The train's x equals distanceTravelled, with y -1.
        Do("load SampleScene", "set Pult acceleration 50", "wait 10");
        var train = Get<NewTramMovement>("Train");
        Assert.Equal(10, train.speed);
        Assert.Equal(0.2f * 498, train.distanceTravelled, 2);
        Assert.Equal($"({train.distanceTravelled:F2}, -1.00, 0.00)", At("Train").position.ToString());

        // Upravlen is turned off so it stops driving the train's acceleration. 300 is then clamped
        // to 100, which gives speed 20.
        Get<Upravlen>("Pult").enabled = false;
        Do("set Train acceleration 300", "wait 1");
        Assert.Equal(100, train.acceleration);
        Assert.Equal(20, train.speed);
    }

    [Theory]
    [InlineData(3, 1, -5)]
    [InlineData(5, 1, -5)]
    [InlineData(-2, -1, 5)]
    [InlineData(-5, -1, 5)]
    [InlineData(2, -1, 2)]
    public void BrakingTurnsTheAccelerationAgainstTheMotion(float acceleration, float speed, float braked)
    {
        // Moving forward (speed 1), braking sets acceleration to -5 whether it was 3 or 5. Moving
        // back (speed -1), it sets 5. An acceleration of 2 against a speed of -1 already opposes
        // the motion and stays 2.
        Do("load SampleScene", $"set Train acceleration {acceleration}", $"set Train speed {speed}", "click Train Braking");
        Assert.Equal(braked, Get<NewTramMovement>("Train").acceleration);
    }

    [Theory]
    [InlineData(2, 4306.5f, false, false, 1, 0.2f)]
    [InlineData(1, 0.05f, false, false, 2, 4305)]
    [InlineData(2, 988, true, false, 3, 0.7f)]
    [InlineData(3, 0.5f, true, false, 2, 987.4f)]
    [InlineData(3, 0.5f, false, false, 2, 992)]
    [InlineData(3, 369.5f, false, true, 2, 1356)]
    [InlineData(2, 1354.5f, false, true, 3, 369)]
    [InlineData(3, 370, false, false, 2, 1356)]
    [InlineData(2, 1354.5f, false, false, 2, 1354.5f)]
    public void LocomotiveWagonsAndWheelsTakeTheSwitchesAndHandovers(int track, float distance, bool strelka1, bool strelka2, int toTrack, float toDistance)
    {
        // koleso1 gets its own Strelka flags to match Pult's. Index 0 of tracks is null so that
        // track numbers match S1 to S3. Example cases: S2 at 4306.5 moves to S1 at 0.2. S1 at 0.05
        // moves back to S2 at 4305. With strelka1, S2 at 988 moves to S3 at 0.7.
        Do("load SampleScene", $"set Pult strelka1 {strelka1}", $"set Pult strelka2 {strelka2}",
            $"set koleso1 Strelka1 {strelka1}", $"set koleso1 Strelka2 {strelka2}", "wait 0.02");
        var train = Get<NewTramMovement>("Train");
        var wagon = Get<VagonScript>("Vagon1");
        var wheel = Get<KolesoScript>("koleso1");
        PathCreator[] tracks = { null, train.S1, train.S2, train.S3 };
        (train.S0, train.distanceTravelled) = (tracks[track], distance);
        (wagon.S0, wagon.distanceTravelled) = (tracks[track], distance);
        (wheel.S0, wheel.distanceTravelled) = (tracks[track], distance);
        Do("wait 0.02");
        // The locomotive, the wagon and the wheel must all land on the same path at the same
        // distance.
        foreach (var (on, at) in new[] { (train.S0, train.distanceTravelled), (wagon.S0, wagon.distanceTravelled), (wheel.S0, wheel.distanceTravelled) })
        {
            Assert.Same(tracks[toTrack], on);
            Assert.Equal(toDistance, at, 3);
        }
    }

    [Fact]
    public void OnlyTheLocomotiveGoesOnFromS1ToS4()
    {
        Do("load SampleScene", "wait 0.02");
        var train = Get<NewTramMovement>("Train");
        var wagon = Get<VagonScript>("Vagon1");
        (train.S0, train.distanceTravelled) = (train.S1, 1851);
        (wagon.S0, wagon.distanceTravelled) = (wagon.S1, 1851);
        Do("wait 0.02");
        Assert.Same(train.S4, train.S0);
        Assert.Equal(0.2f, train.distanceTravelled);
        Assert.Same(wagon.S1, wagon.S0);
    }

    [Fact]
    public void WagonsStartOnTheSidingAndGoAtTheSpeedTheyAreGiven()
    {
        Do("load SampleScene", "wait 0.02");
        // Wagon n starts on S3 at 107.5 + 21n, so wagon 1 is at 128.5 and wagon 6 at 233.5, all at
        // z 5.
        for (int n = 1; n <= 6; n++)
        {
            var wagon = Get<VagonScript>($"Vagon{n}");
            Assert.Same(wagon.S3, wagon.S0);
            Assert.Equal(107.5f + 21 * n, wagon.distanceTravelled);
            Assert.Equal(5, At($"Vagon{n}").position.z, 2);
        }

        // speedVagons 5 gives every wagon speed 5. In 2 s each gains 9.9, so wagon 1 reaches
        // 138.4.
        Do("set Pult speedVagons 5", "wait 2");
        for (int n = 1; n <= 6; n++)
        {
            Assert.Equal(5, Get<VagonScript>($"Vagon{n}").speed);
            Assert.Equal(107.5f + 21 * n + 9.9f, Get<VagonScript>($"Vagon{n}").distanceTravelled, 2);
        }
    }

    [Fact]
    public void FixLinesTheWagonsUp21ApartThenSetsBOnEveryWheel()
    {
        // Fix spaces the wagons 21 apart starting from Vagon1 at 100, giving 100, 121 and so on to
        // 205. It sets B back to true on the wheels cleared here and then clears Fix.
        Do("load SampleScene", "set Vagon1 distanceTravelled 100", "set koleso12 B false", "set TrainKoleso1 B false", "set Pult Fix true", "wait 3.5");
        for (int n = 1; n <= 6; n++) Assert.Equal(79 + 21 * n, Get<VagonScript>($"Vagon{n}").distanceTravelled);
        Assert.True(Get<KolesoScript>("koleso12").B && Get<KolesoScript>("TrainKoleso1").B);
        Assert.False(Get<SpeedVagons>("Pult").Fix);
    }

    [Theory]
    [InlineData(254, -10, false, true)] // Zad1 at the back touches wagon 6
    [InlineData(254, 10, false, false)]
    [InlineData(254, 10, true, true)] // with Scepka Zad1 feeds either way while it touches
    [InlineData(108, 10, false, true)] // Pered1 at the front touches wagon 1
    [InlineData(108, -10, false, false)]
    public void CouplersFeedTheTrainsSpeedToTheWagonsOneWayEachOrBothWithScepka(float distance, float acceleration, bool scepka, bool feeds)
    {
        // The train is placed on S3 by its couplers. A fed wagon set, and speedVagons itself,
        // match the train's speed; otherwise they stay 0.
        Do("load SampleScene", $"set Pult acceleration {acceleration}", "wait 0.02");
        var train = Get<NewTramMovement>("Train");
        (train.S0, train.distanceTravelled) = (train.S3, distance);
        Do($"set Zad1 Scepka {scepka}", "wait 0.5");
        Assert.Equal(feeds ? train.speed : 0, Get<SpeedVagons>("Pult").speedVagons);
        Assert.Equal(feeds ? train.speed : 0, Get<VagonScript>("Vagon1").speed);
        Assert.Equal(feeds ? train.speed : 0, Get<VagonScript>("Vagon6").speed);
    }
}

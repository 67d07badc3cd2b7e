using PathCreation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocomotiveTest
{
    [Fact]
    public void LocomotiveEndsWhereItsSpeedPutsIt()
    {
        NewTramMovement train = null;
        SceneManager.builders["track"] = () =>
        {
            new GameObject("Respawn").tag = "Respawn";
            var end = new GameObject("end").transform;
            end.position = new Vector3(500, 0, 0);
            var track = new GameObject("S2").AddComponent<PathCreator>();
            track.bezierPath = new BezierPath(new[] { new GameObject("start").transform, end }, false, PathSpace.xyz);
            train = new GameObject("Train").AddComponent<NewTramMovement>();
            train.S2 = track;
            train.acceleration = 50;
        };
        Engine.Load("track");
        Engine.Run(10);

        // acc = 50 / 5 = 10 units a second, taken up as speed from the second tick on.
        Assert.Equal(10, train.speed);
        Assert.Equal(10 * 0.02f * 499, train.distanceTravelled, 2);
        Assert.Equal(new Vector3(train.distanceTravelled, 1.75f, 0).ToString(), train.transform.position.ToString());
    }
}

/*
 * Tests the PathCreation pieces in SampleScene: a PathFollower on Platform, the PathPlacer that
 * fills Sleepers with copies, the spawner that builds a path and follower per spawn point, and
 * components that only need to be present. Positions are written relative to X (Scenes.StationX).
 * They are compared as Vector3.ToString text, which rounds to two decimals.
 */
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;

public class PathTests : Play
{
    [Fact]
    public void AFollowerFollowsItsPathAndIsReprojectedWhenThePathChanges()
    {
        Do("load SampleScene", "wait 2");
        var platform = At("Platform");
        // After 2 s the platform sits at x X+20, z -14.
        Assert.Equal($"({X + 20:F2}, 0.25, -14.00)", platform.position.ToString());

        // The replacement path is straight along z through the platform's x. One frame after
        // bezierPath is assigned, the platform is at z -14.04, on the new path rather than where
        // the old path would carry it.
        var start = Obj("start", new Vector3(X + 20, 0.25f, -12));
        var end = Obj("end", new Vector3(X + 20, 0.25f, -30));
        Get<PathCreator>("PlatformPath").bezierPath = new BezierPath(new[] { start, end }, false, PathSpace.xyz);
        Do("wait 0.02");
        Assert.Equal(-14.04f, platform.position.z, 2);
    }

    /// <summary>
    /// Only the transform is used, as an anchor point for BezierPath.
    /// </summary>
    static Transform Obj(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    [Theory]
    [InlineData("Stop", -20)]
    [InlineData("Loop", -14)]
    [InlineData("Reverse", -16)]
    public void AFollowerPastTheEndDoesWhatItsInstructionSays(string instruction, float z)
    {
        // The load and the 7 s wait are the same in every case. Only the end-of-path instruction
        // differs, so each mode shows up as its own final z: -20, -14 or -16.
        Do("load SampleScene", $"set Platform endOfPathInstruction {instruction}", "wait 7");
        Assert.Equal(z, At("Platform").position.z, 1);
    }

    [Fact]
    public void ThePlacerPlacesCopiesAlongThePathAndClearsThemFirst()
    {
        Do("load SampleScene", "click PathPlacer TriggerUpdate");
        var holder = At("Sleepers");
        // 10 copies, the second at z -30.
        Assert.Equal(10, holder.childCount);
        Assert.Equal($"({X - 37:F2}, 0.00, -30.00)", holder.GetChild(1).position.ToString());

        // The count stays at 10 on a second update, so earlier copies are removed before new ones
        // are placed.
        Do("click PathPlacer TriggerUpdate");
        Assert.Equal(10, holder.childCount);

        // A spacing of 0 is raised to 0.1, which gives 300 or 301 copies along the path.
        Do("set PathPlacer spacing 0", "click PathPlacer TriggerUpdate");
        Assert.Equal(0.1f, Get<PathPlacer>("PathPlacer").spacing);
        Assert.InRange(holder.childCount, 300, 301);
    }

    [Fact]
    public void TheSpawnerSpawnsAPathWithAFollowerAtEachSpawnPoint()
    {
        Do("load SampleScene", "wait 1");
        // Spawned objects are found by Unity's "(Clone)" name suffix.
        var paths = Engine.Objects.Where(o => o.name == "PathPrefab(Clone)").ToList();
        Assert.Equal(new[] { At("SpawnPoint1"), At("SpawnPoint2") }, paths.Select(p => p.transform.parent));
        var followers = Engine.Objects.Where(o => o.name == "FollowerPrefab(Clone)").Select(o => o.GetComponent<PathFollower>()).ToList();
        // Followers and paths pair up in order: follower n follows path n.
        Assert.Equal(paths.Select(p => p.GetComponent<PathCreator>()), followers.Select(f => f.pathCreator));
        Assert.Equal($"({X + 35:F2}, 0.00, -30.00)", followers[0].transform.position.ToString());
        Assert.Equal($"({X + 35:F2}, 0.00, -35.00)", followers[1].transform.position.ToString());
    }

    [Fact]
    public void TheEmptyComponentsSitOnTheirObjectsAndNothingBreaks()
    {
        // Nothing is asserted beyond presence. Play.Dispose still fails the test if any of these
        // scripts threw during the 5 s.
        Do("load SampleScene", "click Respawn ProvodnikDolzn", "wait 5");
        Assert.NotNull(Get<DveriNaF>("Door"));
        Assert.NotNull(Get<DveriNaF1>("Door"));
        Assert.NotNull(Get<VzaimpdeistvieNaF>("InteractObject"));
        Assert.NotNull(Get<VzaimpdeistvieNaF1>("InteractObject"));
        Assert.NotNull(Get<Hierarc>("Hierarc"));
        Assert.NotNull(Get<kran395>("Pult"));
        Assert.NotNull(Get<SC_FPSController>("Player"));
        Assert.NotNull(Get<Train>("Train"));
    }
}

/*
 * Builds a camera carrying a tk2dCamera zoom and one of the two follow components, aims it at an
 * object named Target, steps the engine and checks the position it reaches. MakeCamera resets the
 * engine with a temporary data folder before building, and the tests later look the target up by
 * name to move it.
 */
using System.IO;
using Assets.Scripts.Controllers.Game;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CameraTests
{
    private static GameObject MakeCamera(Vector3 position, float zoom, Vector3 target, bool second)
    {
        Engine.Reset(Path.Combine(Path.GetTempPath(), "camera-tests"));
        var targetGo = new GameObject("Target");
        targetGo.transform.position = target;
        var cam = new GameObject("Camera");
        cam.transform.position = position;
        cam.AddComponent<tk2dCamera>().ZoomFactor = zoom;
        // second selects CameraUpdater2, otherwise CameraUpdater3; both get the same target.
        if (second)
        {
            cam.AddComponent<CameraUpdater2>().FollowTarget = targetGo;
        }
        else
        {
            cam.AddComponent<CameraUpdater3>().FollowTarget = targetGo;
        }

        return cam;
    }

    [Fact]
    public void CameraUpdater2StepsTowardTheTargetAndStaysInsideTheZoomedLevel()
    {
        var cam = MakeCamera(new Vector3(300, 150, -10), 2, new Vector3(400, 200, 0), true);

        Engine.Step();

        // 100 units behind at FollowSpeed 300 moves a third of the way; y is taken at once.
        Assert.Equal(333.33f, cam.transform.position.x, 2);
        Assert.Equal(200f, cam.transform.position.y, 2);
        Assert.Equal(-10f, cam.transform.position.z, 2);

        // The target is moved far beyond the level, so five steps bring both axes to their limits.
        GameObject.Find("Target").transform.position = new Vector3(2000, 2000, 0);
        Engine.Step(5);

        // With zoom 2 the native 320x180 allows x 160..480 and y 90..270.
        Assert.Equal(480f, cam.transform.position.x, 2);
        Assert.Equal(270f, cam.transform.position.y, 2);
    }

    [Fact]
    public void CameraUpdater3PinsXAndScrollsYOnlyOnLevel21()
    {
        var cam = MakeCamera(new Vector3(100, 100, -10), 1, new Vector3(400, 300, 0), false);
        // CameraUpdater3 reads the level number from the GameController singleton.
        GameController.Instance.currentLevelNum = 3;

        Engine.Step();

        // On level 3, x is held at 320 whatever the start (100) or the target's x (400), and y
        // stays at 0 instead of moving toward 300.
        Assert.Equal(320f, cam.transform.position.x, 2);
        Assert.Equal(0f, cam.transform.position.y, 2);

        GameController.Instance.currentLevelNum = 21;
        GameObject.Find("Target").transform.position = new Vector3(400, 900, 0);
        // On level 21, y follows the target upward and stops at 540 with the target at 900, while
        // x stays at 320.
        Engine.Step();

        Assert.Equal(320f, cam.transform.position.x, 2);
        Assert.Equal(540f, cam.transform.position.y, 2);
        // The level number is set back to 0 because the singleton outlives this test.
        GameController.Instance.currentLevelNum = 0;
    }
}

/*
 * Tests that play the main scene and check the cube through its rotation component. Each test gets
 * a freshly loaded scene from the field initializer, since xUnit makes a new instance of the class
 * for every test. Turns are checked by AssertTurn: it records every block's world position, runs
 * the action, and then requires that blocks starting in the layer land where the turn function
 * sends them while all others stay put. R, U and L are quarter turns of a point, with the front
 * taken as negative z.
 */
using System;
using System.Collections.Generic;
using MagicCubeCommon;
using UnityEngine;
using Xunit;

public class CubeTests
{
    private readonly MainScene _scene = MainScene.Load();

    private CubeRotation Play() {
        _scene.Play();
        _scene.Settle();
        return _scene.appManager.GetCubeRotation();
    }

    private static Dictionary<Transform, Vector3> Positions(CubeRotation cube) {
        var positions = new Dictionary<Transform, Vector3>();
        foreach (Transform block in cube.targetCube) {
            positions[block] = block.position;
        }
        return positions;
    }

    /// <summary>
    /// Rounding to whole numbers hides float drift from the quaternion math, so (0.9999, -1.0001,
    /// 0) gives "1 -1 0". Comparing strings makes a failed assert show all three axes.
    /// </summary>
    private static string Rounded(Vector3 p) {
        return (int)Math.Round(p.x) + " " + (int)Math.Round(p.y) + " " + (int)Math.Round(p.z);
    }

    /// <summary>
    /// The blocks in the layer move as turn says, the others stay; gives how many moved.
    /// </summary>
    private static int AssertTurn(CubeRotation cube, Action act, Func<Vector3, bool> inLayer, Func<Vector3, Vector3> turn) {
        // Layer membership is judged by the start positions taken here, not by where blocks end
        // up.
        Dictionary<Transform, Vector3> before = Positions(cube);
        act();
        int moved = 0;
        foreach (var pair in before) {
            bool turned = inLayer(pair.Value);
            Assert.Equal(Rounded(turned ? turn(pair.Value) : pair.Value), Rounded(pair.Key.position));
            // The caller compares this count with the layer's size, so a layer test that picks the
            // wrong blocks is caught as well.
            moved += turned ? 1 : 0;
        }
        return moved;
    }

    // R turns the front up, U the front to the left, L the front down
    private static Vector3 R(Vector3 p) { return new Vector3(p.x, -p.z, p.y); }
    /// <summary>
    /// U sends (0, 0, -1) to (-1, 0, 0), so the front centre moves to the left.
    /// </summary>
    private static Vector3 U(Vector3 p) { return new Vector3(p.z, p.y, -p.x); }
    private static Vector3 L(Vector3 p) { return new Vector3(p.x, p.z, -p.y); }

    [Fact]
    public void PlayStartsOneScrambledCubeWithDragInput() {
        CubeRotation cube = Play();
        Transform skin = cube.targetCube;

        Assert.Equal(27, Positions(cube).Count);
        // Passes if any block's name differs from "Block" plus its rounded position, so a scramble
        // is shown only when block names follow their solved places.
        Assert.Contains(Positions(cube), pair => pair.Key.name != "Block " + Rounded(pair.Value));
        Assert.True(cube.GetComponent<CubeTouchInput>() != null);

        // Starting the challenge again while a cube is in play must reuse the same cube and the
        // same skin.
        _scene.appManager.StartCubeChallenge();
        Assert.Same(cube, _scene.appManager.GetCubeRotation());
        Assert.Same(skin, cube.targetCube);
    }

    [Fact]
    public void StopRemovesTheCubeAndHidesTheBackground() {
        CubeRotation cube = Play();
        Transform skin = cube.targetCube;
        Assert.True(_scene.playCubePage.bgObj.activeSelf);

        _scene.Stop();
        _scene.Settle();

        // Destroyed Unity objects are null only through the overloaded == operator, so
        // Assert.Null, which checks the reference, cannot be used here.
        Assert.True(cube == null && skin == null);
        Assert.Null(_scene.appManager.GetCubeRotation());
        Assert.False(_scene.playCubePage.bgObj.activeSelf);
        Assert.True(UnityEngine.Object.FindObjectOfType<BoxCollider>() == null);
    }

    [Fact]
    public void TurnsMoveExactlyTheirLayers() {
        CubeRotation cube = Play();

        // The turns build on one another, because each AssertTurn reads the positions left by the
        // previous one. M turns the middle slice as L does, wide r turns 18 blocks, and y turns
        // all 27 as U does.
        Assert.Equal(9, AssertTurn(cube, () => cube.RotateByOperation(CubeOperation.R, false), p => p.x > 1, R));
        Assert.Equal(9, AssertTurn(cube, () => cube.RotateByOperation(CubeOperation.M, false), p => Math.Abs(p.x) < 1, L));
        Assert.Equal(18, AssertTurn(cube, () => cube.RotateByOperation(CubeOperation.r, false), p => p.x > -1, R));
        Assert.Equal(27, AssertTurn(cube, () => cube.RotateByOperation(CubeOperation.y, false), p => true, U));
        // F2 followed by its reverse must leave every block where it was, so no block counts as
        // turned.
        Assert.Equal(0, AssertTurn(cube, () => {
            cube.RotateByOperation(CubeOperation.F2, false);
            cube.RotateByReverseOperation(CubeOperation.F2, false);
        }, p => false, U));
    }

    [Fact]
    public void AnAnimatedTurnRefusesAnotherUntilItEnds() {
        CubeRotation cube = Play();
        int finished = 0;
        cube.onRotationFinish.AddListener(() => finished++);

        AssertTurn(cube, () => {
            // Without false the turn is animated, and while it runs a second turn is refused. The
            // U-only layer check shows that D moved nothing.
            Assert.True(cube.RotateByOperation(CubeOperation.U));
            Assert.False(cube.RotateByOperation(CubeOperation.D));
            _scene.RunFrames(10);
            Assert.True(cube.IsRotating());
            // After ten frames the turn has not ended, so the finish event must not have been
            // raised yet.
            Assert.Equal(0, finished);
            _scene.Settle();
        }, p => p.y > 1, U);
        // Settling ends the turn, and the finish event is raised exactly once.
        Assert.Equal(1, finished);
    }

    [Fact]
    public void DraggingTheFrontTopRowRightTurnsTheUpLayerBack() {
        CubeRotation cube = Play();

        AssertTurn(cube, () => {
            // A rightward swipe across the front top row, in screen pixels, turns the U layer the
            // other way, which equals three quarter turns of U.
            _scene.Drag(new Vector2(194, 1071), new Vector2(410, 935));
            _scene.Settle();
        }, p => p.y > 1, p => U(U(U(p))));

        AssertTurn(cube, () => {
            // The same swipe with the mouse, starting from where the touch swipe left the cube,
            // must give the same turn.
            _scene.Drag(new Vector2(194, 1071), new Vector2(410, 935), mouse: true);
            _scene.Settle();
        }, p => p.y > 1, p => U(U(U(p))));
    }

    [Fact]
    public void DebugKeyTurnsItsLayer() {
        CubeRotation cube = Play();

        AssertTurn(cube, () => {
            // The R debug key must turn the same layer as the R operation.
            Input.PressKey(KeyCode.R);
            _scene.Settle();
        }, p => p.x > 1, R);
    }
}

/*
 * Builds the game's scene in code, then drives it frame by frame for a host with no engine. Load
 * destroys the previous scene's root objects and wires a camera, a one-skin database, the app
 * manager, a first page and a hidden play page. Play, Stop and Drag press the scene's buttons or
 * touch the screen. Settle and RunFrames advance EngineLoop in fixed 1/60 s steps, so scripts only
 * react after these calls run frames.
 */
using System;
using Fancy.UINavigation;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scene, built in code and started as the engine would load it; art is left blank.
/// </summary>
public class MainScene
{
    /// <summary>
    /// The float literal keeps the division fractional; an integer 1/60 would be 0 and freeze every
    /// timed script.
    /// </summary>
    public const float FrameTime = 1.0f / 60;

    public AppManager appManager;
    public UIPageBehaviour playPage;
    public UIPlayCubePage playCubePage;

    public static MainScene Load() {
        // This comes first because LoadScene destroys root objects that are neither prefabs nor
        // kept on load; objects built before it would be removed.
        SceneManager.LoadScene("Main");
        var scene = new MainScene();

        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(10, 10, -10);
        // 35.26 is atan(1/√2) in degrees, the downward angle of the diagonal from (10,10,-10) to
        // the origin, and -45 turns the view toward it.
        camera.transform.eulerAngles = new Vector3(35.26f, -45, 0);

        var database = ScriptableObject.CreateInstance<Database>();
        database.skins = new[] {
            new CubeSkinData { id = "classic", remark = "Blank blocks", skinPrefab = CreateSkinPrefab(), initAngles = Vector3.zero }
        };
        scene.appManager = new GameObject("App Manager").AddComponent<AppManager>();
        scene.appManager.database = database;
        scene.appManager.skinId = "classic";
        scene.appManager.cubeFramesPrefab = CreateCubeFramePrefab();

        new GameObject("Debug Manager").AddComponent<DebugManager>();

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var firstPage = new GameObject("First Page");
        firstPage.transform.SetParent(canvas.transform, false);
        firstPage.AddComponent<UIFirstPage>();

        var playPage = new GameObject("Play Page");
        // Scripts added to an inactive object are not awoken, so the play page's scripts wait for
        // the SetActive(true) that Show performs.
        playPage.SetActive(false);
        playPage.transform.SetParent(canvas.transform, false);
        scene.playPage = playPage.AddComponent<UIPageBehaviour>();
        // The default fade runs alpha 0 to 1. The second instance is set to run it back to 1 to 0.
        scene.playPage.showAnimation = playPage.AddComponent<UIFadeAnimation>();
        UIFadeAnimation fadeOut = playPage.AddComponent<UIFadeAnimation>();
        fadeOut.startAlpha = 1;
        fadeOut.endAlpha = 0;
        scene.playPage.hideAnimation = fadeOut;
        var background = new GameObject("Background");
        background.SetActive(false);
        background.transform.SetParent(playPage.transform, false);
        scene.playCubePage = playPage.AddComponent<UIPlayCubePage>();
        scene.playCubePage.bgObj = background;
        scene.playCubePage.appManager = scene.appManager;
        // The 30 frames settle the first page's scripts before anyone presses a button.
        scene.Settle();
        return scene;
    }

    /// <summary>
    /// 27 blocks at -2, 0 and 2 on each axis, named by their home positions.
    /// </summary>
    private static GameObject CreateSkinPrefab() {
        // isPrefab is set before any block is added, so neither the blocks nor their colliders go
        // live or take raycasts until the skin is instantiated.
        var skin = new GameObject("Cube Skin") { isPrefab = true };
        // Steps of 2 from -2 to 2 give 3 values per axis, 27 blocks in all. Their 2-unit boxes
        // touch, so the cube spans -3 to 3.
        for (int x = -2; x <= 2; x += 2) {
            for (int y = -2; y <= 2; y += 2) {
                for (int z = -2; z <= 2; z += 2) {
                    var block = new GameObject("Block " + x + " " + y + " " + z);
                    block.layer = Layers.Cube;
                    block.transform.SetParent(skin.transform, false);
                    block.transform.localPosition = new Vector3(x, y, z);
                    block.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
                }
            }
        }
        return skin;
    }

    /// <summary>
    /// Each layer box holds the pivots of exactly one layer's blocks.
    /// </summary>
    private static GameObject CreateCubeFramePrefab() {
        var frame = new GameObject("Cube Frame") { isPrefab = true };
        CubeRotation rotation = frame.AddComponent<CubeRotation>();
        rotation.rotationCenter = new GameObject("Rotation Center").transform;
        rotation.rotationCenter.SetParent(frame.transform, false);

        // A box is 1 unit thick across its axis. Centred at y=2, the Up box covers y 1.5 to 2.5,
        // which takes the pivots at y=2 but not those at y=0.
        var xLayer = new Vector3(1, 6, 6);
        var yLayer = new Vector3(6, 1, 6);
        var zLayer = new Vector3(6, 6, 1);
        rotation.upLayerBox = CreateLayerBox(frame, "Up", new Vector3(0, 2, 0), yLayer);
        rotation.equatorLayerBox = CreateLayerBox(frame, "Equator", new Vector3(0, 0, 0), yLayer);
        rotation.downLayerBox = CreateLayerBox(frame, "Down", new Vector3(0, -2, 0), yLayer);
        rotation.frontLayerBox = CreateLayerBox(frame, "Front", new Vector3(0, 0, -2), zLayer);
        rotation.standingLayerBox = CreateLayerBox(frame, "Standing", new Vector3(0, 0, 0), zLayer);
        rotation.backLayerBox = CreateLayerBox(frame, "Back", new Vector3(0, 0, 2), zLayer);
        rotation.leftLayerBox = CreateLayerBox(frame, "Left", new Vector3(-2, 0, 0), xLayer);
        rotation.middleLayerBox = CreateLayerBox(frame, "Middle", new Vector3(0, 0, 0), xLayer);
        rotation.rightLayerBox = CreateLayerBox(frame, "Right", new Vector3(2, 0, 0), xLayer);
        return frame;
    }

    private static BoxCollider CreateLayerBox(GameObject frame, string name, Vector3 center, Vector3 size) {
        var box = new GameObject(name + " Layer Box");
        box.transform.SetParent(frame.transform, false);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.center = center;
        collider.size = size;
        return collider;
    }

    /// <summary>
    /// The Play button: the play page comes up and a challenge starts.
    /// </summary>
    public void Play() {
        playPage.SwitchToThisPage();
        playCubePage.StartPlayingCube();
    }

    /// <summary>
    /// The Back button: back to the first page, and the challenge ends.
    /// </summary>
    public void Stop() {
        playPage.GoBack();
        playCubePage.StopPlayingCube();
    }

    /// <summary>
    /// Runs frames until the page transition and any turn have ended.
    /// </summary>
    public void Settle() {
        // 30 frames are 0.5 s, twice the fade's default 0.25 s duration.
        RunFrames(30);
        CubeRotation cube = appManager.GetCubeRotation();
        // With no cube there is no turn to wait for, so only the 30 frames run.
        while (cube != null && cube.IsRotating()) {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    public void RunFrames(int count) {
        for (int i = 0; i < count; ++i) {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// A finger, or the mouse where no touch is active, goes down at one screen point, moves to
    /// another and is lifted, a frame each.
    /// </summary>
    public void Drag(Vector2 from, Vector2 to, bool mouse = false) {
        // Each call replaces the pointer state for the next frame. Mouse mode makes Input.GetTouch
        // throw, so scripts see only the mouse.
        Action<Vector2?> press = mouse ? Input.SetMouse : Input.SetTouch;
        press(from);
        EngineLoop.RunFrame(FrameTime);
        press(to);
        EngineLoop.RunFrame(FrameTime);
        // Null marks the release; the first press and this release each show up as button-down and
        // button-up for exactly one frame, because EndFrame clears them.
        press(null);
        EngineLoop.RunFrame(FrameTime);
    }
}

/*
 * Runs one cube session at a time: StartCubeChallenge spawns the skin and a frame prefab at the
 * origin, gives the skin's blocks to the frame's CubeRotation, scrambles them instantly and adds
 * touch input, and EndCubeChallenge destroys both objects. Start indexes the skin database before
 * any session looks up skinId.
 */
using UnityEngine;

public class AppManager : MonoBehaviour
{
    public Database database;
    public string skinId;
    public GameObject cubeFramesPrefab;

    private GameObject _cubeSkin;
    private CubeRotation _cubeRotation;

    public void StartCubeChallenge() {
        if (_cubeSkin) {
            Debug.LogError("Cube skin GameObject already exists!");
            return;
        }
        CubeSkinData skinData = database.GetSkinData(skinId);
        _cubeSkin = GameObject.Instantiate(skinData.skinPrefab, Vector3.zero, Quaternion.identity);
        _cubeSkin.transform.eulerAngles = skinData.initAngles;

        if (_cubeRotation) {
            Debug.LogError("CubeRotation already exists!");
            return;
        }
        GameObject cubeFrame = GameObject.Instantiate(cubeFramesPrefab, Vector3.zero, Quaternion.identity);
        _cubeRotation = cubeFrame.GetComponent<CubeRotation>();
        _cubeRotation.ControlMagicCube(_cubeSkin, animationTime: 0.25f);
        // Shuffle needs the blocks that ControlMagicCube has just collected from the skin.
        _cubeRotation.Shuffle();

        cubeFrame.AddComponent<CubeTouchInput>();
    }

    public void EndCubeChallenge() {
        if (_cubeSkin) {
            GameObject.Destroy(_cubeSkin);
            // Destroy only takes effect at frame end, so clearing the field at once lets a new
            // session start in the same frame.
            _cubeSkin = null;
        }

        if (_cubeRotation) {
            GameObject.Destroy(_cubeRotation.gameObject);
            _cubeRotation = null;
        }
    }

    public CubeRotation GetCubeRotation() {
        return _cubeRotation;
    }

    private void Start() {
        database.LoadAllData();
    }
}

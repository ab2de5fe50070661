/*
 * Button handlers that show or hide the background and start or end AppManager's cube session.
 */
using UnityEngine;

public class UIPlayCubePage : MonoBehaviour
{
    public GameObject bgObj;
    public AppManager appManager;

    public void StartPlayingCube() {
        bgObj.SetActive(true);
        appManager.StartCubeChallenge();
    }

    public void StopPlayingCube() {
        bgObj.SetActive(false);
        appManager.EndCubeChallenge();
    }
}

/*
 * Maps keyboard keys to animated cube turns for testing. Each key starts the operation with the
 * same letter, and X, Y and Z fall past TwoLayerEnd, so they turn the whole cube.
 */
using UnityEngine;
using MagicCubeCommon;

public class DebugManager : MonoBehaviour {
	private AppManager _appManager;
	private AppManager GetAppManager() {
		if (_appManager == null) {
			// The search repeats only while no AppManager has been found, after which the result
			// is cached.
			_appManager = FindObjectOfType<AppManager>();
		}
		return _appManager;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.U)) {
			// GetCubeRotation is null outside a session. While a turn animates, RotateByOperation
			// returns false, so only the first key pressed in a frame takes effect.
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.U);
		}

		if (Input.GetKeyDown(KeyCode.D)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.D);
		}

		if (Input.GetKeyDown(KeyCode.F)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.F);
		}

		if (Input.GetKeyDown(KeyCode.B)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.B);
		}

		if (Input.GetKeyDown(KeyCode.L)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.L);
		}

		if (Input.GetKeyDown(KeyCode.R)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.R);
		}

		if (Input.GetKeyDown(KeyCode.M)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.M);
		}

		if (Input.GetKeyDown(KeyCode.E)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.E);
		}

		if (Input.GetKeyDown(KeyCode.S)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.S);
		}

		if (Input.GetKeyDown(KeyCode.X)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.x);
		}

		if (Input.GetKeyDown(KeyCode.Y)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.y);
		}

		if (Input.GetKeyDown(KeyCode.Z)) {
			GetAppManager().GetCubeRotation().RotateByOperation(CubeOperation.z);
		}	
	}
}

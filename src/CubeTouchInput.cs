/*
 * Turns a mouse drag across the cube into one layer turn. A press that hits the cube layer records
 * the world hit point. While the button is held, and once the cursor has moved far enough and
 * still hits the cube, the world difference between the two hit points picks a drag axis and the
 * start point picks the face and the layer. Each gesture issues at most one turn, and the
 * thresholds are world coordinates, which fits a cube that AppManager places at the origin.
 */
using UnityEngine;
using MagicCubeCommon;

public class CubeTouchInput : MonoBehaviour
{
    // Squared screen pixels
    public const float TRIGGER_SQR_DISTANCE = 100;
    public const float RAYCAST_DISTANCE = 30.0f;
    /// <summary>
    /// This is the world distance a drag must cover along one axis before it counts as a move.
    /// </summary>
    public const float PAN_DISTANCE = 1.0f;
    /// <summary>
    /// A start coordinate beyond this value on an axis marks the hit as lying on that outer face.
    /// </summary>
    public const float EDGE_BLOCK_SAFE_POSITION = 2.9f;
    /// <summary>
    /// A start coordinate within ±0.9 on the layer axis selects the middle layer, and one beyond it
    /// selects the outer layer on that side.
    /// </summary>
    public const float CENTER_BLOCK_SAFE_POSITION = 0.9f;

    /// <summary>
    /// Stays true from a press that hit the cube until a turn is issued or the button is released.
    /// </summary>
    private bool _touchStarted;
    private Vector2 _touchStartPosition;
    private Vector3 _startHitPoint;

    private Camera _camera;
    private CubeRotation _cubeRotation;

    private void Start() {
        _camera = Camera.main;
        // Needs a CubeRotation on the same object, which holds because AppManager adds this
        // component to the frame that carries it.
        _cubeRotation = GetComponent<CubeRotation>();
    }

    private void Update() {
        if (!_touchStarted) {
            // Yet to begin touch
            if (Input.GetMouseButtonDown(0)) {
                // Stored so the screen threshold is measured from the press.
                _touchStartPosition = Input.mousePosition;
                
                Ray ray = _camera.ScreenPointToRay(_touchStartPosition);
                // A press that misses the cube is ignored, and only the next press can start a
                // gesture.
                if (Physics.Raycast(ray, out var hitInfo, RAYCAST_DISTANCE, Layers.Masks.CubeMask)) {
                    _touchStarted = true;
                    _startHitPoint = hitInfo.point;
                }
            }
        } else {
            // Already touched once
            if (Input.GetMouseButtonUp(0)) {
                // Reset touch status
                _touchStarted = false;
            } else {
                Vector2 currentTouchPosition = Input.mousePosition;
                Vector2 screenDelta = currentTouchPosition - _touchStartPosition;
                
                Ray ray = _camera.ScreenPointToRay(currentTouchPosition);
                // The 10-pixel screen threshold (the square root of 100) filters out jitter, and
                // the second raycast requires the cursor to still be over the cube.
                if (screenDelta.sqrMagnitude > TRIGGER_SQR_DISTANCE && Physics.Raycast(ray, out var hitInfo, RAYCAST_DISTANCE, Layers.Masks.CubeMask)) {
                    // Cleared before the move is chosen, so the gesture ends whether or not a turn
                    // is issued; a false result from RotateByOperation during an animation is also
                    // ignored.
                    _touchStarted = false;
                    
                    // Axes are tested in the order x, y, z, so a diagonal drag that exceeds
                    // PAN_DISTANCE on several axes resolves to the first of them.
                    Vector3 worldDelta = hitInfo.point - _startHitPoint;
                    if (worldDelta.x > PAN_DISTANCE) {
                        // For a drag along x, a start on the top face (y above 2.9) turns a layer
                        // chosen by z, and a start on the front face (z below -2.9) turns a layer
                        // chosen by y. The top face is tested first, so a start on the top-front
                        // edge counts as top, and starts on any other face issue nothing.
                        if (_startHitPoint.y > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.z < -CENTER_BLOCK_SAFE_POSITION) {
                                // For example, a start at (0.2, 3.0, -1.5) with worldDelta.x = 1.4
                                // is on the top face with z below -0.9, so it gives F.
                                _cubeRotation.RotateByOperation(CubeOperation.F);
                            } else if (_startHitPoint.z > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Bi);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.S);
                            }
                        } else if (_startHitPoint.z < -EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.y > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Ui);
                            } else if (_startHitPoint.y < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.D);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.E);
                            }
                        }
                    } else if (worldDelta.x < -PAN_DISTANCE) {
                        if (_startHitPoint.y > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.z < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Fi);
                            } else if (_startHitPoint.z > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.B);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Si);
                            }
                        } else if (_startHitPoint.z < -EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.y > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.U);
                            } else if (_startHitPoint.y < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Di);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Ei);
                            }
                        }
                    } else if (worldDelta.y > PAN_DISTANCE) {
                        if (_startHitPoint.x > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.z < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Fi);
                            } else if (_startHitPoint.z > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.B);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Si);
                            }
                        } else if (_startHitPoint.z < -EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.x > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.R);
                            } else if (_startHitPoint.x < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Li);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Mi);
                            }
                        }
                    } else if (worldDelta.y < -PAN_DISTANCE) {
                        if (_startHitPoint.x > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.z < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.F);
                            } else if (_startHitPoint.z > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Bi);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.S);
                            }
                        } else if (_startHitPoint.z < -EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.x > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Ri);
                            } else if (_startHitPoint.x < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.L);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.M);
                            }
                        }
                    } else if (worldDelta.z > PAN_DISTANCE) {
                        if (_startHitPoint.x > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.y > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Ui);
                            } else if (_startHitPoint.y < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.D);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.E);
                            }
                        } else if (_startHitPoint.y > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.x > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.R);
                            } else if (_startHitPoint.x < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Li);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Mi);
                            }
                        }
                    } else if (worldDelta.z < -PAN_DISTANCE) {
                        if (_startHitPoint.x > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.y > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.U);
                            } else if (_startHitPoint.y < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Di);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.Ei);
                            }
                        } else if (_startHitPoint.y > EDGE_BLOCK_SAFE_POSITION) {
                            if (_startHitPoint.x > CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.Ri);
                            } else if (_startHitPoint.x < -CENTER_BLOCK_SAFE_POSITION) {
                                _cubeRotation.RotateByOperation(CubeOperation.L);
                            } else {
                                _cubeRotation.RotateByOperation(CubeOperation.M);
                            }
                        }
                    } else {
                        // No axis passed PAN_DISTANCE, so tracking resumes, and a later frame can
                        // still trigger a turn from the same start point.
                        _touchStarted = true;
                    }
                }
            }
        }
    }
}

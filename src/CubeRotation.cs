/*
 * Turns layers of a cube by reparenting the chosen blocks under a pivot transform and rotating
 * that pivot. An operation value selects blocks through one or two layer trigger boxes, or takes
 * all of them, and a lookup table gives the end angle and the axis. RotateByOperation either snaps
 * to the end state at once or starts an animation that Update advances each frame. Either way,
 * FinishRotation hands the blocks back to the cube and raises onRotationFinish, and only one turn
 * runs at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MagicCubeCommon;

public class CubeRotation : MonoBehaviour
{
    /// <summary>
    /// Operation values come in groups of four: values below OneLayerEnd turn one layer, values
    /// from OneLayerEnd up to TwoLayerEnd turn two adjacent layers, and the rest turn the whole
    /// cube.
    /// </summary>
    private const CubeOperation OneLayerEnd = CubeOperation.S + 4;
    private const CubeOperation TwoLayerEnd = CubeOperation.x;
    private const CubeOperation OperationEnd = CubeOperation.z + 4;

    public Transform targetCube;
    public Transform rotationCenter;
    public float animationTime = 1.0f;

    [Space(10)]
    public BoxCollider upLayerBox;
    public BoxCollider equatorLayerBox;
    public BoxCollider downLayerBox;
    public BoxCollider frontLayerBox;
    public BoxCollider standingLayerBox;
    public BoxCollider backLayerBox;
    public BoxCollider leftLayerBox;
    public BoxCollider middleLayerBox;
    public BoxCollider rightLayerBox;
    
    public UnityEvent onRotationFinish;

    private List<Transform> _allBlocks = new List<Transform>(27);
    /// <summary>
    /// Holds the blocks currently parented to rotationCenter; SetupRotation fills it and
    /// FinishRotation empties it.
    /// </summary>
    private List<Transform> _rotatingBlocks = new List<Transform>(27);
    private bool _rotating = false;

    /// <summary>
    /// Only the component at _rotatingAngleIndex moves during a turn, going from 0 toward
    /// _rotationEndAngle.
    /// </summary>
    private Vector3 _eulerAngles = Vector3.zero;
    private float _rotationEndAngle;
    private float _rotationElapseTime = 0.0f;
    private int _rotatingAngleIndex = 0;

    public void ControlMagicCube(GameObject magicCube, float animationTime = 0.25f) {
        targetCube = magicCube.transform;
        _allBlocks.Clear();
        foreach (Transform block in targetCube) {
            _allBlocks.Add(block);
        }

        transform.position = targetCube.position;
        this.animationTime = animationTime;
    }

    public void Shuffle() {
        var shuffleQueue = new ShuffleQueue<CubeOperation>();
        shuffleQueue.Add(CubeOperation.R, 2);
        shuffleQueue.Add(CubeOperation.Ri, 2);
        shuffleQueue.Add(CubeOperation.U, 2);
        shuffleQueue.Add(CubeOperation.Ui, 2);
        shuffleQueue.Add(CubeOperation.F, 2);
        shuffleQueue.Add(CubeOperation.Fi, 2);
        shuffleQueue.Add(CubeOperation.L, 2);
        shuffleQueue.Add(CubeOperation.Li, 2);
        shuffleQueue.Add(CubeOperation.D, 2);
        shuffleQueue.Add(CubeOperation.Di, 2);
        shuffleQueue.Add(CubeOperation.B, 2);
        shuffleQueue.Add(CubeOperation.Bi, 2);

        // Twelve draws from the 24 entries use each face move at most twice.
        for (int i = 0; i < 12; ++i) {
            // Non-animated turns finish immediately, so _rotating is already false for the next
            // draw, and onRotationFinish fires once for each scramble move.
            RotateByOperation(shuffleQueue.GetNext(), false);
        }
    }

    public bool IsRotating() {
        return _rotating;
    }

    public bool RotateByOperation(CubeOperation operation, bool animated = true) {
        // While a turn is animating, any new one is rejected with false.
        if (_rotating) {
            return false;
        }

        SetupRotation(operation);

        if (animated) {
            BeginRotation();
        } else {
            FinishRotation();
        }

        return true;
    }

    public bool RotateByReverseOperation(CubeOperation operation, bool animated = true) {
        int value = (int)operation;
        // Within each group of four, offsets 0 and 2 are inverses, and so are offsets 1 and 3,
        // which matches the ±90 and ±180 angle table. For example, value 5 (offset 1) becomes 7,
        // and value 6 (offset 2) becomes 4.
        int reversed = (value % 4) <= 1 ? (value + 2) : (value - 2);
        return RotateByOperation((CubeOperation)reversed, animated);
    }

    public void FinishRotation() {
        // Forcing the end angle removes whatever the last interpolated frame left over, so blocks
        // land exactly on a quarter turn or a half turn.
        _eulerAngles[_rotatingAngleIndex] = _rotationEndAngle;
        rotationCenter.localRotation = Quaternion.Euler(_eulerAngles);
        // Blocks are reparented while the pivot still holds the end rotation, and Transform.parent
        // keeps their world pose. Resetting the pivot afterwards therefore leaves the blocks
        // turned and the pivot at zero for the next turn.
        ClearRotatingBlocks();
        rotationCenter.localRotation = Quaternion.identity;

        _rotating = false;

        if (onRotationFinish != null) {
            onRotationFinish.Invoke();
        }
    }

    public float GetRotationTime() {
        return animationTime;
    }

    private void BeginRotation() {
        _rotating = true;
        _rotationElapseTime = 0.0f;
    }

    private void SetupRotation(CubeOperation operation) {
        // Layer membership comes from the blocks' current positions, so it reflects every earlier
        // turn.
        if (operation < OneLayerEnd) {
            BoxCollider layerBox = GetOneLayerBox(operation);
            if (layerBox != null) {
                PrepareRotatingFaceBlocksInBox(layerBox);
            } else {
                Debug.LogError("Failed to get one layer box.");
                return;
            }
        } else if (operation < TwoLayerEnd) {
            BoxCollider box0;
            BoxCollider box1;
            if (GetTwoLayerBoxes(operation, out box0, out box1)) {
                PrepareRotatingFaceBlocksInBox(box0);
                PrepareRotatingFaceBlocksInBox(box1);
            } else {
                Debug.LogError("Failed to get two layer boxes.");
                return;
            }
        } else {
            PrepareRotatingAllBlocks();
        }
        
        foreach (Transform block in _rotatingBlocks) {
            block.parent = rotationCenter;
        }

        SetupRotationEulerValues(operation);
    }

    private void PrepareRotatingFaceBlocksInBox(BoxCollider box) {
        foreach (Transform block in targetCube) {
            if (IsPointInOBB(block.position, box)) {
                _rotatingBlocks.Add(block);
            }
        }
    }

    private void PrepareRotatingAllBlocks() {
        foreach (Transform block in targetCube) {
            _rotatingBlocks.Add(block);
        }
    }

    private void ClearRotatingBlocks() {
        foreach (Transform block in _rotatingBlocks) {
            block.parent = targetCube;
        }
        
        _rotatingBlocks.Clear();
    }

    private BoxCollider GetOneLayerBox(CubeOperation operation) {
        // Each group spans four values, so the next group's first value bounds the current one.
        // For example, any value from U up to just before F selects upLayerBox.
        if (operation < CubeOperation.U) {
            return rightLayerBox;
        } else if (operation < CubeOperation.F) {
            return upLayerBox;
        } else if (operation < CubeOperation.L) {
            return frontLayerBox;
        } else if (operation < CubeOperation.D) {
            return leftLayerBox;
        } else if (operation < CubeOperation.B) {
            return downLayerBox;
        } else if (operation < CubeOperation.M) {
            return backLayerBox;
        } else if (operation < CubeOperation.E) {
            return middleLayerBox;
        } else if (operation < CubeOperation.S) {
            return equatorLayerBox;
        } else if (operation < OneLayerEnd) {
            return standingLayerBox;
        }
        return null;
    }

    private bool GetTwoLayerBoxes(CubeOperation operation, out BoxCollider box0, out BoxCollider box1) {
        if (operation >= OneLayerEnd && operation < TwoLayerEnd) {
            // Each wide turn pairs a face layer with its adjacent middle layer, and f - 4 and d +
            // 4 mark the group boundaries on either side of f and d.
            if (operation < CubeOperation.f - 4) {
                box0 = rightLayerBox;
                box1 = middleLayerBox;
                return true;
            } else if (operation < CubeOperation.f) {
                box0 = upLayerBox;
                box1 = equatorLayerBox;
                return true;
            } else if (operation < CubeOperation.l) {
                box0 = frontLayerBox;
                box1 = standingLayerBox;
                return true;
            } else if (operation < CubeOperation.d) {
                box0 = leftLayerBox;
                box1 = middleLayerBox;
                return true;
            } else if (operation < CubeOperation.d + 4) {
                box0 = downLayerBox;
                box1 = equatorLayerBox;
                return true;
            } else if (operation < TwoLayerEnd) {
                box0 = backLayerBox;
                box1 = standingLayerBox;
                return true;
            }
        }

        box0 = null;
        box1 = null;
        return false;
    }

    private void SetupRotationEulerValues(CubeOperation operation) {
        _eulerAngles = Vector3.zero;
        int value = (int)operation;
        // The group index modulo 3 picks the axis, so the groups cycle through x, y and z. For
        // example, value 9 lies in group 2 and turns around z (index 2).
        _rotationEndAngle = s_angleLookUp[value];
        int groupIndex = value / 4;
        _rotatingAngleIndex = groupIndex % 3;
    }

    private static float[] s_angleLookUp;
    /// <summary>
    /// Fills four slots per group, starting at R. Each group's offsets get +90, +180, -90 and -180
    /// times the group's sign, and the groups listed below take the negated sign.
    /// </summary>
    private void BuildAngleLookUpTable() {
        s_angleLookUp = new float[(int)OperationEnd];
        for (CubeOperation i = CubeOperation.R; i < OperationEnd; i += 4) {
            float sign;
            if (i == CubeOperation.F || i == CubeOperation.L || i == CubeOperation.D || 
                    i == CubeOperation.f || i == CubeOperation.l || i == CubeOperation.d || 
                    i == CubeOperation.M || i == CubeOperation.E || i == CubeOperation.S || 
                    i == CubeOperation.z) {
                sign = -1.0f;
            } else {
                sign = 1.0f;
            }

            int ord = (int)i;
            s_angleLookUp[ord]     = 90.0f * sign;
            s_angleLookUp[ord + 1] = 180.0f * sign;
            s_angleLookUp[ord + 2] = -90.0f * sign;
            s_angleLookUp[ord + 3] = -180.0f * sign;
        }
    }

    private void Awake() {
        // The table is static, so it is built once and shared by every instance.
        if (s_angleLookUp == null) {
            BuildAngleLookUpTable();
        }
    }

    private void Update() {
        // The turn snaps to its end once the elapsed time reaches animationTime, and before that
        // the angle is interpolated linearly. For example, 0.1 s into a 0.25 s turn toward 90
        // gives 36 degrees.
        if (_rotating && rotationCenter != null) {
            _rotationElapseTime += Time.deltaTime;
            if (_rotationElapseTime >= animationTime) {
                FinishRotation();
            } else {
                float angle = Mathf.Lerp(0, _rotationEndAngle, _rotationElapseTime / animationTime);
                _eulerAngles[_rotatingAngleIndex] = angle;
                rotationCenter.localRotation = Quaternion.Euler(_eulerAngles);
            }
        }
    }

    private static bool IsPointInOBB(Vector3 point, BoxCollider box) {
        // The point is moved into the box's local space, so the box's rotation and scale are
        // honoured and size is compared in local units. The bounds are exclusive, so a point
        // exactly on a face counts as outside.
        point = box.transform.InverseTransformPoint(point) - box.center;

        float halfX = (box.size.x * 0.5f);
        float halfY = (box.size.y * 0.5f);
        float halfZ = (box.size.z * 0.5f);
        
        return (point.x < halfX && point.x > -halfX && point.y < halfY && point.y > -halfY && point.z < halfZ && point.z > -halfZ);
    }
}

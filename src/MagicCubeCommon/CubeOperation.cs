using System;
using UnityEngine;

namespace MagicCubeCommon
{
    /// <summary>
    /// CubeOperation（方块操作）：定义所有支持的魔方操作。
    /// 命名规则：
    /// - 2 表示“旋转 180 度”
    /// - i 表示“逆时针”
    /// 操作说明：
    /// - R / U / F / L / D / B：基础层的旋转操作
    /// - M / E / S：中间层操作
    /// - r / u / f / l / d / b：外部层旋转
    /// - x / y / z：整体旋转操作
    /// </summary>
    [Serializable]
    public enum CubeOperation
    {
        // Members take implicit values from 0 in steps of one, and these numbers are the stored
        // codes. Inserting or reordering a member shifts every later code and changes the meaning
        // of saved sequences.
        // Each group holds four variants in the same order, so value % 4 gives 0 turn, 1 half, 2
        // inverse, 3 inverse half, and value / 4 gives the group. For example, Ui is 6.

        #region 基础层操作（右 / 上 / 前 / 左 / 下 / 后）
        // 右层（R = Right，2=180 度，i=逆时针）
        R,
        R2,
        Ri,
        Ri2,

        // 上层（U = Up，2=180 度，i=逆时针）
        U,
        U2,
        Ui,
        Ui2,

        // 前层（F = Front，2=180 度，i=逆时针）
        F,
        F2,
        Fi,
        Fi2,

        // 左层（L = Left，2=180 度，i=逆时针）
        L,
        L2,
        Li,
        Li2,

        // 下层（D = Down，2=180 度，i=逆时针）
        D,
        D2,
        Di,
        Di2,

        // 后层（B = Back，2=180 度，i=逆时针）
        B,
        B2,
        Bi,
        Bi2,
        #endregion

        #region 中间层操作
        // 中间层（M，2=180 度，i=逆时针）
        M,
        M2,
        Mi,
        Mi2,

        // 中间层（E，2=180 度，i=逆时针）
        E,
        E2,
        Ei,
        Ei2,

        // 中间层（S，2=180 度，i=逆时针）
        S,
        S2,
        Si,
        Si2,
        #endregion

        #region 外部层操作
        // 右侧外部层旋转（r，2=180 度，i=逆时针）
        r,
        r2,
        ri,
        ri2,

        // 上侧外部层旋转（u，2=180 度，i=逆时针）
        u,
        u2,
        ui,
        ui2,

        // 前侧外部层旋转（f，2=180 度，i=逆时针）
        f,
        f2,
        fi,
        fi2,

        // 左侧外部层旋转（l，2=180 度，i=逆时针）
        l,
        l2,
        li,
        li2,

        // 下侧外部层旋转（d，2=180 度，i=逆时针）
        d,
        d2,
        di,
        di2,

        // 后侧外部层旋转（b，2=180 度，i=逆时针）
        b,
        b2,
        bi,
        bi2,
        #endregion

        #region 整体旋转操作（沿 3 轴）
        // x 轴整体旋转（2=180 度，i=逆时针）
        // The whole-cube groups start at 60, so zi2 is 71, the last of 72 codes.
        x,
        x2,
        xi,
        xi2,

        // y 轴整体旋转（2=180 度，i=逆时针）
        y,
        y2,
        yi,
        yi2,

        // z 轴整体旋转（2=180 度，i=逆时针）
        z,
        z2,
        zi,
        zi2,
        #endregion
    }
}

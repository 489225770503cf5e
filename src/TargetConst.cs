using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TargetConst : ConstData<TargetConst>
{
    /// <summary>
    /// 的の種類の数
    /// </summary>
    public static List<int> typeNumList;
    /// <summary>
    /// 移動しない的一覧
    /// </summary>
    public static List<TargetConst> nonMoveTarget;

    /// <summary>
    /// X軸に移動する的一覧
    /// </summary>
    public static List<TargetConst> moveXTarget;

    /// <summary>
    /// Y軸に移動する的一覧
    /// </summary>
    public static List<TargetConst> moveYTarget;

    /// <summary>
    /// XY軸に移動する的一覧
    /// </summary>
    public static List<TargetConst> moveXYTarget;

    /// <summary>
    /// 移動可能か
    /// </summary>
    public bool isMovableX;
    /// <summary>
    /// Neither flag set means a fixed target; the loader sorts targets into four lists by this
    /// pair.
    /// </summary>
    public bool isMovableY;
    /// <summary>
    /// 的のリソース
    /// </summary>
    public DCResourceObject targetPrefabRsc;
    /// <summary>
    /// 的のマテリアル
    /// </summary>
    public DCResourceObject targetMat;
}

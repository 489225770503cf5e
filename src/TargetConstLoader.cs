/*
 * Finishes loading target definitions. It publishes typeNum to TargetConst and rebuilds the shared
 * list from the loaded dictionary in key order. It then splits the targets into four static lists
 * by their X and Y movability flags and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TargetConstLoader : ConstDataLoader<TargetConst>
{
    public List<int> typeNum;
    /// <summary>
    /// CSVファイルのロードが終わった際のイベント
    /// </summary>
    public override void LoadComplete()
    {
        isLoadComplete = true;

        TargetConst.typeNumList = typeNum;

        // Guarantees a non-null list even when no dictionary was loaded, so readers see an empty
        // list instead of null.
        if (ConstData<TargetConst>.list == null) ConstData<TargetConst>.list = new List<TargetConst>();

        if (ConstData<TargetConst>.dict != null)
        {
            // 一時辞書から成功対象リストを生成しconstDataのlistプロパティとして設定
            ConstData<TargetConst>.list = ConstData<TargetConst>.dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();

            // ---タイプ毎に静的リストと辞書を作成---
            // NonMove
            TargetConst.nonMoveTarget =
                ConstData<TargetConst>.dict.OrderBy(pair => pair.Key).Where(pair => !pair.Value.isMovableX && !pair.Value.isMovableY).Select(pair => pair.Value).ToList();

            // MoveX
            TargetConst.moveXTarget =
                ConstData<TargetConst>.dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.isMovableX && !pair.Value.isMovableY).Select(pair => pair.Value).ToList();

            // MoveY
            TargetConst.moveYTarget =
                ConstData<TargetConst>.dict.OrderBy(pair => pair.Key).Where(pair => !pair.Value.isMovableX && pair.Value.isMovableY == true).Select(pair => pair.Value).ToList();

            // MoveXY
            TargetConst.moveXYTarget =
                ConstData<TargetConst>.dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.isMovableX && pair.Value.isMovableY == true).Select(pair => pair.Value).ToList();
        }

        // 不要になったので削除
        Destroy(this.gameObject);
    }
}

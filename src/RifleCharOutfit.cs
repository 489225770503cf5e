/*
 * Loads the equipped rifle and scope into their mount points, then runs the base outfit update.
 * The rifle's TriggerMachine goes into gameData, and the scope's child camera and ScopeAimTime
 * become gameData.scopeCam and scopeTime; GunControl stops that timer on a short drag.
 */
using UnityEngine;

public class RifleCharOutfit : CharOutfit {

    public Transform gunBodyPoint;
    public Transform scopePoint;

    public void SoundPop(string soundName)
    {
        DCUtility.soundPopAtOrigin(soundName, false);
    }

    public override void UpdateOutfit()
    {
        UserData userData = DataClass.Instance.userData;
        string currentRifle = userData.GetEquippedItemOf(DCItemType.Rifle);
        string currentScope = userData.GetEquippedItemOf(DCItemType.Scope);

        if (!string.IsNullOrEmpty(currentRifle))
        {


            GameObject gunObj = ItemStatic.dict[currentRifle].playablePrefabRsc.Load<GameObject>();
            
            Transform gunCtrl = gunBodyPoint.FillObject(gunObj);

            DataClass.Instance.gameData.triggerMachine = gunCtrl.GetComponent<TriggerMachine>();

        }
        

        if (!string.IsNullOrEmpty(currentScope))
        {
            // The scope is skipped only when the stage type is bonus and the game type is neither
            // vsGame nor timeAttack. In that case scopeCam and scopeTime keep whatever values they
            // had before.
            if ((DataClass.Instance.GetStageType() != (int)StageConst.StageType.bonus|| DataClass.Instance.gameData.gameType == GameData.GameType.vsGame || DataClass.Instance.gameData.gameType == GameData.GameType.timeAttack))
            {
                GameObject scopeObj = ItemStatic.dict[currentScope].playablePrefabRsc.Load<GameObject>();
                Transform scopOri = scopePoint.FillObject(scopeObj);
                DataClass.Instance.gameData.scopeCam = scopOri.GetComponentInChildren<Camera>();
                DataClass.Instance.gameData.scopeTime = scopOri.GetComponentInChildren<ScopeAimTime>();
            }
        }
        base.UpdateOutfit();
    }
}

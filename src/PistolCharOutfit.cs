/*
 * Loads the equipped pistol into its mount, and the equipped goggle too when a goggle point is
 * assigned, before running the base outfit update. The spawned gun's TriggerMachine is stored in
 * gameData.triggerMachine. SoundPop plays a named sound at the origin.
 */
using UnityEngine;

public class PistolCharOutfit : CharOutfit {

    

    public Transform gunBodyPoint;
    public Transform gogglePoint;
    public override void UpdateOutfit()
    {
        UserData userData = DataClass.Instance.userData;
        string currentPistol = userData.GetEquippedItemOf(DCItemType.Pistol);

        string goggle = userData.GetEquippedItemOf(DCItemType.Goggle);

        

        if (!string.IsNullOrEmpty(currentPistol))
        {
            // The prefab is loaded synchronously, unlike the base class's asynchronous glove
            // material load.
            GameObject gunObj = ItemStatic.dict[currentPistol].playablePrefabRsc.Load<GameObject>();
            Transform gunCtrl = gunBodyPoint.FillObject(gunObj);

            DataClass.Instance.gameData.triggerMachine = gunCtrl.GetComponent<TriggerMachine>();

        }


        if (!string.IsNullOrEmpty(goggle) && gogglePoint != null)
        {
            GameObject gogObj = ItemStatic.dict[goggle].playablePrefabRsc.Load<GameObject>();
            gogglePoint.FillObject(gogObj);

        }
        base.UpdateOutfit();
    }

    public void SoundPop(string soundName)
    {
        DCUtility.soundPopAtOrigin(soundName, false);
    }
}

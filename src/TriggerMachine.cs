using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires the equipped bullet from the forehead point, and resolves bonus-stage hits by raycast.
/// </summary>
public class TriggerMachine : MonoBehaviour
{
    public Transform forehead;
    public LayerMask mask;

    public void Fire()
    {
        string itemId = DataClass.Instance.userData.GetEquippedItemOf(DCItemType.Bullet);
        // With no bullet equipped, the default bullet from AppData is used.
        if (string.IsNullOrEmpty(itemId)) {
            PoolManagerUtility.Spawn("bullet", AppData.Instance.bulletNormalPrefabRsc.Load<GameObject>(), forehead.position, forehead.rotation);
        }
        else {
            PoolManagerUtility.Spawn("bullet", ItemStatic.dict[itemId].playablePrefabRsc.Load<GameObject>(), forehead.position, forehead.rotation);
        }
        // The shot scores where it hits the target; a miss scores 0.
        RaycastHit _rayCh = CheckHitPoint();
        TargetScore _ts = _rayCh.transform ? _rayCh.transform.GetComponent<TargetScore>() : null;
        DataClass.Instance.gameData.SetPlayerScore(_ts ? _ts.GetScore(_rayCh.point) : 0f);
    }

    private void consumBullet(string id)
    {
        List<int> bulletCount = DataClass.Instance.userData.bulletPurchaseCount;
        // Maps "bullet02" to "bullet05" onto indices 1 to 4; any other id uses index 0.
        int idNum = GetNumberFromBulletID(id);
        // The count is clamped at 0, so consuming with none left keeps it at 0.
        bulletCount[idNum] = Mathf.Max(bulletCount[idNum] - 1, 0);
        DataClass.Instance.userData.UnEquipItem(ItemStatic.dict[id]);
    }
    private int GetNumberFromBulletID(string id)
    {
        switch (id) {
            case "bullet02":
                return 1;
            case "bullet03":
                return 2;
            case "bullet04":
                return 3;
            case "bullet05":
                return 4;
            default:
                break;
        }
        return 0;
    }


    /// <summary>
    /// Exactly one bonus shot is scored: 1 for a TriggerLink hit, 0 otherwise. It then sends the
    /// FINAL event either way.
    /// </summary>
    public void BonusFire()
    {
        RaycastHit _rayCh = CheckHitPoint();
        float _scoreV = 0f;
        PoolManagerUtility.Spawn("fx", DCResourceProvider.Load<GameObject>("muzzleFire"), forehead.position, forehead.rotation);
        // A default RaycastHit has a null transform, so a miss skips the hit branch.
        if (_rayCh.transform) {
            TriggerLink _tl = _rayCh.transform.GetComponent<TriggerLink>();
            if (_tl) {
                GameObject _go = DCResourceProvider.InstancePrefab("bonusHit", null);
                _go.transform.position = _rayCh.point;
                _scoreV = 1f;
                DCUtility.soundPopAtOrigin("bulletHit");
                _tl.TargetHit();
            }
        }
        DataClass.Instance.gameData.SetPlayerScore(_scoreV);
        GameControl.Instance.currentFsm.SendEvent("FINAL");
    }

    /// <summary>
    /// Rifle aims along the scope camera's forward direction; Bonus and Pistol aim from the main
    /// camera toward the aim point. Both rays reach 200 units and use the mask.
    /// </summary>
    RaycastHit CheckHitPoint()
    {
        RaycastHit _rayCh = new RaycastHit();

        switch (GunControl.Instance.gameStyle) {
            case DCGameStyle.Rifle:
                Transform _camVar = DataClass.Instance.gameData.scopeCam.transform;
                if (Physics.Raycast(_camVar.position, _camVar.forward, out _rayCh, 200, mask)) {
                    return _rayCh;
                }
                break;
            case DCGameStyle.Bonus:
            case DCGameStyle.Pistol:
                {
                    Vector3 ddPoint = DataClass.Instance.gameData.currentAimpoint1.position;
                    Transform mainCam = DataClass.Instance.gameData.mainCam.transform;
                    if (Physics.Raycast(mainCam.position, ddPoint - mainCam.position, out _rayCh, 200, mask)) {
                        return _rayCh;
                    }
                }
                break;
        }

        // Other game styles, and misses, return an empty RaycastHit.
        return _rayCh;
    }
}

/*
 * Resolves a shot. Fire spawns the equipped bullet, or the default one, at the forehead point and
 * scores the hit. BonusFire scores a bonus-stage shot and moves the game FSM on. Both rely on
 * CheckHitPoint, which raycasts from the scope camera or from the main camera through the aim
 * point, depending on the gun style.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerMachine : MonoBehaviour
{
    public Transform forehead;
    public LayerMask mask;

    public void Fire()
    {
        string itemId = DataClass.Instance.userData.GetEquippedItemOf(DCItemType.Bullet);
        if (string.IsNullOrEmpty(itemId)) {
            // With no bullet equipped, Fire falls back to AppData's default bullet resource;
            // either way the bullet spawns into the "bullet" pool.
            PoolManagerUtility.Spawn("bullet", AppData.Instance.bulletNormalPrefabRsc.Load<GameObject>(), forehead.position, forehead.rotation);
        }
        else {
            PoolManagerUtility.Spawn("bullet", ItemStatic.dict[itemId].playablePrefabRsc.Load<GameObject>(), forehead.position, forehead.rotation);
        }
        // The shot scores where it hits the target; a miss scores 0.
        RaycastHit _hit = CheckHitPoint();
        TargetScore _ts = _hit.transform ? _hit.transform.GetComponent<TargetScore>() : null;
        DataClass.Instance.gameData.SetPlayerScore(_ts ? _ts.GetScore(_hit.point) : 0f);
    }

    private void consumBullet(string id)
    {
        // Lowers the stock of the given bullet by one, in the list slot chosen by
        // GetNumberFromBulletID, then unequips that bullet.
        List<int> bulletCount = DataClass.Instance.userData.bulletPurchaseCount;
        int idNum = GetNumberFromBulletID(id);
        // The count is clamped at 0, so consuming with none left keeps it at 0.
        bulletCount[idNum] = Mathf.Max(bulletCount[idNum] - 1, 0);
        DataClass.Instance.userData.UnEquipItem(ItemStatic.dict[id]);
    }
    /// <summary>
    /// Maps "bullet02" through "bullet05" to slots 1 through 4; any other id, including null, gives
    /// slot 0.
    /// </summary>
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


    public void BonusFire()
    {
        RaycastHit _hit = CheckHitPoint();
        float _score = 0f;
        PoolManagerUtility.Spawn("fx", DCResourceProvider.Load<GameObject>("muzzleFire"), forehead.position, forehead.rotation);
        // A hit scores 1 only when the hit object has a TriggerLink; any other object, or a miss,
        // leaves the score at 0.
        if (_hit.transform) {
            TriggerLink _tl = _hit.transform.GetComponent<TriggerLink>();
            if (_tl) {
                GameObject _go = DCResourceProvider.InstancePrefab("bonusHit", null);
                _go.transform.position = _hit.point;
                _score = 1f;
                DCUtility.soundPopAtOrigin("bulletHit");
                _tl.TargetHit();
            }
        }
        DataClass.Instance.gameData.SetPlayerScore(_score);
        // FINAL is sent whether or not the shot hit, so a bonus shot always advances the state
        // machine.
        GameControl.Instance.currentFsm.SendEvent("FINAL");
    }

    /// <summary>
    /// The ray reaches 200 units and only hits layers in mask. On a miss, or for any style other
    /// than Rifle, Pistol and Bonus, the returned hit has a null transform, and callers test for
    /// that.
    /// </summary>
    RaycastHit CheckHitPoint()
    {
        RaycastHit _hit = new RaycastHit();

        switch (GunControl.Instance.gameStyle) {
            case DCGameStyle.Rifle:
                Transform _scopeCam = DataClass.Instance.gameData.scopeCam.transform;
                if (Physics.Raycast(_scopeCam.position, _scopeCam.forward, out _hit, 200, mask)) {
                    return _hit;
                }
                break;
            case DCGameStyle.Bonus:
            case DCGameStyle.Pistol:
                {
                    Vector3 aimPoint = DataClass.Instance.gameData.currentAimpoint1.position;
                    Transform mainCam = DataClass.Instance.gameData.mainCam.transform;
                    if (Physics.Raycast(mainCam.position, aimPoint - mainCam.position, out _hit, 200, mask)) {
                        return _hit;
                    }
                }
                break;
        }

        return _hit;
    }
}

/*
 * Dresses the shotgun character with the player's equipped shotgun, bullet and glove, and drives
 * the gun's visual effects. While enabled, it listens to the shotgun-change event and rebuilds the
 * outfit through UpdateOutfit. UpdateOutfit loads the equipped items' prefabs into the mount
 * points and records the barrel's firePoint for GunFire. SetBulletDisplay, GunFire and
 * PopOutBullet are public steps that switch which bullet models are visible and spawn the fire
 * effect and pop-out bullet objects.
 */
using UnityEngine;

public class ShotgunCharOutfit : CharOutfit
{
    public Transform gunBodyPoint;
    public Transform gunBarrelPoint;

    public bool useBullet;
    public Transform gunBulletPoint1;
    public Transform gunBulletPoint2;
    public Transform placeBulletPoint1;
    public Transform placeBulletPoint2;

    private Transform firePoint;

    public GameObject popOutBulletPrefab;
    public GameObject gunFireFxPrefab;

    /// <summary>
    /// Paired with DoOnDisable: each enable adds the handler and each disable removes it, so the
    /// outfit reacts to changes only while enabled.
    /// </summary>
    public override void DoOnEnable()
    {
        DataClass.Instance.OnShotgunChange.OnAction += UpdateOutfit;
        base.DoOnEnable();
    }
    public override void DoOnDisable()
    {
        DataClass.Instance.OnShotgunChange.OnAction -= UpdateOutfit;
        base.DoOnDisable();
    }
    public override void UpdateOutfit()
    {
        UserData userData = DataClass.Instance.userData;
        string shotgunId = userData.GetEquippedItemOf(DCItemType.Shotgun);
        string bulletId = userData.GetEquippedItemOf(DCItemType.Bullet);

        // With no shotgun equipped nothing is loaded and firePoint keeps its earlier value, null
        // if never set, which GunFire then uses.
        if (!string.IsNullOrEmpty(shotgunId)) {
            GameObject _gunObj = ItemStatic.dict[shotgunId].playablePrefabRsc.Load<GameObject>();
            gunBodyPoint.FillObject(_gunObj);
            GameObject _barrelObj = ItemStatic.dict[shotgunId].playablePrefab2Rsc.Load<GameObject>();
            // firePoint is found by the child name "firePoint" on the Transform that FillObject
            // returns for the barrel.
            firePoint = gunBarrelPoint.FillObject(_barrelObj).Find("firePoint");
        }

        // The same bullet prefab fills all four bullet points; when useBullet is false they are
        // left as they were.
        if (!string.IsNullOrEmpty(bulletId) && useBullet) {
            GameObject _bulletObj = ItemStatic.dict[bulletId].playablePrefabRsc.Load<GameObject>();
            gunBulletPoint1.FillObject(_bulletObj);
            gunBulletPoint2.FillObject(_bulletObj);
            placeBulletPoint1.FillObject(_bulletObj);
            placeBulletPoint2.FillObject(_bulletObj);
        }
        // -1 falls to the default case and hides all four bullet objects, but only when useBullet
        // is true.
        SetBulletDisplay(-1);

        string gloveItemId = DataClass.Instance.userData.GetEquippedItemOf(DCItemType.Glove);
        if (!string.IsNullOrEmpty(gloveItemId)) {
            gloveTab.TabSelect(1);
            // The glove material arrives later through OnLoadGloveMat, after this method has
            // already returned.
            ItemStatic.dict[gloveItemId].playableMatRsc.LoadAsync(OnLoadGloveMat);
        }
        else {
            gloveTab.TabSelect(0);
        }

        base.UpdateOutfit();
    }
    private void OnLoadGloveMat(string path, Object mat)
    {
        // mat as Material gives null for an object that is not a material, and any exception from
        // the assignment is caught and ignored.
        try {
            gloveRenderer.sharedMaterial = mat as Material;
        }
        catch { }
    }
    public void GunFire()
    {
        PoolManagerUtility.Spawn("fx", gunFireFxPrefab, firePoint.position, firePoint.rotation);
    }

    public void SoundPop(string soundName)
    {
    }

    /// <summary>
    /// Uses Instantiate rather than the pool that GunFire uses, creating one object at each place
    /// point.
    /// </summary>
    public void PopOutBullet()
    {
        Instantiate(popOutBulletPrefab, placeBulletPoint1.position, placeBulletPoint1.rotation);
        Instantiate(popOutBulletPrefab, placeBulletPoint2.position, placeBulletPoint2.rotation);
    }

    /// <summary>
    /// States: 0 shows both gun bullets; 1 shows gun bullet 2 and place bullet 1; 2 shows gun
    /// bullet 1 and place bullet 1; 3 shows both place bullets; any other value hides all four. For
    /// example, num 3 leaves the gun empty with both bullets at the place points.
    /// </summary>
    public void SetBulletDisplay(int num)
    {
        if (useBullet == false) {
            return;
        }

        switch (num) {
            case 0:
                gunBulletPoint1.gameObject.SetActive(true);
                gunBulletPoint2.gameObject.SetActive(true);
                placeBulletPoint1.gameObject.SetActive(false);
                placeBulletPoint2.gameObject.SetActive(false);
                break;
            case 1:
                gunBulletPoint1.gameObject.SetActive(false);
                gunBulletPoint2.gameObject.SetActive(true);
                placeBulletPoint1.gameObject.SetActive(true);
                placeBulletPoint2.gameObject.SetActive(false);
                break;
            case 2:
                gunBulletPoint1.gameObject.SetActive(true);
                gunBulletPoint2.gameObject.SetActive(false);
                placeBulletPoint1.gameObject.SetActive(true);
                placeBulletPoint2.gameObject.SetActive(false);
                break;

            case 3:
                gunBulletPoint1.gameObject.SetActive(false);
                gunBulletPoint2.gameObject.SetActive(false);
                placeBulletPoint1.gameObject.SetActive(true);
                placeBulletPoint2.gameObject.SetActive(true);
                break;
            default:
                gunBulletPoint1.gameObject.SetActive(false);
                gunBulletPoint2.gameObject.SetActive(false);
                placeBulletPoint1.gameObject.SetActive(false);
                placeBulletPoint2.gameObject.SetActive(false);
                break;
        }
    }



}

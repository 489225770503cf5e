/*
 * Forwards an animation event's GunFire call to the assigned shotgun outfit.
 */
using UnityEngine;

public class AnimationGunFireEvent : MonoBehaviour {

    public ShotgunCharOutfit outfit;

    public void GunFire()
    {
        outfit.GunFire();
    }
}

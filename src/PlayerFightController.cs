/*
 * Pairs rigidbodies with the player's hit colliders: the one at the enabled index becomes
 * non-kinematic, and disabling makes all of them kinematic. _hitRigs must match HitColliders by
 * index.
 */
using UnityEngine;

public class PlayerFightController : FightController
{
    [SerializeField] private Rigidbody[] _hitRigs;

    public override void SetHitColliders(bool enable, int colliderIndex = 0)
    {
        base.SetHitColliders(enable, colliderIndex);

        if (enable)
        {
            _hitRigs[colliderIndex].isKinematic = false;
        }
        else
        {
            foreach (var rig in _hitRigs)
            {
                rig.isKinematic = true;
            }
        }
    }
}

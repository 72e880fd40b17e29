/*
 * Pairs a HitType animator value with the index of the hit collider that attack enables.
 */
using System;

[Serializable]
public class FightAnimation
{
    public int HitTypeIndex;
    public int ActiveColliderIndex;
}

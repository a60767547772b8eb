/*
 * Pickup that holds an Energy value and, when picked up, does only what PickupBase does.
 */
using UnityEngine;

public class EnergyItem : PickupBase
{
    public float Energy = 1f;

    protected override void OnPickUp(Collider other)
    {
        base.OnPickUp(other);
    }
}

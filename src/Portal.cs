/*
 * Each portal pairs with another: entering this portal's trigger starts the teleport on the Exit
 * portal and plays the enter sound. The Exit portal locks the UFO, points the camera at itself,
 * then after a delay places the UFO on itself and sends it toward ExitPosition.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Portal : TriggerBase
{
    public Transform ExitPosition;
    public Portal Exit;

    public AudioClip Portal_Enter;
    public AudioClip Portal_Exit;

    public float WaitDurationBeforeExiting = .7f;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        Exit.TeleportObject();
        AudioManager.Instance.PlayFX(Portal_Enter);
    }

    public void TeleportObject()
    {
        StartCoroutine(WaitAndTeleport());
    }

    IEnumerator WaitAndTeleport()
    {
        UFO.Instance.IsLocked = true;
        // The arriving UFO lands inside this portal's own trigger, so the collider stays off until
        // one second after the exit; otherwise it would start a teleport straight back.
        _localCollider.enabled = false;
        FreeFollowCamera.Instance.Follow(_localTransform, 12f);
        yield return new WaitForSeconds(WaitDurationBeforeExiting);
        FreeFollowCamera.Instance.UnFollow();
        UFO.Instance.IsLocked = false;
        // The direction runs from this exit portal toward its ExitPosition marker, so the marker's
        // placement sets the heading the UFO leaves with.
        Vector3 outgoingDirection = ExitPosition.position - _localTransform.position;
        UFO.Instance.ChangePosition(_localTransform.position, true);
        UFO.Instance.ChangeFlyDirection(outgoingDirection, true, true);
        AudioManager.Instance.PlayFX(Portal_Exit);

        yield return new WaitForSeconds(1f);
        _localCollider.enabled = true;
    }
}

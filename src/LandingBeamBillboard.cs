/*
 * Each LateUpdate aligns this object's forward with the main camera's forward.
 */
using UnityEngine;

public class LandingBeamBillboard : MonoBehaviour
{
    private void LateUpdate()
    {
        this.transform.forward = Camera.main.transform.forward;
    }
}

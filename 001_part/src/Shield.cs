/*
 * Clears the parent virus's isShielded flag and hides the shield object.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    public void DestroyShield()
    {
        GetComponentInParent<VirusController>().isShielded = false;
        gameObject.SetActive(false);
    }
}

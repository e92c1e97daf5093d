/*
 * Lets the object switch itself off or on through Deactivate and Activate.
 */
using UnityEngine;

public class SetActive : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void Activate()
    {
        gameObject.SetActive(true);
    }
}

/*
 * Spins its RectTransform about the z axis by rotationSpeed degrees each frame while
 * HandleLogin.isLoading is true. Enabling it sets that flag, and it deactivates itself once the
 * flag is cleared, for example by ErrorHandler.ErrorMsg.
 */
using UnityEngine;


[RequireComponent(typeof(RectTransform))]
public class LoadingAnimation : MonoBehaviour
{
    private RectTransform rect;
    public float rotationSpeed;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();  
    }
    private void OnEnable()
    {
        HandleLogin.instance.isLoading = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (HandleLogin.instance.isLoading)
        {
            LoadingRotation();
        }
        else {
            this.gameObject.SetActive(false);
        }
    }
    private void LoadingRotation() {
        Vector3 spin = new Vector3(0, 0, rotationSpeed);
        rect.Rotate(spin);
    }
}

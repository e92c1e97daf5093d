using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class controls the Virus Selection UI guy that appears on the vaccine pool screen.
/// </summary>
public class VirusSelection : MonoBehaviour
{
    [Editable("This is the virus type that will be assigned to the turret.")]
    public VirusType type;

    /// <summary>
    /// The drag and drop functionality.
    /// </summary>
    public bool isDragging;
    public Transform newParent;
    public float offset = 1.0f;

    float distance;
    Camera cam;
    Renderer rend;
    Vector3 origPos;
    bool used;
    Animator anim;

    // Use this for initialization
    void Start()
    {
        cam = Camera.main;
        anim = GetComponent<Animator>();
        rend = GetComponent<Renderer>();
        DetermineColour();
    }

    /// <summary>
    /// Use later for the return back to original spot.
    /// </summary>
    public void SetOriginalPosition()
    {
        origPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        if (isDragging)
        {
            Ray origin = cam.ScreenPointToRay(Input.mousePosition);
            Vector3 tempPos = origin.GetPoint(distance);
            // The virus follows the point on the cursor ray at the press distance. It keeps its
            // own z, and its x is shifted by offset.
            Vector3 newMouseInput = new Vector3(tempPos.x + offset, tempPos.y, transform.position.z);
            transform.position = newMouseInput;
        }
    }

    /// <summary>
    /// Returns the virus back to original position if not used.
    /// </summary>
    public void MoveBack()
    {
        // origPos stays at the zero vector until SetOriginalPosition runs, so an earlier MoveBack
        // sends the virus to the origin.
        transform.position = origPos;
        // Normalized time 0 restarts the appear animation even if it is already playing.
        anim.Play("VirusAppear", -1, 0);
        used = false;
    }

    private void OnMouseDown()
    {
        // Measured once per press and reused for the whole drag.
        distance = Vector3.Distance(transform.position, cam.transform.position);
        isDragging = true;
    }

    private void OnMouseUp()
    {
        isDragging = false;
        // A turret has 0.05 s after the drop to call WasUsed. If it answers later, the virus has
        // already gone back.
        StartCoroutine(WaitForTurret());
    }

    /// <summary>
    /// Called when a virus is dropped on a turret.
    /// </summary>
    public void WasUsed()
    {
        // This stays true until MoveBack clears it.
        used = true;
        DropVirus();
    }

    /// <summary>
    /// Waits for the turret if it was used before it comes back to it's original position.
    /// </summary>
    IEnumerator WaitForTurret()
    {
        yield return new WaitForSeconds(.05f);
        if (!used)
        {
            MoveBack();
        }
    }

    /// <summary>
    /// Determines what color it should be based on the type given
    /// </summary>
    private void DetermineColour()
    {
        // A type not listed keeps the material's current colour.
        switch (type)
        {
            case VirusType.Blue:
                ChangeColour(LevelManager.instance.vtBlue);
                break;
            case VirusType.Green:
                ChangeColour(LevelManager.instance.vtGreen);
                break;
            case VirusType.Yellow:
                ChangeColour(LevelManager.instance.vtYellow);
                break;
            case VirusType.Purple:
                ChangeColour(LevelManager.instance.vtPurple);
                break;
        }
    }

    /// <summary>
    /// Changes colour to the color that is passed through.
    /// </summary>
    void ChangeColour(Color color)
    {
        Renderer[] rends = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            r.material.color = color;
        }
    }

    /// <summary>
    /// Starts the drop virus animation on the vaccine
    /// </summary>
    public void DropVirus()
    {
        GetComponent<Animator>().Play("VirusDrop", -1, float.NegativeInfinity);
    }
}

/*
 * Tints every renderer on this object and its children with the LevelManager colour that matches
 * its VirusType, once at Start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class change the colour of the virus based on the virus type.
/// </summary>
public class ChangeColour : MonoBehaviour
{
    /// <summary>
    /// Selects which of the four LevelManager colours SwitchColour applies.
    /// </summary>
    public VirusType colour;
    [Editable("How much the virus float up and down")]
    public float moveAmount;

    /// <summary>
    /// Filled once in Start, so renderers added as children later are not tinted.
    /// </summary>
    private List<Renderer> renderers = new List<Renderer>();

    private bool moveUp = true;

    // Use this for initialization
    void Start()
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            renderers.Add(rend);
        }
        // Must run after the list is filled, since SwitchColour only colours renderers already
        // collected.
        SwitchColour();
    }

    private void AddForce() { }

    /// <summary>
    /// Changes the colour based on the virus's colour.
    /// </summary>
    private void SwitchColour()
    {
        // A value that matches none of the four cases leaves the materials unchanged.
        switch (colour)
        {
            case VirusType.Blue:
                foreach (Renderer rend in renderers)
                {
                    // In Unity, reading rend.material gives the renderer its own material
                    // instance, so other objects that share the material keep their colour.
                    rend.material.color = LevelManager.instance.vtBlue;
                }
                break;
            case VirusType.Green:
                foreach (Renderer rend in renderers)
                {
                    rend.material.color = LevelManager.instance.vtGreen;
                }
                break;
            case VirusType.Yellow:
                foreach (Renderer rend in renderers)
                {
                    rend.material.color = LevelManager.instance.vtYellow;
                }
                break;
            case VirusType.Purple:
                foreach (Renderer rend in renderers)
                {
                    rend.material.color = LevelManager.instance.vtPurple;
                }
                break;
        }
    }
}

/*
 * Picks one of four inspector-set colours by myType and writes it to the material of each renderer
 * on this object and its children.
 */
using UnityEngine;

/// <summary>
/// Colours a menu virus based on its type.
/// </summary>
public class MenuVirus : MonoBehaviour {

    public Color blue;
    public Color purple;
    public Color yellow;
    public Color green;

    public VirusType myType;

	// Use this for initialization
	void Start () {
        SetType();
	}

    /// <summary>
    /// Public so myType can be changed and applied again; a type outside the four cases leaves the
    /// colours as they are.
    /// </summary>
    public void SetType()
    {
        switch (myType)
        {
            case VirusType.Blue:
                SetColour(blue);
                break;
            case VirusType.Green:
                SetColour(green);
                break;
            case VirusType.Yellow:
                SetColour(yellow);
                break;
            case VirusType.Purple:
                SetColour(purple);
                break;
        }
    }

    void SetColour(Color color)
    {
        // Renderers are fetched on each call, so children added after Start are included.
        Renderer[] rends = GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rends)
        {
            r.material.color = color;
        }
    }
}

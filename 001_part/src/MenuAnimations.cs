using UnityEngine;

/// <summary>
/// Class for the main menu animations
/// </summary>
public class MenuAnimations : MonoBehaviour {

    public GameObject[] viruses;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Triggered when there is an event for the viruses fading out
    /// </summary>
    private void FadeOutViruses()
    {
        foreach(GameObject g in viruses)
        {
            // Renderers are switched off, not faded, so the viruses vanish at once while their
            // objects stay active.
            foreach (Renderer rend in g.GetComponentsInChildren<Renderer>()) { rend.enabled = false; }
        }
    }

    /// <summary>
    /// Triggered when there is an event for the viruses fading in
    /// </summary>
    private void FadeInViruses()
    {
        foreach (GameObject g in viruses)
        {
            // This re-enables every child renderer, including any that were off beforehand.
            foreach (Renderer rend in g.GetComponentsInChildren<Renderer>()) { rend.enabled = true; }
        }
    }
}

using UnityEngine;
using UnityBase;
public class CheckInternetConnection : MonoBehaviour
{
    public GameObject displayPanel;
    // Start is called before the first frame update
    void Start()
    {
        // Checked once at start; a connection lost later will not show the panel.
        if (!NetworkUtilities.CheckConnection()) {
            displayPanel.SetActive(true); //stop user's from using the game. 
        }
    }

}

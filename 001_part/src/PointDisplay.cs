using UnityEngine;
using UnityEngine.UI;
using UnityBase;

[RequireComponent(typeof(Text))]//implicitly instantiate our display and display the number of proteins that the user has

public class PointDisplay : MonoBehaviour
{
    Text display;
    // Start is called before the first frame update
    void Start()
    {
        display = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The text is refreshed every frame, so point changes show without any event from the save
        // handler.
        display.text = "proteins: " + PlayerSaveHandler.instance.points;
    }
}

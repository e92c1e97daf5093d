using UnityEngine;
using UnityEngine.UI;
using UnityBase;

[RequireComponent(typeof(Text))]//display the point cost of the first turret upgrade
public class DisplayCosts : MonoBehaviour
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
        // The text is fixed, so rewriting it every frame gives the same result as setting it once.
        display.text = "first upgrade: 3 points.";
    }
}

using UnityEngine;

public class WaveRepresentation : MonoBehaviour 
{
    public const float         EQUAL_IMG_HEIGHT = 274.75f; // height of each separate color
    /// <summary>
    /// Bar height for a 100 percent share, so a 25 percent share gives 186.75.
    /// </summary>
    public const float         TOTALSIZE = 747.0f;// used to figure out the correct size of the pieces. The total size of our image based on the sizes we want to be equal
    public         RectTransform       purple;
    public         RectTransform       blue;
    public         RectTransform       yellow;
    public         RectTransform       green;

	void Start () 
    {
	}

    /// <summary>
    /// percentage runs from 0 to 100, not from 0 to 1.
    /// </summary>
    float ResizePiece(float percentage)
    {
        float height = 0;
        height = TOTALSIZE * (percentage / 100f);
        return height;
    }

    // fill all of the sections
    public void ResizeRepresentation(float blueRatio, float greenRatio, float yellowRatio, float purpleRatio)
    {
        purple.sizeDelta = new Vector2(purple.sizeDelta.x, ResizePiece(purpleRatio));
        blue.sizeDelta = new Vector2(blue.sizeDelta.x, ResizePiece(blueRatio));
        yellow.sizeDelta = new Vector2(yellow.sizeDelta.x, ResizePiece(yellowRatio));
        green.sizeDelta = new Vector2(green.sizeDelta.x, ResizePiece(greenRatio));
    }
}

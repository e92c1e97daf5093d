/*
 * Colours four images to match the virus types of the four guns in a chosen wave, taking each
 * colour from DrawGraph.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurretRepresentation : MonoBehaviour 
{
    public Image[] images = new Image[4];
    VirusType[] types = new VirusType[4];

    void Awake () 
    {
	}

    /// <summary>
    /// Wave is counted from one, so wave 1 reads allWaves[0]; images and that wave's guns each need
    /// at least four entries.
    /// </summary>
    public void UpdateColours(int wave)
    {
        for (int i = 0; i < types.Length; ++i)
        {
            types[i] = PlayerSaveHandler.instance.allWaves[wave - 1].guns[i].type;
            SwitchColour(types[i], images[i]);
        }
    }

    void SwitchColour(VirusType t, Image img)
    {
        switch (t)
        {
            case VirusType.Blue:
                img.color = DrawGraph.instance.vtBlue;
            break;

            case VirusType.Green:
                img.color = DrawGraph.instance.vtGreen;
                break;

            case VirusType.Purple:
                img.color = DrawGraph.instance.vtPurple;
                break;

            case VirusType.Yellow:
                img.color = DrawGraph.instance.vtYellow;
                break;
            // Any other value leaves the image's colour unchanged.
            default:
            break;
        }
    }
}

/*
 * Swaps this object's Image sprite to mark a field correct or incorrect.
 */
using UnityEngine;
using UnityEngine.UI;
public class Feedback : MonoBehaviour
{
    public Sprite correct;
    public Sprite incorrect;

    public void Incorrect() {
        GetComponent<Image>().sprite = incorrect;
    }

    public void Correct() {
        GetComponent<Image>().sprite = correct;
    }
    
}

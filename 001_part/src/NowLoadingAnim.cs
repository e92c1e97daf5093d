/*
 * Cycles the attached Text through dotted Now Loading frames every 0.3 seconds, starting from
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityBase;

[RequireComponent(typeof(Text))]
public class NowLoadingAnim : MonoBehaviour {

    Text myText;

    void Awake()
    {
        myText = GetComponent<Text>();

        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        //"Now Loading"
        float seconds = 0.3f;

        yield return new WaitForSeconds(seconds);
        myText.text = "Now Loading..";
        yield return new WaitForSeconds(seconds);
        myText.text = "Now Loading...";
        yield return new WaitForSeconds(seconds);
        myText.text = "Now Loading.";

        // Each pass starts the next as it ends, so the loop runs until the object is disabled or
        // destroyed.
        StartCoroutine(Animate());
    }
}

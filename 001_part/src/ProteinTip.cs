/*
 * Freezes game time while the tip is shown; once tapped becomes true, it restores time and hides
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityBase;

public class ProteinTip : MonoBehaviour
{
    public bool tapped;

    private void OnEnable()
    {
        Time.timeScale = 0;

        StartCoroutine(Disappear());
    }

    IEnumerator Disappear()
    {
        yield return new WaitUntil(() => tapped == true);

        Time.timeScale = 1;

        gameObject.SetActive(false);
    }
}

/*
 * Declares a ScrollRect reference alongside empty Start and Update methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveNumbers : MonoBehaviour 
{
    ScrollRect scroll;

	void Start () 
    {
	}
	
	void Update () 
    {

	}
}

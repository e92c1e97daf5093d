/*
 * Trigger at the end of the path: viruses that enter it during an attack are passed to
 * LevelManager as survivors, and a Boss that enters only logs a message.
 */
using UnityEngine;

public class SurvivorPool : MonoBehaviour
{
    [Editable("How far ahead of the camera should the end pool be i.e pool.x = cam.x + xPos")]
    public float xPos;
	// Use this for initialization
	void Start ()
    {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Virus" && LevelManager.instance.isAttacking)
        {
            LevelManager.instance.AddSurvivor(col.GetComponent<VirusController>());
        }
        else if(col.gameObject.tag == "Boss")
        {
            Debug.Log("You lost final round :(, open graph here");
        }
    }

    public void UpdatePosition()
    {
        // y and z are kept; with the camera at x = 20 and xPos 15, the pool moves to x = 35.
        transform.position = new Vector3(Camera.main.transform.position.x + xPos, transform.position.y, transform.position.z);
    }
}

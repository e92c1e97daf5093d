using UnityEngine;

public class SelectionSpawner : MonoBehaviour
{

    public GameObject virus;
    private Vector3 spawnPosition;
	// Use this for initialization
	void Start () {
        // Captured once. Moving the spawner later does not change where Spawn places copies.
        spawnPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void Spawn()
    {
        Instantiate(virus, spawnPosition, Quaternion.identity);
    }
}

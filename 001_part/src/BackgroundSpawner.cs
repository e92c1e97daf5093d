/*
 * Instantiates one background prefab, picked at random, at the spawn point's position with no
 * rotation.
 */
using System;
using UnityEngine;

public class BackgroundSpawner : MonoBehaviour
{
    public GameObject[] backgroundPrefab;
    public Transform spawnPoint;

    public void SpawnBackground()
    {
        Instantiate(backgroundPrefab[UnityEngine.Random.Range(0, backgroundPrefab.Length)], spawnPoint.position, Quaternion.identity);
    }
}

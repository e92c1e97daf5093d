/*
 * Instantiates the dataManager prefab on Awake only when HandleLogin.instance is still null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityBase;

public class LoadData : MonoBehaviour
{
	public GameObject dataManager;
	// Use this for initialization
	void Awake()
    {
		if(HandleLogin.instance == null)
        {
			Instantiate(dataManager);
        }
	}
}

/*
 * Sorts the child VirusPiece parts into seven lists, keyed 0 to 6 by the tags A to G, so that a
 * group can be flung apart by an explosion force or restored. Start builds the lists.
 * ActivateAllGroups resets and re-enables every listed piece, and DestroyGroup sets explode on one
 * group's pieces and pushes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Group : MonoBehaviour
{
    int numGroups = 7;

    Dictionary<int, List<VirusPiece>> groups = new Dictionary<int, List<VirusPiece>>();



    [Editable("The force with which the pieces of the virus are flung when attacked")]
    public float destructibleExplosionForce = 10;

    [Editable("The explosion radius when the virus is attacked")]
    public float explosionRadius = 5f;



    // Use this for initialization
    void Start()
    {
        groups.Add(0, InitGroup("A"));
        groups.Add(1, InitGroup("B"));
        groups.Add(2, InitGroup("C"));
        groups.Add(3, InitGroup("D"));
        groups.Add(4, InitGroup("E"));
        groups.Add(5, InitGroup("F"));
        groups.Add(6, InitGroup("G"));
    }

    List<VirusPiece> InitGroup(string tag)
    {
        List<VirusPiece> newList = new List<VirusPiece>();

        // GetComponentsInChildren skips inactive objects by default, so only pieces that are
        // active when Start runs join a group.
        foreach (VirusPiece e in GetComponentsInChildren<VirusPiece>())
        {
            if (e.tag == tag)
            {
                newList.Add(e);
            }
        }

        return newList;
    }

    public void ActivateAllGroups()
    {
        // numGroups has to match the seven keys added in Start, because a key without a list only
        // produces a log message.
        for (int i = 0; i < numGroups; i++)
        {
            ActivateGroup(i);
        }
    }

    void ActivateGroup(int key)
    {
        List<VirusPiece> p;
        if (groups.TryGetValue(key, out p))
        {
            foreach (VirusPiece e in p)
            {
                e.Reset();
                e.gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.Log("Try get val failed, key: " + key);
        }
    }

    public void DestroyGroup(int key)
    {
        List<VirusPiece> p;
        groups.TryGetValue(key, out p);

        foreach (VirusPiece e in p)
        {
            e.explode = true;

            // Each piece gets the explosion from its own position, with radius explosionRadius.
            e.rig.AddExplosionForce(destructibleExplosionForce, e.transform.position, explosionRadius);
        }
    }
}

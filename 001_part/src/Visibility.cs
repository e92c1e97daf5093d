using UnityEngine;

/// <summary>Controls the ability of the turret to see virus</summary>
public class Visibility : MonoBehaviour
{
    public Collider[] visArea; // detects the virus that passes through it's jurisdiction

    void Update()
    {
        // Outside an attack, visArea keeps its last contents.
        if (LevelManager.instance.isAttacking)
        {
            // OverlapBox takes half extents, hence size / 2. It returns every collider in the box,
            // not only viruses.
            visArea = Physics.OverlapBox(transform.TransformPoint(GetComponent<BoxCollider>().center), GetComponent<BoxCollider>().size / 2);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.TransformPoint(GetComponent<BoxCollider>().center), GetComponent<BoxCollider>().size);
    }

}

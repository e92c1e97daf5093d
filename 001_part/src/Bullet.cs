/*
 * Steers a 2D bullet toward its assigned target transform on every physics step, and destroys the
 * bullet once that target is gone. On a trigger contact it damages only an object whose name
 * matches _target, then removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float speed;
    public int damageAmount;


    public Transform targetPosition;
    
    public Quaternion targetRotation;

    public string _target;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (targetPosition)
        {
            Vector3 direction = (targetPosition.position - transform.position);
            targetRotation = Quaternion.LookRotation(-direction, Vector3.left);

            // Normalizing keeps the bullet's speed the same at any distance; for example,
            // direction (3,4) becomes (0.6,0.8) times speed.
            GetComponent<Rigidbody2D>().velocity = direction.normalized * speed;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Only the object whose name equals _target is hit, and it must carry a VirusController.
        if (col.gameObject.name.Equals(_target)){

            col.gameObject.GetComponent<VirusController>().TakeDamage(damageAmount);

            Destroy(this.gameObject);
        }
        else
        {

        }
    }
}

/*
 * Drops a collectable point downward every frame; tapping it adds one to the player's points, and
 * touching a Kill trigger removes it. When created, it counts itself in pointsSpawned and, if a
 * ProteinTip exists, moves that tip to the point's place on the tip's canvas.
 */
using UnityEngine;
using UnityBase;

public class Point : MonoBehaviour 
{
    ProteinTip tip;
    Vector2 offset;

    public float dropSpeed = 5f;

	// Use this for initialization
	void Awake ()
    {
        PlayerSaveHandler.instance.pointsSpawned++;

        if (GameObject.FindGameObjectWithTag("ProteinTip"))
        {
            tip = GameObject.FindGameObjectWithTag("ProteinTip").GetComponent<ProteinTip>();

            offset = new Vector2(tip.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x / 2, tip.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.y / 2 + 200);

            Vector2 towards = Camera.main.WorldToViewportPoint(transform.position);

            // Viewport coordinates from 0 to 1 are scaled to the canvas size and then shifted by
            // half that size, plus 200 in y. For a canvas of 800 by 600 and a viewport point of
            // (0.5, 0.75), this gives (400, 450) minus (400, 500), which is (0, -50).
            towards = new Vector2(towards.x * tip.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x, towards.y * tip.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.y);

            Debug.Log(towards);

            if (tip.gameObject.GetComponent<RectTransform>())
            {
                tip.gameObject.GetComponent<RectTransform>().localPosition = towards - offset;
            }


            
            
            
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        // Translate moves in local space by default, at dropSpeed units per second whatever the
        // frame rate.
        transform.Translate(Vector3.down * (dropSpeed * Time.deltaTime));
	}

    void OnMouseDown()
    {
        PlayerSaveHandler.instance.points++;

        if(GameObject.FindGameObjectWithTag("ProteinTip"))
        {
            GameObject.FindGameObjectWithTag("ProteinTip").GetComponent<ProteinTip>().tapped = true;
        }

        Destroy(this.gameObject);

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Kill")
        {
            Destroy(this.gameObject);
        }
    }
}

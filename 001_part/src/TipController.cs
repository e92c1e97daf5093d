using UnityEngine;
using UnityEngine.UI;
using UnityBase;

public class TipController : MonoBehaviour
{
    public string[] tips;
    Text tip;
    // Start is called before the first frame update
    void Start()
    {
        tip = GetComponent<Text>();

        // The integer upper bound is exclusive, so every tip can appear; an empty array throws.
        tip.text = tips[Random.Range(0, tips.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

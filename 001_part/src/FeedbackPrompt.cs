using UnityEngine;
using UnityBase;

public class FeedbackPrompt : MonoBehaviour
{
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        DetermineDisplayFeedback();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    bool GameFeedbackCondition()
    {
        if(PlayerSaveHandler.instance.gamesComplete > 0)//if game has been completed
        {
            return true;
        }

        return false;
    }

    void DetermineDisplayFeedback()
    {
        // The animator is only enabled here, so the prompt stays still unless feedback is unsent
        // and at least one game has been completed.
        if(GameManager.instance.GetFeedbackSubmitted() == false && GameFeedbackCondition())//if the player has not submitted feedback
        {
            anim.enabled = true;
        }
    }
}

using UnityEngine;

/// <summary>
/// Animator state hook that switches its animator off when the state is entered during the game
/// view.
/// </summary>
public class ControlAnimator : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (LevelManager.instance.currentView == CameraView.Game)
        {
            // Disabling the animator freezes the object in this state's pose until something
            // enables it again.
            animator.enabled = false;
        }
    }


}

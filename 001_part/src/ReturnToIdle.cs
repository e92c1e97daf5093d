using UnityEngine;

public class ReturnToIdle : StateMachineBehaviour
{
    FinalBossController boss;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss = animator.gameObject.GetComponent<FinalBossController>();

        // Both attack flags are cleared on entry, whichever one led here.
        animator.SetBool("Attack1", false);
        animator.SetBool("Attack2", false);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Idle is set on exit so the controller can head back to the idle state.
        animator.SetBool("Idle", true);
    }
}

using UnityEngine;

public class Move : StateMachineBehaviour
{
    FinalBossController boss;
    public float moveAmount = 1;
    public float speed = 5;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss = animator.gameObject.GetComponent<FinalBossController>();

        // Move is cleared on entry, so re-entering needs it set again.
        animator.SetBool("Move", false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Vector3 pointOfMove = new Vector3(boss.transform.position.x + moveAmount, boss.transform.position.y, boss.transform.position.z);

        // At most speed * deltaTime per frame, e.g. 5 * 0.02 = 0.1 units. The target is recomputed
        // from the current position, so the boss keeps moving right for the whole state.
        boss.transform.position = Vector3.MoveTowards(boss.transform.position, pointOfMove, speed * Time.deltaTime);
    }


    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
         animator.SetBool("Idle", true);
        
    }
}

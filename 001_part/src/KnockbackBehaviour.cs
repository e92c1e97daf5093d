using UnityEngine;

public class KnockbackBehaviour : StateMachineBehaviour
{
    FinalBossController boss;
    public float knockbackAmount = 2;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss = animator.gameObject.GetComponent<FinalBossController>();

        // The boss is pushed knockbackAmount units toward negative x in one jump on entry, not
        // over time.
        boss.transform.position = new Vector3(boss.transform.position.x - knockbackAmount, boss.transform.position.y, boss.transform.position.z);

        // Knockback is cleared, so another knockback needs it set again.
        animator.SetBool("Knockback", false);

        animator.SetBool("Idle", false);
        
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The integer Range excludes 2, so each attack is chosen half the time.
        int rand = Random.Range(0, 2);

        Debug.Log("Rand: " + rand);

        if (rand == 0)
        {
            animator.SetBool("Attack1", true);
        }
        else
        {
            animator.SetBool("Attack2", true);
        }
    }
}

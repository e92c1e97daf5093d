using UnityEngine;
public class Idle : StateMachineBehaviour
{
    FinalBossController boss;
    public float idleLength = 2;
    float idleCount;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss = animator.gameObject.GetComponent<FinalBossController>();

        // Idle is cleared on entry, so it must be set again before the next entry; Move and
        // ReturnToIdle set it on exit.
        animator.SetBool("Idle", false);
    }
    
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        idleCount += Time.deltaTime;

        // After idleLength seconds in the state the boss picks its next move, and the count
        // starts again.
        if (idleCount >= idleLength)
        {
            ChooseTransition(animator);
            idleCount = 0;
        }
    }
    
    void ChooseTransition(Animator anim)
    {
        // Thresholds: up to 75 moves, above 75 and below 88 sets Attack2, and 88 or more sets
        // Attack1, roughly 75/13/12 percent.
        float rand = Random.Range(0.0f, 100.0f);

        Debug.Log(rand);

        if (rand <= 75)//short range attack
        {
            Debug.Log("under 75");
            anim.SetBool("Move", true);
        }
        else
        {
            Debug.Log("over 75");
            if (rand >= 88)//long range attack
            {
                anim.SetBool("Attack1", true);
            }
            else//default teleport attack
            {
                anim.SetBool("Attack2", true);
            }
        }
    }
}

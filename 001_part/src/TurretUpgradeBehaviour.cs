using UnityEngine;

public class TurretUpgradeBehaviour : StateMachineBehaviour 
{
    public float playTime = 1f;// how long we wait before the animation loops
    float timer = 0;// time to keep track of state
    //check every frame if our animation has exceeded time than set it back to the beginning no matter what stage the animation is in
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer += Time.deltaTime;// update timer
        //if our timer has exceeded the time we set
        if (timer >= playTime)
        {
            animator.Play("UpgradeUIAnimation", -1, 0f);// reset the animation to the start 
            timer = 0;// and count a full playTime again
        }
    }
    //when finished reset timer
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing here lets the next entry count a full playTime again.
        timer = 0;
    }
}

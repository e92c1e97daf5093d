using UnityEngine;
using UnityEngine.UI;
using UnityBase;

[RequireComponent(typeof(Text))]//implicity instantiate the display and display the number of turrets that the user has assigned to a assigned turret
public class DisplayTurretUpgrade : MonoBehaviour
{
    [Editable("The turret that we want to upgrade")]
    public TurretController assignedTurret;
    Text display;

    Color clear;

    private void Awake()
    {
        // Text is cached in Awake so it is ready before the first Update.
        display = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Stages 0 and 1 show the active gun count; stage 2 and above shows "max".
        if(assignedTurret.upgradeStage <= 1)//if the assigned turret has less than two turrets
        {
            display.text = "guns: " + assignedTurret.activeTurrets;//display the amount of active turrets
        }
        else//the turret must have max turrets, so display the word max
        {
            display.text = "max";
        }
    }
}

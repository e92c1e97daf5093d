/*
 * Makes a button spend the player's points to upgrade the turret taken from its parent
 * DisplayTurretUpgrade, and plays its animator as a prompt only when the next upgrade is
 * affordable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class UpgradeTurret : MonoBehaviour 
{
    Button turretButton;
    TurretController assignedTurret;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();

        // This is read once in Awake, so the parent's assignedTurret must already be set when this
        // object wakes.
        assignedTurret = GetComponentInParent<DisplayTurretUpgrade>().assignedTurret;

        turretButton = GetComponent<Button>();
        
        turretButton.onClick.AddListener(Upgrade);

        anim.enabled = false;
    }
    void Update()
    {
        // Stage 2 is the last one; once the button is turned off here, nothing in this class turns
        // it back on.
        if(assignedTurret.upgradeStage == 2)
        {
            turretButton.interactable = false;
        }

        if (turretButton.interactable)
        {
            // Stage 0 is priced at upgradeCost[0] and every other stage below 2 at upgradeCost[1],
            // the same choice Upgrade makes.
            if (assignedTurret.upgradeStage == 0)
            {
                if (PlayerSaveHandler.instance.points >= LevelManager.instance.upgradeCost[0])
                {
                    anim.enabled = true;
                }
                else
                {
                    anim.enabled = false;
                }
            }
            else
            {
                if (PlayerSaveHandler.instance.points >= LevelManager.instance.upgradeCost[1])
                {
                    anim.enabled = true;
                }
                else
                {
                    anim.enabled = false;
                }
            }
        }
        else
        {
            anim.enabled = false;
        }
    }

    /// <summary>
    /// Upgrade does not check for stage 2 and depends on the button being non-interactable by then;
    /// with 150 points and upgradeCost[0] of 100, stage 0 leaves 50 points and calls UpgradeTurret.
    /// </summary>
    void Upgrade()
    {
        if(assignedTurret.upgradeStage == 0)
        {
            if(PlayerSaveHandler.instance.points >= LevelManager.instance.upgradeCost[0])
            {
                PlayerSaveHandler.instance.points -= LevelManager.instance.upgradeCost[0];
                assignedTurret.UpgradeTurret();
            }
        }
        else
        {
            if(PlayerSaveHandler.instance.points >= LevelManager.instance.upgradeCost[1])
            {
                PlayerSaveHandler.instance.points -= LevelManager.instance.upgradeCost[1];
                assignedTurret.UpgradeTurret();
            }
        }
    }

    /// <summary>
    /// Runs after Awake, so turretButton is set, and greys out a fully upgraded turret as soon as
    /// the panel is shown rather than waiting for Update.
    /// </summary>
    void OnEnable()
    {
        if(assignedTurret.upgradeStage == 2)
        {
            turretButton.interactable = false;
        }
    }
}

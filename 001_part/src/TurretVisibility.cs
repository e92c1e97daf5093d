/*
 * Picks a target for the TurretController on the same object while an attack is under way. On wave
 * 10 it points the turret at the Boss every frame. Otherwise, and only while the turret has no
 * target, it collects attacking viruses of the turret's type from visibility.visArea and ranks
 * them. It then hands the nearest one in the best rank to the turret and marks it as targeted, so
 * that other turrets rank it lower.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurretVisibility : MonoBehaviour 
{
    TurretController turret;
    public Visibility visibility;

    List<VirusController> highPriority = new List<VirusController>();
    List<VirusController> medPriority = new List<VirusController>();
    List<VirusController> lowPriority = new List<VirusController>();

    void Start()
    {
        turret = GetComponent<TurretController>();
    }

    void Update()
    {
        //Assign target to an available virus

        if (LevelManager.instance.isAttacking)
        {
            if(PlayerSaveHandler.instance.wave == 10)
            {
                TargetBoss();
            }

            else if (turret.currentTarget == null)
            {
                CheckForViruses();
            }     
        }
    }

    void TargetBoss()
    {
        if (GameObject.FindGameObjectWithTag("Boss"))
        {
            turret.currentTarget = GameObject.FindGameObjectWithTag("Boss");
        }
    }

    void CheckForViruses()
    {
        Collider[] checkArr = visibility.visArea;
        List<VirusController> foundViruses = new List<VirusController>();
        foreach (Collider c in checkArr)
        {
            // Unity's bool check drops destroyed colliders as well as null entries.
            if (c)
            {
                if (c.GetComponent<VirusController>() != null)
                {
                    VirusController v = c.GetComponent<VirusController>();
                    if (v.type == turret.myTarget)
                    {
                        if (v.attacking)
                        {
                            foundViruses.Add(c.GetComponent<VirusController>());
                        }
                    }
                }
            }
        }

        if (foundViruses.Count > 0)
        {
            AssignTarget(foundViruses);
        }
    }

    void AssignTarget(List<VirusController> targets)
    {
        highPriority.Clear();
        medPriority.Clear();
        lowPriority.Clear();

        foreach (VirusController c in targets)
        {
            // Untargeted viruses rank high whether they are shielded or not, shielded targeted
            // ones rank medium, and unshielded targeted ones rank low. So a targeted shielded
            // virus loses to any untargeted one but beats a targeted unshielded one.
            if (c.isShielded && !c.GetIsTargeted())
            {
                highPriority.Add(c);
            }
            else if (c.isShielded && c.GetIsTargeted())
            {
                medPriority.Add(c);
            }
            else if (!c.isShielded && c.GetIsTargeted())
            {
                lowPriority.Add(c);
            }
            else if (!c.isShielded && !c.GetIsTargeted())
            {
                highPriority.Add(c);
            }
            else
            {
                lowPriority.Add(c);
            }
        }

        // Only the best non-empty rank is searched, even if a closer virus sits in a lower one.
        if(highPriority.Count > 0)
        {
            SetTarget(FindClosest(highPriority));
        }
        else if(medPriority.Count > 0)
        {
            SetTarget(FindClosest(medPriority));
        }
        else if(lowPriority.Count > 0)
        {
            SetTarget(FindClosest(lowPriority));
        }
    }

    /// <summary>
    /// Distance here is vertical only: the gap in y between the virus and the turret.
    /// </summary>
    VirusController FindClosest(List<VirusController> viruses)
    {

        VirusController closest = null;

        float shortestDist = float.MaxValue;
        
        for (int x = 0; x < viruses.Count; x++)
        {

            // With matching turrets and more than one candidate, the nearest of the viruses that
            // are closer to this turret than to one of the matching turrets wins; when none is,
            // nothing is picked.
            if(turret.similarTurrets.Count > 0 && viruses.Count > 1)
            {
                // Example: this turret is at y = 0 and a matching turret at y = 4. A virus at y =
                // 1 (1 against 3) is kept, and a virus at y = 3 (3 against 1) is skipped.
                float dist = Mathf.Abs(viruses[x].transform.position.y - turret.transform.position.y);

                for (int i = 0; i < turret.similarTurrets.Count; i++)
                {
                    float otherDist = Mathf.Abs(viruses[x].transform.position.y - turret.similarTurrets[i].transform.position.y);

                    if(otherDist > dist && dist < shortestDist)
                    {
                        shortestDist = dist;
                        closest = viruses[x];
                    }
                    
                }
            }
            else
            {
                // With a single candidate or no matching turrets, the virus nearest in y wins.
                float dist = Mathf.Abs(viruses[x].transform.position.y - turret.transform.position.y);

                if (dist < shortestDist)
                {
                    shortestDist = dist;
                    closest = viruses[x];
                }
            }


            
        }

        return closest;
    }

    void SetTarget(VirusController target)
    {
        // A null pick only logs, so the turret stays without a target and the search runs again on
        // the next frame.
        if (target != null)
        {
            turret.currentTarget = target.gameObject;
            target.SetTargeted(true);
        }
        else
        {
            Debug.Log("No valid target");
        }
        
    }

}

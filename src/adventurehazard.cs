/*
 * Pushes whoever enters the trigger across the hazard. The entrant's modAgent gets extramoves
 * toward the edge farther from where it entered, or toward tedge1 on a tie. Both distances are
 * taken from the entrant's position at the moment it enters.
 */
using UnityEngine;

public class adventurehazard : MonoBehaviour
{
    public Transform tedge1;
    public Transform tedge2;
    public hazardbane banescript;
    public hazardsfx sfxscript;
    public int ihazardwalk;
    adventureguimain guiscript;
    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter(Collider cwhoentered)
    {
        // The entering collider's object must carry a modAgent.
        modAgent agentscript = cwhoentered.gameObject.GetComponent<modAgent>();
        float edge1dist = Vector3.Distance(cwhoentered.transform.position, tedge1.position);
        float edge2dist = Vector3.Distance(cwhoentered.transform.position, tedge2.position);
        if (edge1dist >= edge2dist)
        {
            agentscript.extramoves(tedge1);
        }
        else
        {
            agentscript.extramoves(tedge2);
        }
        print(gameObject);
    }
    void OnTooltip()
    {
        print(gameObject);
    }
}

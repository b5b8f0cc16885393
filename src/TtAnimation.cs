/*
 * Moves party characters across a NavMesh by root motion. Each frame a character checks whether it
 * is walkmaster's active PC; a left click then picks walkable ground and sends it and the other
 * party members to formation points there. SetDestination waits for the path, places a marker and
 * tells TTPC a move began. UpdateMove feeds the animator the remaining distance, turns toward the
 * next corner and ends the move within stopping distance.
 */
using UnityEngine;
using UnityEngine.AI;


public class TtAnimation : MonoBehaviour
{
    protected NavMeshAgent agent;
    protected Animator animator;
    public GameObject particle;
    protected Object particleClone;
    walkmaster walkscript;
    bool bismoving;
    bool bisleader;
    bool bmovementlosset;
    bool bispc;
    /// <summary>
    /// Set when a destination is accepted and cleared when the move ends, so movementlosoff is sent
    /// once per move.
    /// </summary>
    bool moveloson;
    public string idle;
    [HideInInspector]
    public TTPC thisttpc;


    void Awake()
    {
        if (gameObject.tag == "PC")
        {
            bispc = true;
            thisttpc = GetComponent<TTPC>();
        }
        else
        {
            bispc = false;
        }
    }


    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // UpdateMove turns the body with LookAt, so the agent must not rotate it as well.
        agent.updateRotation = false;
        animator = GetComponent<Animator>();
        if (idle != string.Empty)
        {
            animator.SetBool(idle, true);
        }
        particleClone = null;
        bismoving = false;
        bisleader = false;
        bmovementlosset = false;
        GameObject ouniversalgo = GameObject.Find("U1");
        walkscript = ouniversalgo.GetComponent<walkmaster>();
    }


    void Update()
    {
        if (walkmaster.oactivepc == gameObject)
        {
            bisleader = true;
        }
        else
        {
            bisleader = false;
        }
        // Only the leader reads the click, so one click moves the whole party once rather than
        // once per member.
        if (bisleader && Input.GetMouseButtonDown(0) && bispc && walkmaster.bttcontrolson && !walkmaster.bisOvergui)
        {
            RaycastDestination();
        }

        UpdateMove();
    }


    void RaycastDestination()
    {
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 10000);
        RaycastHit hittarget = new RaycastHit();
        Vector3 vcamera = Camera.main.gameObject.transform.position;
        float fintohitpos=9999f;
        bool bhitfound=false;
        for(int i=0; i<hits.Length; i++){
            RaycastHit hit=hits[i];
            // Distance runs from the camera to each hit point, and the nearest Ground, Stair or
            // Terrain collider wins; all other colliders are ignored.
            float fhit= Vector3.Distance(vcamera, hit.point);
            bool bcollidergoodtomove=false;
            if(hit.collider.name.Contains("Ground")||hit.collider.name.Contains("Stair")||hit.collider.name=="Terrain"){
                bcollidergoodtomove=true;
            }
            if(bcollidergoodtomove&&fhit<fintohitpos){
                bhitfound=true;
                hittarget=hit;
                bismoving=true;
                fintohitpos=fhit;
            }
        }
        if(bhitfound&&!walkmaster.bisOvergui && !combatmaster.bisincombat)
        {
            StartCoroutine(SetDestination(hittarget.point));
            // iteam counts only the other members, in ttravelpcs order: a click at (10, 0, 5)
            // sends them to (12.5, 0, 7), (12.5, 0, 5) and (12.5, 0, 3), and a fourth follower
            // would get only the x offset.
            int iteam=0;
            foreach(Transform ttravelpc in walkscript.ttravelpcs)
            {
                if(ttravelpc != null && ttravelpc!=transform)
                {
                    TtAnimation ttanim=ttravelpc.GetComponent<TtAnimation>();
                    Vector3 vhit=hittarget.point;
                    vhit.x+=2.5f;
                    if(iteam==0){
                        vhit.z+=2;
                    }
                    if(iteam==1){
                        //stay in middle
                    }
                    if(iteam==2){
                        vhit.z-=2;
                    }
                    iteam++;
                    StartCoroutine(ttanim.SetDestination(vhit));
                }
            }
        }
    }


    System.Collections.IEnumerator SetDestination(Vector3 destination)
    {
        agent.SetDestination(destination);
        // Waiting out pathPending lets agent.destination hold the resolved point before the marker
        // is placed there.
        while (agent.pathPending)
        {
            yield return null;
        }
        if (particleClone != null)
        {
            Destroy(particleClone);
            particleClone = null;
        }
        particleClone = Instantiate(particle, agent.destination, Quaternion.identity);
        moveloson = true;
        thisttpc.movementloson(bisleader);
    }


    void UpdateMove()
    {
        // Done means a path is ready and the remaining distance is within stoppingDistance; the
        // marker is removed, and movementlosoff is sent only if a move was started and thisttpc is
        // set.
        if (AgentDone())
        {
            bismoving = false;
            animator.SetFloat("Dist", 0f);
            if (particleClone != null)
            {
                Destroy(particleClone);
                particleClone = null;
            }
            if (thisttpc && moveloson)
            {
                thisttpc.movementlosoff();
                moveloson = false;
            }
        }
        else
        {
            float fdist = agent.remainingDistance;
            animator.SetFloat("Dist", fdist);
            Vector3 vdir = agent.steeringTarget;
            vdir.y = transform.position.y;
            transform.LookAt(vdir, Vector3.up);
        }
    }


    void OnAnimatorMove()
    {
        // The animator's displacement for the frame, divided by the frame time, becomes the
        // agent's velocity: 0.05 units over 0.02 s gives 2.5 units per second.
        agent.velocity = animator.deltaPosition / Time.deltaTime;
    }


    protected bool AgentDone()
    {
        return !agent.pathPending && AgentStopping();
    }


    protected bool AgentStopping()
    {
        return agent.remainingDistance <= agent.stoppingDistance;
    }


    public void newTThud(GameObject hudspawwned)
    {
        hudspawwned.transform.parent = transform;
        RectTransform rtrect = hudspawwned.GetComponent<RectTransform>();
        // Dividing by the character's y scale keeps the HUD about 2 world units above the pivot:
        // at scale 0.5 the local offset is 4.
        float fyheight = 2f / transform.localScale.y;
        rtrect.localPosition = new Vector3(0f, fyheight, 0f);
        Canvas chud = hudspawwned.GetComponent<Canvas>();
        chud.worldCamera = Camera.main;
        CameraFacingBillboard cfb = hudspawwned.GetComponent<CameraFacingBillboard>();
        cfb.m_Camera = Camera.main;
        UnityEngine.UI.RawImage txportrait = hudspawwned.transform.Find("Portrait BG/Portrait").GetComponent<UnityEngine.UI.RawImage>();
        // PCs take their portrait from clickoncharacter's character script; other characters read
        // it from basecharacterinfo.
        if (gameObject.tag == "PC")
        {
            txportrait.texture = GetComponent<clickoncharacter>().characterscript.txpcportrait;
        }
        else
        {
            txportrait.texture = GetComponent<basecharacterinfo>().txpcportrait;
        }
    }
}

/*
 * Moves a character with a NavMeshAgent while animation root motion supplies the real velocity. A
 * left click on a PC picks the nearest ground, stair or terrain hit as the destination and shows a
 * marker for the active character. Each frame, Update sets the stopping distance (the leader value
 * for the active character, 3 or 4 for followers). SetupAgentLocomotion then turns the agent's
 * desired velocity into speed and heading, and toggles the PC's movement line-of-sight mode on
 * each change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class modAgent : MonoBehaviour
{

	public GameObject particle;
	public float fleaderdistance = .5f;


	protected NavMeshAgent		agent;
	protected Animator			animator;
	protected Locomotion		locomotion;

	protected Object particleClone;

	private walkmaster walkscript;
	private statemachinedialogue talkscript;
	private bool bismoving;
	private bool bisfollowing;
	private bool bmovementlosset;

	[HideInInspector]
	public bool bishazardapprocah;
	[HideInInspector]
	public static bool bconvogoing;
	[HideInInspector]
	public bool bconvoongoingcheck;
	[HideInInspector]
	public bool biscrossinghazard;
	private bool bispc;
	private bool bmovetest;
	[HideInInspector]
	public TTPC thisttpc;

	void Awake()
	{
		// Only objects tagged PC react to clicks and drive the TTPC line-of-sight calls.
		if(gameObject.tag == "PC")
		{
			bispc = true;
			thisttpc = GetComponent<TTPC>();
		}
		else
		{
			bispc = false;
		}
	}

	void Start ()
	{
		agent = GetComponent<NavMeshAgent>();
		agent.updateRotation = false;
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);
		particleClone = null;
		bismoving = false;
		bisfollowing = false;
		bishazardapprocah = false;
		// bconvogoing is static, so each agent's Start resets it for every agent.
		bconvogoing = false;
		biscrossinghazard = false;
		bmovementlosset = false;
		// Requires a scene object named U1 that carries walkmaster.
		GameObject gameplaymaster = GameObject.Find ("U1");
		walkscript = gameplaymaster.GetComponent<walkmaster>();

	}

	protected void SetDestination()
	{
		// Casts through all colliders up to 10000 units. Among hits whose collider name contains
		// Ground or Stair, or is exactly Terrain, the hit nearest the camera wins.
		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 10000f);
		RaycastHit hit = new RaycastHit();
		Vector3 worldPos = Camera.main.gameObject.transform.position;
		float groundDistance = 9999f;
		bool bisground = false;
		for(int i =0; i<hits.Length; i++)
		{
			RaycastHit testhit = hits[i];
			float testDistance = Vector3.Distance(worldPos, testhit.point);
			if(testhit.collider.name.Contains("Ground") && testDistance < groundDistance)
			{
				bisground = true;
				hit = testhit;
				bismoving = true;
				groundDistance = testDistance;
			}
			if(testhit.collider.name.Contains("Stair") && testDistance < groundDistance)
			{
				bisground = true;
				hit = testhit;
				bismoving = true;
				groundDistance = testDistance;
			}
			if(testhit.collider.name == "Terrain" && testDistance < groundDistance)
			{
				bisground = true;
				hit = testhit;
				bismoving = true;
				groundDistance = testDistance;
			}
		}
		// A ground hit is ignored while the pointer is over the GUI or combat is running.
		if(bisground && !walkmaster.bisOvergui && !combatmaster.bisincombat)
		{
				if (particleClone!=null)
				{
					Destroy(particleClone);
					particleClone = null;
				}
				Quaternion rot = new Quaternion();
				// Turns the marker so that its forward axis follows the surface normal.
				rot.SetLookRotation(hit.normal, Vector3.forward);
				if(walkmaster.oactivepc == gameObject)
				{
					particleClone = Instantiate(particle, hit.point, rot);
				}
				// Clears the current path before setting the new destination.
				agent.ResetPath();
				agent.destination = hit.point;

		}
	}

	/// <summary>
	/// Sends the agent to a given transform using the leader stopping distance. A new marker is
	/// created only when this is the active character.
	/// </summary>
	public void extramoves(Transform tdestination)
	{
		print ("EXTRAMOVES FIRING FOR: "+gameObject);
		agent.stoppingDistance = fleaderdistance;

		agent.destination = tdestination.position;
		bismoving = true;
		if (particleClone!=null)
		{
			Destroy(particleClone);
		}
		if(walkmaster.oactivepc == gameObject)
		{
			particleClone = Instantiate(particle, tdestination.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// On arrival it stops the animation and removes the marker. Otherwise it animates only while
	/// bismoving is set. bmovementlosset makes movementloson and movementlosoff fire once per
	/// change instead of every frame.
	/// </summary>
	protected void SetupAgentLocomotion()
	{
		if( AgentDone() )
		{
			bismoving = false;
			locomotion.Do(0,0);
			if(bispc && bmovementlosset)
			{
				thisttpc.movementlosoff();
				bmovementlosset = false;
			}
			if (particleClone!=null)
			{
				Destroy(particleClone);
				particleClone = null;
			}
		}
		else
		{
			float speed = agent.desiredVelocity.magnitude;
			// Puts the desired velocity into local space. atan2(x, z) in degrees gives the heading
			// relative to facing; for example, local (1, 0, 1) gives 45, so turns to the right are
			// positive.
			Vector3 velocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
			float direction = Mathf.Atan2(velocity.x,velocity.z) * 180f / 3.14159f;
			if (bismoving)
			{
				locomotion.Do(speed, direction);
				if(bispc && !bmovementlosset)
				{
					// Passes true for the leader and false for a follower.
					thisttpc.movementloson(!bisfollowing);
					bmovementlosset = true;
				}
			}
			else
			{
				locomotion.Do(0,0);
				if(bispc && bmovementlosset)
				{
					thisttpc.movementlosoff();
					bmovementlosset = false;
				}
			}
		}
	}

	/// <summary>
	/// The agent takes its velocity from the animation step over the frame, so 0.05 units in 0.02 s
	/// gives 2.5 units/s. Rotation comes from the animator because updateRotation is off.
	/// </summary>
	private void OnAnimatorMove()
	{
		agent.velocity = animator.deltaPosition / Time.deltaTime;
		transform.rotation = animator.rootRotation;
	}

	/// <summary>
	/// Done only when no path is still being computed and the remaining distance is within the
	/// stopping distance.
	/// </summary>
	protected bool AgentDone()
	{
		return !agent.pathPending && AgentStopping();
	}

	protected bool AgentStopping()
	{
		return agent.remainingDistance <= agent.stoppingDistance;
	}

	public void dropdead()
	{
		animator.SetBool("dead", true);
	}

	/// <summary>
	/// Sets the Gesture parameter and resets it to 0 after fendtime seconds. Overlapping calls each
	/// schedule their own reset.
	/// </summary>
	public void walktalkgestures(int igesture, float fendtime)
	{
		animator.SetInteger("Gesture",igesture);
		StartCoroutine (animend (fendtime));
	}

	IEnumerator animend (float fendtime)
	{
		yield return new WaitForSeconds(fendtime);
		animator.SetInteger("Gesture",0);
	}

	void Update ()
	{
		if(walkmaster.oactivepc == gameObject)
		{
			agent.stoppingDistance = fleaderdistance;
			bisfollowing = false;
		}
		else if(!bisfollowing)
		{
			// The int overload of Random.Range excludes its maximum, so this picks 3 or 4, once,
			// when following begins.
			agent.stoppingDistance = Random.Range(3,5);
			bisfollowing = true;
		}
		// Clicks move only PCs, and only while the shared walkmaster flags allow exploration
		// input.
		if (Input.GetMouseButtonDown(0) && bispc && walkmaster.bttcontrolson && !walkmaster.bisOvergui)
		{
			SetDestination();
		}
		SetupAgentLocomotion();
	}
}

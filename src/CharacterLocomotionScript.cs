/*
 * Drives an Animator from keyboard input each frame and draws a legend of the controls on screen.
 * Q and E also rotate the transform directly, while Speed, Direction and Turn are eased toward
 * their targets.
 */
using UnityEngine;
using System.Collections;

public class CharacterLocomotionScript : MonoBehaviour {
	
	private Animator anim;
	
	
	
	void Start () {
		anim = transform.GetComponent<Animator>();
	}
	
	void OnGUI(){
		GUILayout.Label("CONTROLS");
		GUILayout.Label("Movement: W A S D");
		GUILayout.Label("Turn: Q E");
		GUILayout.Label("Jump: Spacebar");
		GUILayout.Label("Extra Animations: 1 2 3");
	}
	
	void Update () {
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");	
		
		// set speed and direction
		anim.SetFloat("Speed",v,0.15f,Time.deltaTime);	
		anim.SetFloat("Direction",h,0.15f,Time.deltaTime);
		
		// rotation
		if(Input.GetKey("q")){
			anim.SetFloat("Turn",-1f,0.1f,Time.deltaTime);
			transform.Rotate(Vector3.up * (Time.deltaTime+-2f));
		}else if(Input.GetKey("e")){
			anim.SetFloat("Turn",1f,0.1f,Time.deltaTime);
			transform.Rotate(Vector3.up * (Time.deltaTime+2f));
		}else{anim.SetFloat("Turn",0,0.1f,Time.deltaTime);};
		
		
		
		// jump
		if(Input.GetButton("Jump"))
		{
			// While Jump is held, a new coroutine starts every frame, so the bool is raised again
			// on each of those frames.
			StartCoroutine(TriggerAnimatorBool("Jump"));
		}			
		
		// extra animations
		if(Input.GetKeyDown("1"))
		{
			anim.SetTrigger("extra0");
		}
		if(Input.GetKeyDown("2"))
		{
			anim.SetTrigger("extra1");
		}
		if(Input.GetKeyDown("3"))
		{
			anim.SetTrigger("extra2");
		}
	}	
	
	/// <summary>
	/// Raises the named bool for one frame only: it is set, the coroutine yields one frame, and
	/// then it is cleared.
	/// </summary>
	IEnumerator TriggerAnimatorBool(string name){
		anim.SetBool(name,true);
		yield return null;
		anim.SetBool(name,false);			
	}
}

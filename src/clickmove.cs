using UnityEngine;

public class clickmove : MonoBehaviour {
	public GameObject ome;
	public GameObject owhosactive;
	public static Vector3 vfocus;
	private Vector3 targetPosition;
	private CharacterController character;
	private Vector3 dir;
	public float destinationDistance;
	public static float olddist;
	public float speed = 3.0f; //Change this to change the movement speed

	
	void  Start (){
		//Load the character controller component once at the begining to save CPU processing
		character = GetComponent<CharacterController>();
		targetPosition = transform.position;
	}
	
	void  Update (){
		owhosactive = clickon.whosactive;
		ome = gameObject;
		if(owhosactive == ome && Input.GetKeyDown(KeyCode.Mouse1) == true){
			//Create a plane to cast the ray
			Plane playerPlane = new Plane(Vector3.up, transform.position);
		
			//Create a ray and ray distance from the mouse position
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			float hit = 0.0f;
			
			//Set the target position to move the player to
			if (playerPlane.Raycast (ray, out hit)) {
				targetPosition = ray.GetPoint(hit);
				olddist = 0; //a new target takes a new direction
			}
		}
		
		//Check the true distance of the target from the player
		destinationDistance = (Vector3.Distance(targetPosition, transform.position));
		
		//Get the target direction if the distance between them is greater than 0.1 (this is to prevent the player from getting too close and spinning due to Quaternion.LookRotation)
		if(destinationDistance > .1f){
			if(destinationDistance > olddist || destinationDistance < 1.5){
				dir = targetPosition - transform.position;
				dir.y = 0;
				olddist = destinationDistance;
				print ("updating");
			}
			
			//Apply simple movement using targeted distance to the character controller
			character.SimpleMove(dir * speed);
			
			vfocus = transform.position;
			
			//Use quaternion to set the direction to look towards instead of using transform.LookAt (otherwise, the player would face the target when close)
			transform.rotation = Quaternion.LookRotation(dir);
			
		}
	}
}

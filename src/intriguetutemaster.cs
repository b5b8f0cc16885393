/*
 * Every frame, copies the static flag, which is cleared on start, into an instance field.
 */
using UnityEngine;

public class intriguetutemaster : MonoBehaviour {
public static bool bisintute;
public bool btutetrigger;

void Start(){
	bisintute=false;
}

void Update(){
	btutetrigger=bisintute;
}

} //class

/*
 * Empty component that makes Unity add an Animator, CapsuleCollider and Rigidbody wherever it is
 * attached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]

public class scriptstore : MonoBehaviour {

}

// Stand-in for the Mecanim sample's Locomotion helper: feeds a speed and a direction angle into
// the animator's Speed and Direction floats.
using UnityEngine;

public class Locomotion
{
	readonly Animator animator;
	public Locomotion(Animator animator) { this.animator = animator; }
	public void Do(float speed, float direction)
	{
		if (!animator) return;
		animator.SetFloat("Speed", speed, 0.1f, Time.deltaTime);
		animator.SetFloat("Direction", direction, 0.1f, Time.deltaTime);
	}
}

using UnityEngine;

/// <summary>
/// Spawns the particle effect at this object without rotation.
/// </summary>
public class oeparticlefx : objectiveevent // Spawn particle fx
{
	public GameObject eventparticlefx;

	public override void objectiveeventgo ()
	{
        // spawn the fx in the right place
        UnityEngine.Object.Instantiate(eventparticlefx, transform.position, Quaternion.identity);
	}
}

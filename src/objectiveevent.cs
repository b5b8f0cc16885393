using UnityEngine;

/// <summary>
/// Base class for mission objective reactions. The default objectiveeventgo does nothing.
/// </summary>
public class objectiveevent : MonoBehaviour
{

	public int barkercode; // Use this to tie barkers to particular events.
	
	public virtual void objectiveeventgo ()
	{
		
	}
}

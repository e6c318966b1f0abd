using UnityEngine;
using System.Collections;

public class FlashingScript : MonoBehaviour 
{
	public float flashTime; // How long should the object be hidden/visible?
	public bool disableFlashing; // If on, the object is visible at all times (ignores starting).
	public bool startVisible; // Should the object start visibly?

	MeshRenderer meshRenderer;

	/// <summary>
	/// Setting the duration restarts the cycle so the new time takes effect right away.
	/// </summary>
	public float FlashTime{
		get {return flashTime;}
		set {StopCoroutine("Flash"); flashTime = value; StartCoroutine("Flash");}
	}

	/// <summary>
	/// The coroutine is started again on every enable, because Unity stops coroutines when an
	/// object is disabled.
	/// </summary>
	void OnEnable ()
	{
		meshRenderer = GetComponent<MeshRenderer>();
		StartCoroutine("Flash"); // Begin flashing.
	}

	public IEnumerator Flash()
	{
		if(startVisible)
		{
			GetComponent<Renderer>().enabled = true;
			yield return new WaitForSeconds(flashTime);
		}
		while(true)
		{
			// While flashing is disabled the renderer is forced on every frame.
			if(disableFlashing)
			{
				meshRenderer.enabled = true;
				yield return null;
			}
			else
			{
				// The renderer stays hidden and visible for flashTime each, so one full blink
				// lasts two flashTime.
				GetComponent<Renderer>().enabled = false;
				yield return new WaitForSeconds(flashTime);
				GetComponent<Renderer>().enabled = true;
				yield return new WaitForSeconds(flashTime);
			}
		}
	}
}

/*
 * While a collider stays in this trigger, every Projector under its root object ignores all layers
 * except 19; on exit they ignore all layers except 8.
 */
using UnityEngine;

public class BlobShadowTriggerScript : 	MonoBehaviour 
{
	public void OnTriggerStay(Collider other)
	{
		GameObject vehicle = other.gameObject.transform.root.gameObject;

		Projector[] projectors = vehicle.GetComponentsInChildren<Projector>();

		foreach (Projector proj in projectors)
		{				
			if (proj)
			{				
				// One set bit, inverted, yields a mask of every layer but that one, so the
				// projector draws only onto it.
				int layerMask = 1 << 19;
				layerMask = ~layerMask;
				
				proj.ignoreLayers = layerMask;
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		GameObject vehicle = other.gameObject.transform.root.gameObject;
		
		Projector[] projectors = vehicle.GetComponentsInChildren<Projector>();

		foreach (Projector proj in projectors)
		{				
			if (proj)
			{				
				int layerMask = 1 << 8;
				layerMask = ~layerMask;
				
				proj.ignoreLayers = layerMask;
			}
		}
	}
}

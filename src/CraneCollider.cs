/*
 * Keeps a box collider matched to the crane's reach. Each frame after movement it copies the crane
 * parts' rotations. It also stretches the box along x by how far the hook has moved from its
 * starting distance to the body.
 */
using UnityEngine;

public class CraneCollider : MonoBehaviour
{
	public Transform craneBody;
	public Transform hook;
	public Transform crane;
	public Transform myCollider;
	private BoxCollider realCollider;

	private float startX;
	private float startXSize;
	private float hookStartPosOffset;
	
	private Vector3 currentCenter;
	private Vector3 currentSize;
	
	private float currDistanceOffset;
	private float distanceOffset;
	
	void Awake ()
	{
		realCollider = myCollider.GetComponent<BoxCollider>();
		startX = realCollider.center.x;
		startXSize = realCollider.size.x;
		hookStartPosOffset = Vector3.Distance(hook.position, craneBody.position);
		
		currentCenter = realCollider.center;
		currentSize = realCollider.size;
	}
	
	void LateUpdate ()
	{
		transform.rotation = craneBody.rotation;
		myCollider.rotation = crane.rotation;
		
		currDistanceOffset = Vector3.Distance(hook.position, craneBody.position);
		distanceOffset = currDistanceOffset - hookStartPosOffset;
		
		// The centre shifts by half the growth so only the far end moves: a hook 4 units farther
		// gives centre +2 and size +4.
		currentCenter.x = startX + (distanceOffset / 2.0f);
		realCollider.center = currentCenter;
		
		currentSize.x = startXSize + distanceOffset;
		realCollider.size = currentSize;
	}
}

/*
 * Starts disabled with its path line hidden. The game start and end handlers take no action.
 */
using UnityEngine;

public class CrateNavigation : MonoBehaviour
{
	private PaletaBehaviour	crate;

	public Transform		crateCollector;
	public LineRenderer		pathRenderer;
	
	private Vector3			endPoint;

	private NavMeshPath		path;
	private NavMeshHit		hit;
	
	private Vector3			startPoint;

	void Awake ()
	{
		enabled = false;
		
		pathRenderer.enabled = false;
	}
	
	void OnGameStart ()
	{
	}

	void OnGameEnd (bool win)
	{
	}
}

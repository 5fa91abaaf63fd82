/*
 * Moves this object to the opposite GameController boundary whenever it passes one on x or y, and
 * sets z to 0 each time it does.
 */
using UnityEngine;

public class ObjectBoundaryController : MonoBehaviour {

	
	// Update is called once per frame
	void Update () 
	{
		// A wrapped coordinate lands exactly on a boundary, so the later strict checks leave it
		// there.
		if (transform.position.x > GameController.gc.boundaryRH)
		{
			transform.position = new Vector3(GameController.gc.boundaryLH, transform.position.y, 0);
		}

		if (transform.position.x < GameController.gc.boundaryLH)
		{
			transform.position = new Vector3(GameController.gc.boundaryRH, transform.position.y, 0);
		}

		if (transform.position.y > GameController.gc.boundaryUPR)
		{
			transform.position = new Vector3(transform.position.x, GameController.gc.boundaryLWR, 0);
		}
		
		if (transform.position.y < GameController.gc.boundaryLWR)
		{
			transform.position = new Vector3(transform.position.x, GameController.gc.boundaryUPR, 0);
		}

	}//update
}//class

using UnityEngine;

/// <summary>
/// Copies the rotation of another object every frame and shifts itself right by twice boundaryRH
/// when that object nears the left edge.
/// </summary>
public class MirrorParentScreenEdge : MonoBehaviour {

	public GameObject edgeMirrorObject;




	// Update is called once per frame
	void Update () {
		transform.rotation =  edgeMirrorObject.transform.rotation;

		// The 0.5 margin fires the shift just before the followed object reaches boundaryLH. For
		// example, with boundaryLH -8, the check passes once x is at or below -7.5.
		if (edgeMirrorObject.transform.position.x <= GameController.gc.boundaryLH + 0.5f)
		{
			// This adds 2 * boundaryRH and does not set a position. It runs again on every frame
			// the condition holds, so the offset can build up.
			transform.position += new Vector3(GameController.gc.boundaryRH, 0, 0) * 2f;
		}
	}
}

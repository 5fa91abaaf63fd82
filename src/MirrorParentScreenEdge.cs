using UnityEngine;

/// <summary>
/// Copies the rotation of another object every frame and stands twice boundaryRH to its right
/// while that object nears the left edge.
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
			// This sets the position to the followed object's plus 2 * boundaryRH, one screen width to
			// its right, so the mirror shows at the right edge however long the object stays there.
			transform.position = edgeMirrorObject.transform.position + new Vector3(GameController.gc.boundaryRH, 0, 0) * 2f;
		}
	}
}

using UnityEngine;

/// <summary>
/// The ship's laser bolt: flies forward along its transform.up from the origin it is given and
/// disables itself once it has covered its range. Without UpdateRange, as the four-way shot's
/// projectiles are fired, it flies from where it is enabled at defaultRange.
/// </summary>
public class Projectile01Controller : MonoBehaviour {

	public float speed = 40f;
	public float defaultRange = 8f;

	private Vector2 origin;
	private float range;
	private bool rangeGiven;

	public void UpdateRange (Vector2 origin_, float range_) {
		origin = origin_;
		range = range_;
		rangeGiven = true;
	}

	void OnEnable () {
		if (!rangeGiven) {
			origin = transform.position;
			range = defaultRange;
		}
	}

	void Update () {
		transform.position += transform.up * speed * Time.deltaTime;
		if (((Vector2)transform.position - origin).magnitude >= range) {
			gameObject.SetActive (false);
		}
	}

	void OnDisable () {
		rangeGiven = false;
	}
}

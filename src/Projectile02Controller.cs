using UnityEngine;

/// <summary>
/// The enemy shot: flies straight ahead along its transform.up, hits the ship it meets and
/// disables itself after lifeTime seconds anyway, which hands it back to its pool.
/// </summary>
public class Projectile02Controller : MonoBehaviour {

	public float speed = 3f;
	public float lifeTime = 4f;

	private float timer_life;

	void OnEnable () {
		timer_life = lifeTime;
	}

	void Update () {
		transform.position += transform.up * speed * Time.deltaTime;
		timer_life -= Time.deltaTime;
		if (timer_life <= 0f) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			PlayerController.pc.RegisterPlayerHit (gameObject);
			gameObject.SetActive (false);
		}
	}
}

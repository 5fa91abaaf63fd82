using UnityEngine;

/// <summary>
/// The enemy bubble. Floaters drift in a direction picked when enabled and chasers head for the
/// ship; the armed kinds fire at the ship every fireTime seconds. Its first children are the outer
/// protection and the inner protection.
/// </summary>
public class BubbleObjectController : MonoBehaviour {

	public ENEMY_SIZE size;
	public POOL_TYPE type;

	public float defaultSpeed = 1f;
	public float fireTime = 3f;
	public int value = 10;

	private float speed;
	private bool hit;
	private float timer_fire;
	private Vector3 direction;
	private GameObject shot;

	void OnEnable () {
		// a bubble out of the pool again starts unhit, at its default speed
		hit = false;
		speed = defaultSpeed;
		timer_fire = fireTime;
		float angle = Random.Range (0f, 2f * Mathf.PI);
		direction = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0);
	}

	void Update () {
		if (type == POOL_TYPE.chaser || type == POOL_TYPE.armedChaser) {
			direction = (PlayerController.pc.transform.position - transform.position).normalized;
		}
		transform.position += direction * speed * Time.deltaTime;

		if (type == POOL_TYPE.armedFloater || type == POOL_TYPE.armedChaser) {
			timer_fire -= Time.deltaTime;
			if (timer_fire <= 0f) {
				Fire ();
				timer_fire = fireTime;
			}
		}
	}

	void Fire () {
		shot = ObjectPool.pool.ReturnObject (POOL_TYPE.projectileEnemy);
		if (shot == null) {
			return;
		}
		Vector3 toPlayer = PlayerController.pc.transform.position - transform.position;
		shot.transform.position = transform.position;
		shot.transform.rotation = Quaternion.Euler (0, 0, Mathf.Atan2 (-toPlayer.x, toPlayer.y) * Mathf.Rad2Deg);
		shot.SetActive (true);
	}

	GameObject Protection (string tag_) {
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).tag == tag_) {
				return transform.GetChild (i).gameObject;
			}
		}
		return null;
	}

	public void ToggleOuterProtection (bool on_) {
		Protection ("outerProtection").SetActive (on_);
	}

	public bool GetOuterProtectionStatus () {
		return Protection ("outerProtection").activeSelf;
	}

	public void Hit () {
		hit = true;
	}

	public bool ReturnHitStatus () {
		return hit;
	}

	public int ReturnValue () {
		return value;
	}

	public void SetSpeed (float v_) {
		speed = v_;
	}

	public void SetSpeedDefault () {
		speed = defaultSpeed;
	}
}

/*
 * Spins its object about the z axis at speed times direction degrees per second; ReduceSpeed
 * lowers speed, and Update raises it back toward defaultSpeed.
 */
using UnityEngine;

public class SpinObject : MonoBehaviour
{
	public float defaultSpeed = 50f;
	public float direction = 1.0f;
	private float speed;
	
	private Transform thisTransform;
	void Awake()
	{
		thisTransform = transform;
	}
	// Use this for initialization
	void Start ()
	{
		speed = defaultSpeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(speed < defaultSpeed)
		{
			// Recovers 2 per second, so a cut from 50 to 30 takes 10 seconds.
			speed = speed + (Time.deltaTime * 2f);
			if(speed > defaultSpeed)
			{
				speed = defaultSpeed;
			}
		}
		thisTransform.Rotate(0,0,speed*Time.deltaTime * direction);
	}

	public void ReduceSpeed(float v_)
	{
		speed = speed - v_;
	}

	private void OnDisable()
	{
		if(tag == "spawnPoint")
		{
			thisTransform.GetChild(0).gameObject.SetActive(false);
		}
	}
}

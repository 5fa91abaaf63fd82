using UnityEngine;

/*
# Class Name: Trap_powerup.cs
# Class Requirements: Must be applied to a trap prefab 
# Description: This class contains functions related to Trap deployment / logic
*/
public class Trap_powerup : MonoBehaviour {
	
	private float timer_disable;
	public float disableTime = 5.0f;
	
	// Update is called once per frame
	void Update() {
		// Counts from the OnEnable reset, so a pooled trap gets a full disableTime on each
		// deployment.
		timer_disable += Time.deltaTime;
		
		
		// if disable time passed, diable self
		if(timer_disable >= disableTime){
			// Only the trap object is disabled, ready for reuse from the pool.
			gameObject.SetActive(false);
		}
	}
	
	// enter trigger
	void OnTriggerEnter2D(Collider2D other){
		//if bounced against outer SHield, remove it
		if (other.tag == "outerProtection"){
			// Strips the shield without hitting the enemy; the shot reaches the enemy only on a
			// later contact with an inner or body collider.
			other.gameObject.SetActive(false);
			
			// Assumes the pool returns an object; the explosion plays where the trap is, not the
			// shield.
			GameObject particle = ObjectPool.pool.ReturnObject(POOL_TYPE.particleEffect_OuterExplosion);
			
			particle.transform.position = transform.position;
			particle.SetActive(true);
			
		}
		
		if (other.tag == "innerProtection"){
			
			// hits the owning object
			other.gameObject.GetComponentInParent<BubbleObjectController>().Hit();
		}
		if (other.tag == "enemy"){
			other.gameObject.GetComponentInParent<BubbleObjectController>().Hit();
		}
		
	}// end OnTriggerEnter2D(...)
	
	// On enable deployment
	void OnEnable(){
		// populate timer when enabled to reset count at every activation
		timer_disable = 0.0f;
	}// end OnEnable()
}

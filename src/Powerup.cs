/*
 * Runs a pickup's ten-second lifetime. For the last three seconds the sprite blinks, hidden for
 * 0.2 s and shown for 0.1 s, and at zero the object deactivates itself.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {

	public POWERUP powerupType;

	private SpriteRenderer sr;

	private float existTime = 10f;
	private float runningOutEffectTimerStart = 3f;
	private float timer_exist;

	private float blinkTimeOff = 0.2f;
	private float blinkTimeOn = 0.1f;	
	private float timer_blink;
	private bool blink;
	private Color alphaColor;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
		alphaColor = new Color(1f, 1f, 1f, 0f);
	}
	/// <summary>
	/// Restoring the colour and the clock here lets a deactivated pickup be enabled and reused.
	/// </summary>
	void OnEnable() {
		sr.color = Color.white;
		timer_exist = existTime;
	}

	void Update () {
		timer_exist -= Time.deltaTime;
		if (timer_exist <= runningOutEffectTimerStart) {
			timer_blink -= Time.deltaTime;
			if(timer_blink <= 0f) {
				if(!blink) {					
					sr.color = alphaColor;
					timer_blink = blinkTimeOff;
					blink = true;
				}
				else {					
					sr.color = Color.white;
					timer_blink = blinkTimeOn;
					blink = false;
				}
			}
		}

		if (timer_exist <= 0f) {
			gameObject.SetActive(false);
		}
	}
}

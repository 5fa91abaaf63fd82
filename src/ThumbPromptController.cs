using UnityEngine;
using System.Collections.Generic;

/*
# Class Requirements: Must be applied to a UI element in charge of rendering the thumb animation, after it has been 
# instantiated as a prefab object
# Description: This class contains functions related to 1. Toggling the thumbs ON/OFF 2.Offsettting the position of the
# thumbs when they are rendered next to a UI elements
*/

public class ThumbPromptController : MonoBehaviour {
	
	/// <summary>
	/// Filled from children in Start; activating thumbs before Start runs would index an empty
	/// list.
	/// </summary>
	public List<GameObject>animLIst = new List<GameObject>();
	
	/// <summary>
	/// Seconds between frames, and also the delay before the first frame; read only when
	/// ActivateThumbs is called.
	/// </summary>
	public float animTimeStep = 0.3f;
	public float posModX = 1.2f;
	public float posModY = 0.25f;
	private float timer_anim;
	
	private int counter;
	
	public bool thumbsActive;
	
	public bool lhBtmAligned;
	
	public bool rhBtmAligned;
	
	
	void Start() {
		// creates an animation list of all child objects
		for(int i = 0; i < transform.childCount; i++){
			// Child order sets the animation order shown by ButtonHighlight.
			animLIst.Add(transform.GetChild(i).gameObject);
		}
	}
	
	
	// aligns the thumb in the execution scene according to the position of the UI element where it needs to be rendered
	public void SetScreenPosition(Vector3 worldPos_, Vector2 offset_){
		
		// sets position
		transform.position = Camera.main.ScreenToWorldPoint(worldPos_);
		
		// offsets position according to input
		transform.position = new Vector3( transform.position.x + offset_.x, transform.position.y + offset_.y, 0);
		
		
	}
	
	// toggles the animtion of thumb UI to create the illusion of a button being highlighted by the thumbs
	void ButtonHighlight(){
		
		// activates the next item in the animation list
		animLIst[counter].SetActive(true);
		
		// increment counter
		counter ++;
		
		// check if counter is equal to the length of the animation list
		if( counter >= animLIst.Count){
			
			// populate counter
			counter = 0;
			
		}// end if statement for list count check
		
	}// end ButtonHighlight(...)
	
	// function in charge of activating the thumbs animation
	public void ActivateThumbs(){
		
		// set bool
		thumbsActive = true;
		
		// invoke thumbs animation
		InvokeRepeating("ButtonHighlight", animTimeStep, animTimeStep);
		
	}// end ActivateThumbs()
	
	// function that cancels thumb UI animations 
	public void DeactivateThumbs(){
		
		// stop repeating function execution
		CancelInvoke();
		
		// deactivate all thumb animations
		for(int i = 0; i < animLIst.Count; i ++){
			// Also resets the counter so the next activation starts from the first frame.
			animLIst[i].SetActive(false);
		}
		
		// populate counter
		counter = 0;
		
		
		// set bool
		thumbsActive = false;
		
	}// end DeactivateThumbs()
	
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
# Class Requirements: Must be applied to a Canvas object containing the UI scene
# Description: This class contains functions related to dynamic text updates
# for the entire application.
*/

public class TextController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts may read it only from their own Start or later; the last
	/// instance awakened wins.
	/// </summary>
	public static TextController txt;
	public Text score;
	public Text bonus;
	public Text level;
	public Text shakeSensitivy;
	public Text highscore;
	public Text bestLevel;
	public Text endlessModeLevel;
	public Text endlessModeScore;
	public Text gameModeWatermarkInPreScreen;
	public Text supporter_price_01;
	public Text supporter_price_02;
	public Text supporter_price_03;
	public GameObject scrollingTextParent;

	List<GameObject> scrollingTextList = new List<GameObject>();


	void Awake(){
		txt = this;
	}

	// Use this for initialization
	void Start(){

		// creates a list of all scrolling texts
		for(int i = 0; i < scrollingTextParent.transform.childCount; i++){
			// Only children present at Start are pooled; labels added later are never handed out.
			scrollingTextList.Add(scrollingTextParent.transform.GetChild(i).gameObject);
		}
	}


	
	// Upadets a particular text UI element (i.e. ragdoll count)
	public void UpdateText(Text text_, string str_){
		// update score
		text_.text = str_;

	}

	 //This function converts a integer to a roman numerals
	public string ConvertInt2Roman(int value) 
    {
		// define conversion tables
		int[] decValues = {1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1};
		// Each symbol is followed by a space, so 14 becomes "X I V " with spaces between and after
		// symbols.
		string[] romanNumerals ={"M", "C M", "D", "C D", "C", "X C", "L", "X L", "X", "I X", "V", "I V", "I"};

		int i;
		string result = string.Empty;

		// loop through conversion tables
		for (i = 0; i < 13; i++)
		{
			// Zero or negative input returns an empty string, since no table value is ever
			// reached.
			while (value >= decValues[i])
			{
				result += romanNumerals[i] + " ";
				value -= decValues[i];
			}
		}

		// return roman numeral
		return result;
    }

	// returns a UI element in charge of dispalying scrolling text
	public GameObject ReturnScrollingText(){

		// for each scrolling text
		for(int i = 0; i < scrollingTextList.Count; i++){

			// check if it is not active
			if(scrollingTextList[i].activeSelf == false){

				// return the inactive gameobject
				return scrollingTextList[i];
			}
		}
		// return a first gameobject
		return scrollingTextList[0];


	}

}

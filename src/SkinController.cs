/*
 * Publishes itself as SkinController.skin; Start passes skin01 to SetSkin, whose body is empty.
 */
using UnityEngine;

public class SkinController : MonoBehaviour {

	public static SkinController skin;

	public Sprite bubble_skin01;

	GameObject go;
	
	void Awake() {
		skin = this;
	}
	void Start () {
		SetSkin (SKIN_TYPE.skin01);
	}

	void SetSkin(SKIN_TYPE type_) {
	}
}

/*
 * Each time it is enabled, moves its object to focusedGameObject's screen position through the
 * main camera, not following it afterwards.
 */
using UnityEngine;

public class UIPositionOverGameObject : MonoBehaviour
{
	public GameObject focusedGameObject;
	
	private Transform thisTransform;
	void Awake()
	{
		thisTransform = transform;
	}
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		thisTransform.position = Camera.main.WorldToScreenPoint(focusedGameObject.transform.position);
	}
}

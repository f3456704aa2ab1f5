/*
 * Flips auto mode on each tap and mirrors the flag to the animator's isAuto bool, the lock
 * object's visibility and GameScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAutoController : MonoBehaviour {

	Animator animator;
	bool isAuto;
	public GameObject lockObject;

	void Awake() {
		animator = GetComponent<Animator>();	
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TouchAuto() {
		isAuto = !isAuto;

		animator.SetBool("isAuto", isAuto);
		lockObject.gameObject.SetActive(isAuto);
		GameScreen.Instance.SetAuto(isAuto);
	}
}

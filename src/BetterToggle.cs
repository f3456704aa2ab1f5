/*
 * Shows OnGroup while the Toggle on the same object is on and OffGroup while it is off. It sets
 * the state once in Awake and then follows onValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetterToggle : MonoBehaviour 
{
	public GameObject OnGroup;
	public GameObject OffGroup;
	
	protected void Awake() 
	{
		var toggle = GetComponent<Toggle>();
		
		OnGroup.SetActive(false);
		OnGroup.SetActive(false);
		
		// Applies the toggle's starting state, because the listener only fires on later changes.
		ChangeState(toggle.isOn);
		
		toggle.onValueChanged.AddListener(OnTargetToggleValueChanged);
	}
	
	public void ChangeState(bool _isOn)
	{
		if(_isOn)
		{
			OnGroup.SetActive(true);
			OffGroup.SetActive(false);
		}
		else
		{
			OnGroup.SetActive(false);
			OffGroup.SetActive(true);
		}
	}

	public void OnTargetToggleValueChanged(bool _isOn)
	{
		ChangeState(_isOn);
	}
}

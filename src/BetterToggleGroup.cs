/*
 * A ToggleGroup that raises OnChange once for each selection change. Active returns the first
 * toggle that is on, or null if none is.
 */
using UnityEngine.Events;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BetterToggleGroup : ToggleGroup
{
	[Serializable]
    public class OnToggleGroupChangeHandler : UnityEvent { }

	[SerializeField]
    public OnToggleGroupChangeHandler OnChange;

	public void Start()
	{
        // Every direct child is expected to carry a Toggle, because GetComponent is used without a
        // null check.
        foreach (Transform child in this.gameObject.transform)
			{
				var toggle = child.gameObject.GetComponent<Toggle>();
				toggle.onValueChanged.AddListener(delegate (bool isSelected)
				{
					// Switching selection fires onValueChanged on the toggle turned off as well as
					// the one turned on. Ignoring the false call keeps OnChange to one call per
					// switch.
					if(!isSelected){return;}
					DoOnChange();
				});
			}
	}
	
	public Toggle Active()
	{
		return this.ActiveToggles().FirstOrDefault();
	}

	protected virtual void DoOnChange()
	{
		var handler = OnChange;
		if (handler != null) { handler.Invoke(); }
	}
}

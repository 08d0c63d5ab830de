using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Brodmann-area drop-down: ChangeDropDownValue selects the option with the area's name.
/// </summary>
public class BrainAreaSelector : MonoBehaviour {
	public Dropdown dropDown;

	public void ChangeDropDownValue(string area) {
		int index = dropDown.options.FindIndex(o => o.text == area);
		if (index >= 0) dropDown.value = index;
	}
}

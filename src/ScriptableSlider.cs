/*
 * A Slider that writes its value into a FloatVariable and labels its child Text from its own
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class ScriptableSlider : Slider {

	//put scriptable variable
	[SerializeField]
	public FloatVariable floatVariable;

	protected override void Start () {
		base.Start ();
		OnUpdateValue (floatVariable.Value);

	}

	public void OnUpdateValue (float _value) {

		floatVariable.Value = _value;

		GetComponentInChildren<Text>().text =
			string.Format(GetVariableName(true) + (wholeNumbers ?  ": {0:0}" : ": {0:0.00}"), _value);
	}

	private string GetVariableName (bool _includeSpaces) {
		// Example: "Slider (Jump Height)" becomes "Jump Height", or "JumpHeight" when spaces are
		// excluded, so a value of 2.5 shows "Jump Height: 2.50".
		return name.Replace("Slider (", string.Empty).Replace(")", string.Empty).Replace(" ", _includeSpaces ? " " : string.Empty);
	}

}

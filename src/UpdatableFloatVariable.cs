/*
 * Binds a FloatVariable to a child InputField and/or Slider: Awake and each enable load the
 * variable into them, and the two OnValueUpdated overloads write edits back.
 */
using UnityEngine;
using ScriptableVariables;

public class UpdatableFloatVariable : MonoBehaviour {

	// Variable that you want to change.
	public FloatVariable floatVariable;

	protected void Awake () {
		if (GetComponentInChildren<UnityEngine.UI.InputField> () != null) {
			GetComponentInChildren<UnityEngine.UI.InputField>().text = floatVariable.Value.ToString();
		}

		if (GetComponentInChildren <UnityEngine.UI.Slider> () != null) {
			GetComponentInChildren <UnityEngine.UI.Slider> ().value = floatVariable.Value;
			// Only Awake refreshes the slider label this way; OnEnable sets the value without
			// touching the text.
			OnValueUpdated (floatVariable.Value);
		}
	}

	protected void OnEnable () {
		if (GetComponentInChildren<UnityEngine.UI.InputField> () != null) {
			GetComponentInChildren<UnityEngine.UI.InputField>().text = floatVariable.Value.ToString();
		}

		if (GetComponentInChildren <UnityEngine.UI.Slider> () != null) {
			GetComponentInChildren <UnityEngine.UI.Slider> ().value = floatVariable.Value;
		}
	}

	public void OnValueUpdated (string _value) {

		// float.Parse uses the current culture and throws on empty or non-numeric text.
		floatVariable.Value = float.Parse (_value);
	}

	public void OnValueUpdated (float _value) {

		floatVariable.Value = _value;

		if (GetComponentInChildren<UnityEngine.UI.Slider> () != null) {
			GetComponentInChildren<UnityEngine.UI.Text> ().text = floatVariable.name + ": " + _value;
		}
	}

}

/*
 * Keeps a BoolVariable and a child Toggle in step: Awake and each enable copy the variable into
 * the toggle, and OnValueUpdated stores a new value and mirrors it back.
 */
using UnityEngine;
using ScriptableVariables;

public class UpdatableBoolVariable : MonoBehaviour {

	// Variable that you want to change.
	public BoolVariable boolVariable;

	protected void Awake () {
		if (GetComponentInChildren<UnityEngine.UI.Toggle> () != null) {
			GetComponentInChildren<UnityEngine.UI.Toggle> ().isOn = boolVariable.Value;
		}
	}

	protected void OnEnable () {
		if (GetComponentInChildren<UnityEngine.UI.Toggle> () != null) {
			GetComponentInChildren<UnityEngine.UI.Toggle> ().isOn = boolVariable.Value;
		}
	}
	public void OnValueUpdated (bool _value) {

		boolVariable.Value = _value;

		// Without a child Toggle only the variable is updated.
		if (GetComponentInChildren<UnityEngine.UI.Toggle> () != null) {
			GetComponentInChildren<UnityEngine.UI.Toggle> ().isOn = boolVariable.Value;
		}
	}
}

/*
 * Edits a MinMaxVariable through two child InputFields, the first returned holding the minimum and
 * the second the maximum.
 */
using UnityEngine;
using ScriptableVariables;

public class UpdatableMinMaxVariable : MonoBehaviour {

	// Variable that you want to change.
	public MinMaxVariable minMaxVariable;

	protected void Awake () {
		GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = minMaxVariable.MinValue.ToString();
		GetComponentsInChildren<UnityEngine.UI.InputField>()[1].text = minMaxVariable.MaxValue.ToString();
	}

	public void OnMinValueUpdated (string _value) {

		// Empty or non-numeric text makes float.Parse throw.
		minMaxVariable.MinValue = float.Parse (_value);
	}

	public void OnMaxValueUpdated (string _value) {

		minMaxVariable.MaxValue = float.Parse (_value);
	}

}

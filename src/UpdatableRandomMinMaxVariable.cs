/*
 * Edits the two ranges of a RandomMinMaxVariable through four child InputFields, taken in the
 * order GetComponentsInChildren returns them: minimum and maximum of MinRangeValue, then minimum
 * and maximum of MaxRangeValue.
 */
using UnityEngine;
using ScriptableVariables;

public class UpdatableRandomMinMaxVariable : MonoBehaviour {

	// Variable that you want to change.
	public RandomMinMaxVariable randomMinMaxVariable;

	protected void Awake () {
		// Fewer than four InputFields under this object makes one of these index lookups throw.
		GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = randomMinMaxVariable.MinRangeValue.MinValue.ToString();
		GetComponentsInChildren<UnityEngine.UI.InputField>()[1].text = randomMinMaxVariable.MinRangeValue.MaxValue.ToString();
		GetComponentsInChildren<UnityEngine.UI.InputField>()[2].text = randomMinMaxVariable.MaxRangeValue.MinValue.ToString();
		GetComponentsInChildren<UnityEngine.UI.InputField>()[3].text = randomMinMaxVariable.MaxRangeValue.MaxValue.ToString();
	}

	public void OnMinRangeMinValueUpdated (string _value) {

		// Each handler parses its field with float.Parse, which throws on empty or non-numeric
		// text, and sets one bound only.
		randomMinMaxVariable.MinRangeValue.MinValue = float.Parse (_value);
	}

	public void OnMinRangeMaxValueUpdated (string _value) {

		randomMinMaxVariable.MinRangeValue.MaxValue = float.Parse (_value);
	}

	public void OnMaxRangeMinValueUpdated (string _value) {

		randomMinMaxVariable.MaxRangeValue.MinValue = float.Parse (_value);
	}

	public void OnMaxRangeMaxValueUpdated (string _value) {

		randomMinMaxVariable.MaxRangeValue.MaxValue = float.Parse (_value);
	}

}

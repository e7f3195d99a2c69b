/*
 * Ties a slider's minimum and/or maximum to a FloatVariable, copying the value in on Awake, on
 * every enable and every frame so later changes to the variable are followed.
 */
using UnityEngine;
using ScriptableVariables;

public class ScriptableSliderListener : MonoBehaviour {

	public FloatVariable floatVariable;
	public bool listenMax;
	public bool listenMin;

	public void Awake(){
		// An unset flag writes the slider's current bound back, leaving it unchanged; e.g.
		// listenMax with a variable of 10 makes maxValue 10 while minValue stays as it is.
		GetComponent<UnityEngine.UI.Slider> ().minValue = listenMin ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().minValue;
		GetComponent<UnityEngine.UI.Slider> ().maxValue = listenMax ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().maxValue;
	}

	protected void OnEnable () {
		GetComponent<UnityEngine.UI.Slider> ().minValue = listenMin ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().minValue;
		GetComponent<UnityEngine.UI.Slider> ().maxValue = listenMax ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().maxValue;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<UnityEngine.UI.Slider> ().minValue = listenMin ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().minValue;
		GetComponent<UnityEngine.UI.Slider> ().maxValue = listenMax ? floatVariable.Value : GetComponent<UnityEngine.UI.Slider> ().maxValue;
	}
}

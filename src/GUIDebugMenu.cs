/*
 * Builds a debug panel at runtime: Awake instantiates a toggle and a button from Resources prefabs
 * under the first child transform and wires them to GameManager.Instance's InfiniteRevive and
 * DeleteArchive handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GUIDebugMenu : MonoBehaviour {

	Toggle _infiniteRevive;
	Button _deleteArchive;

	void Awake(){
		// The null check keeps this component from creating a second toggle if one is already
		// assigned.
		if (!_infiniteRevive) {
			GameObject infiniteReviveToggle = Instantiate (Resources.Load ("InfiniteRevive"), transform.GetChild (0).transform) as GameObject;
			_infiniteRevive = infiniteReviveToggle.GetComponent<Toggle> ();
			_infiniteRevive.onValueChanged.AddListener (GameManager.Instance.InfiniteRevive);
		}

		if (!_deleteArchive) {
			GameObject deleteArchiveButton = Instantiate (Resources.Load ("DeleteArchive"), transform.GetChild (0).transform) as GameObject;
			_deleteArchive = deleteArchiveButton.GetComponent<Button> ();
			_deleteArchive.onClick.AddListener (GameManager.Instance.DeleteArchive);
		}
	}
}

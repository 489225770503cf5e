using UnityEngine;

/// <summary>
/// Base of the scene's buttons: a click on the object's collider runs ButtonAct.
/// </summary>
public abstract class DCButtonToAction : MonoBehaviour {

	public abstract void ButtonAct();

	void OnMouseUpAsButton() {
		ButtonAct();
	}
}

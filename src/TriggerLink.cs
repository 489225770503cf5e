/*
 * Forwards a hit to targetControl by calling its OnMouseDown through SendMessage.
 */
using UnityEngine;

public class TriggerLink : MonoBehaviour {

	public GameObject targetControl;

	public void TargetHit()
	{
		targetControl.SendMessage("OnMouseDown");
	}
}

using UnityEngine;

/// <summary>
/// The scene's game flow holder: the FSM that runs the round and the flags that block touches
/// while the exit or boost menu is up.
/// </summary>
public class GameControl : MonoBehaviour {

	public static GameControl Instance;

	/// <summary>
	/// Nonzero while a pause owns Time.timeScale, so TimeAnim leaves it alone.
	/// </summary>
	public static int pauseDepth = 0;

	public PlayMakerFSM currentFsm;

	public bool exitMenuIsPop = false;
	public bool boostMenuIsPop = false;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Puts the FSM back in its start state, then sends it the event from there.
	/// </summary>
	public void ReturnToTopFsmAndEvent(string eventName) {
		if (!string.IsNullOrEmpty(currentFsm.startState))
			currentFsm.SetState(currentFsm.startState);
		currentFsm.SendEvent(eventName);
	}
}

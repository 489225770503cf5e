using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scope's aim timer: counts the time of an aim and shows what is left of limitTime on the
/// gauge. An aim starts when the FSM enters an aim state (or on StartAim) and ends on StopAim or
/// when the FSM leaves the aim states.
/// </summary>
public class ScopeAimTime : MonoBehaviour {

	public Image gauge;
	public float limitTime = 5f;

	public float aimTime;
	public bool isAiming;

	private bool wasInAimState;

	public void StartAim() {
		aimTime = 0f;
		isAiming = true;
		UpdateGauge();
	}

	/// <summary>
	/// Stops the count; aimTime keeps the length of the aim.
	/// </summary>
	public void StopAim() {
		isAiming = false;
	}

	void OnDisable() {
		isAiming = false;
		wasInAimState = false;
	}

	void Update() {
		bool inAimState = IsAimState();
		// Only entering an aim state starts the timer, so a StopAim during the aim holds.
		if (inAimState && !wasInAimState)
			StartAim();
		else if (!inAimState && wasInAimState)
			StopAim();
		wasInAimState = inAimState;

		if (isAiming) {
			aimTime = Mathf.Min(aimTime + Time.deltaTime, limitTime);
			UpdateGauge();
		}
	}

	bool IsAimState() {
		if (GameControl.Instance == null || GameControl.Instance.currentFsm == null)
			return false;

		string state = GameControl.Instance.currentFsm.ActiveStateName;
		return state == "aim" || state == "aim2" || state == "finalAim" || state == "finalAim2";
	}

	void UpdateGauge() {
		if (gauge != null)
			gauge.fillAmount = limitTime > 0f ? 1f - aimTime / limitTime : 0f;
	}
}

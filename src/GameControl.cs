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
	/// Puts the round's first-person character of the selected mode in place of the last one.
	/// </summary>
	public void SpawnChar1st() {
		GameData gameData = DataClass.Instance.gameData;
		if (gameData.current1stCharObj != null)
			Destroy(gameData.current1stCharObj);
		gameData.current1stCharObj = Instantiate(AppData.Instance.GetChar1stObj(gameData.selectedGameMode));
		gameData.currentChat1stOutfit = gameData.current1stCharObj.GetComponent<CharOutfit>();
	}

	/// <summary>
	/// Puts this turn's target in place of the last one: the cluster for how its target moves
	/// (0 fixed, 1 along x, 2 along y, 3 both), at this turn's position.
	/// </summary>
	public void SpawnTarget() {
		GameData gameData = DataClass.Instance.gameData;
		if (gameData.currentTargetObj[1] != null)
			Destroy(gameData.currentTargetObj[1]);
		TargetConst target = ConstData<TargetConst>.dict[gameData.GetTargetIdForThisTurn()];
		int cluster = (target.isMovableX ? 1 : 0) + (target.isMovableY ? 2 : 0);
		gameData.currentTargetObj[1] = Instantiate(AppData.Instance.targetCluster[cluster].Load<GameObject>());
		gameData.currentTargetObj[1].GetComponent<TargetControl>().SetTargetPosition(gameData.GetTargetPosForThisTurn());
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

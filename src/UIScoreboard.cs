using UnityEngine;

/// <summary>
/// The round's scoreboard display; marks shows one mark per shot, hidden until the shot scores
/// a mission's special score.
/// </summary>
public class UIScoreboard : MonoBehaviour {

	public GameObject[] marks;

	/// <summary>
	/// Shows the mark of the shot at index shot (0 for the first); other indices are ignored.
	/// </summary>
	public void SetMarkMissionSpec(int shot) {
		if (shot >= 0 && shot < marks.Length && marks[shot] != null)
			marks[shot].SetActive(true);
	}
}

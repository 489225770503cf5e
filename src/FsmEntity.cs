using UnityEngine;

/// <summary>
/// Sits beside the game FSM and runs what its states ask of the scene, such as the first-person
/// character's animations.
/// </summary>
public class FsmEntity : MonoBehaviour {

	/// <summary>
	/// Cross-fades the first-person character's animator into the state over fade seconds; does
	/// nothing while no character is spawned.
	/// </summary>
	public void AnimationChar1st(string state, float fade) {
		if (DataClass.Instance == null || DataClass.Instance.gameData.current1stCharObj == null)
			return;

		Animator anim = DataClass.Instance.gameData.current1stCharObj.GetComponentInChildren<Animator>();
		if (anim != null)
			anim.CrossFade(state, fade);
	}
}

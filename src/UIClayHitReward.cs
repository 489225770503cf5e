/*
 * Shows the current clay-hit reward in rewardText each time this object is enabled.
 */
using UnityEngine;

public class UIClayHitReward : MonoBehaviour 
{
	public TextMesh rewardText;

	void OnEnable()
    {
        rewardText.text = DataClass.Instance.GetClayHitReward().ToString();
	}
}

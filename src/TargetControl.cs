/*
 * Prepares a shooting target each time it is enabled. It loads the turn's material onto every
 * renderer and subscribes to boost and mission changes. It applies the current zoom boost to the
 * target scale and shows the score-circle highlight only for an uncleared SpecScore mission in a
 * normal single-game stage. Subclasses add motion through DoOnEnable, EnableMove and DisableMove.
 */
using UnityEngine;

public class TargetControl : MonoBehaviour {

	public Transform target;
	public CircleHighlight highlightTarget;

	private StageData stageData;

	public Transform scaleAnchor;

	public Renderer[] renderArray;

	void OnEnable ()
	{
		// One material is loaded once and shared by all renderers in renderArray.
		Material mat = ConstData<TargetConst>.dict[DataClass.Instance.gameData.GetTargetIdForThisTurn()].targetMat.Load<Material>(null);
		for (int i = 0; i < renderArray.Length; i++)
			renderArray[i].sharedMaterial = mat;

		// These subscriptions are removed in OnDisable, so a disabled target gets no callbacks and
		// is not subscribed twice on re-enable.
		DataClass.Instance.gameData.OnBoostLevelChange.OnAction += UpdateTargetScale;
		DataClass.Instance.OnMissionDataChange.OnAction += UpdateMissionUI;

		// Applies the current zoom level now rather than waiting for the next change event.
		UpdateTargetScale("zoom", DataClass.Instance.gameData.GetBoostLevel ("zoom"));


		if (DataClass.Instance.gameData.gameType == GameData.GameType.singleGame && DataClass.Instance.GetStageType () == (int)StageConst.StageType.normal)
		{
			stageData = DataClass.Instance.gameData.currentStageData;
			// Each SpecScore mission is visited in order: a cleared one hides the circle, an
			// uncleared one sizes its rings to missionValue.
			for (int i = 0; i < stageData.missionList.Count; i++)
			{
				if (stageData.missionList[i].missionType == MissionData.MissionType.SpecScore)
				{
					if (stageData.missionClearFlag[i])
						highlightTarget.gameObject.SetActive (false);
					else
						highlightTarget.UpdateCircle (stageData.missionList[i].missionValue);
				}
			}
		}
		else
			highlightTarget.gameObject.SetActive (false);

		DoOnEnable ();
	}

	void OnDisable()
	{
		DataClass.Instance.gameData.OnBoostLevelChange.OnAction -= UpdateTargetScale;
		DataClass.Instance.OnMissionDataChange.OnAction -= UpdateMissionUI;
	}

	void UpdateMissionUI()
	{
		// stageData stays null when the target was enabled outside a normal single game, so it is
		// fetched here when first needed.
		if (stageData == null)
			stageData = DataClass.Instance.gameData.currentStageData;
		for (int i = 0; i < stageData.missionList.Count; i++)
		{
			if (stageData.missionList[i].missionType == MissionData.MissionType.SpecScore && stageData.missionClearFlag[i])
			{
				highlightTarget.gameObject.SetActive (false);
				break;
			}
		}
	}

    void UpdateTargetScale(string boostId, int level)
    {
        if (boostId != "zoom")
            return;
        
        BoostStatic boostZoom = BoostStatic.dict["zoom"];
        
        // Level 0 means no boost; level n reads boostValue[n-1] as a percent, so a value of 20
        // gives a factor of 1.2.
        float boostScale = 1 + ((level == 0) ? 0 : boostZoom.boostValue[level - 1] / 100f);
        
        scaleAnchor.localScale = Vector3.one
            * GetTargetSize()
            * boostScale
            * 1f
            * DataClass.Instance.gameData.GetTargetScaleForThisTurn();
        // TargetScore measures its ring spacing again after the scale change, because GetScore
        // divides by that spacing.
        scaleAnchor.GetComponent<TargetScore>().SetTarget();
    }

    float GetTargetSize()
    {
        GameData gameData = DataClass.Instance.gameData;
        if (gameData.gameType == GameData.GameType.singleGame)
            return 1 - ((float)gameData.currentStageData.stageNum / 500) * 0.7f;
        if (gameData.gameType == GameData.GameType.vsGame)
            return 1f;
        return 1f;
    }

    public void SetTargetPosition(Vector3 pos)
    {
        target.localPosition = pos;
        target.localEulerAngles = new Vector3(0, 180, 0);
    }

    public virtual void EnableMove() {;}
    public virtual void DisableMove() {;}
    public virtual void DoOnEnable() {;}
}

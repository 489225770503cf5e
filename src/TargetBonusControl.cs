/*
 * Moves a bonus target through Hide, Ready, Active and Break while exchanging events with a
 * PlayMaker FSM. InitTarget resets anchors and tweens, SetMode rolls random motion flags, speeds,
 * duration and scale, and TargetPop raises the target. Tween completions send NEXT or END back to
 * fsm, which links the steps into a sequence. Update sends TIMEOUT once the active duration runs
 * out in the "move" state, and a click or forwarded hit sends BREAK. TargetBreak stops all motion
 * and plays effects, and TargetBreakDown lowers the target again.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class TargetBonusControl : MonoBehaviour {
    public TargetState targetState;
    
    public enum TargetState
    {
        Hide,
        Ready,
        Active,
        Break
    }

	public PlayMakerFSM fsm;
	public DCTab targetStateTab;

	public Transform xAnimAnchor;
    public Transform rotAnimAnchor;
    public Transform yAnimAnchor;

	public Transform scaleAnchor;
	public Transform targetAnchor;

	public GameObject explodeFXPrefab;

    public float xAnimOffset = 0.5f;

    public float yHidePos = -1.64f;
    public float yShowPos;
    public float yAnimOffset = -0.33f;

    public float rotAnimOffset = 40;

    /// <summary>
    /// Each flag is rolled by SetMode with even odds and read by TargetMove to choose which motions
    /// start.
    /// </summary>
    private bool isRotAnim;
    private bool isMoveAnim;
    private bool isYMoveAnim;

	private float speed;
	private float rotSpeed;

	private float activeDuration;
	/// <summary>
	/// Zero means no timeout is pending; Update checks it only when above zero.
	/// </summary>
	private float targetEndTime;

	public float minScale = 0.5f;
	public float maxScale = 1.5f;

	public AnimationCurve activeTimeCurve;


	bool rotDir;
	float xInit;
	/// <summary>
	/// Set once in Awake; time elapsed since then is the input to activeTimeCurve.
	/// </summary>
	float startTime;

	void Awake()
	{
		startTime = Time.time;
	}
    
    public bool IsActiveTarget()
    {
        return targetState != TargetState.Hide;
    }

    public void InitTarget()
    {
        targetEndTime = 0;
        targetState = TargetState.Hide;
		targetStateTab.TabSelect (0);


        // Killing without completing means pending OnComplete callbacks, such as RotAnimEnd, do
        // not fire, which ends the endless rotation chain.
        DOTween.Kill(xAnimAnchor, false);
		DOTween.Kill(rotAnimAnchor, false);
        DOTween.Kill(yAnimAnchor, false);

		// xInit, inside ±xAnimOffset, is the centre the horizontal sway returns to.
		xInit = Random.Range(-xAnimOffset, xAnimOffset);
		xAnimAnchor.localPosition = new Vector3(xInit, 0, 0);
        rotAnimAnchor.localEulerAngles = Vector3.zero;
		yAnimAnchor.localPosition = new Vector3(0, yHidePos, 0);
		scaleAnchor.localScale = Vector3.one;
    }

    public void SetMode()
    {
        targetState = TargetState.Ready;

        // Random.Range with ints excludes 100, so values 0..99 give exactly even odds.
        isRotAnim = (Random.Range(0, 100) < 50) ? false : true;
        isMoveAnim = (Random.Range(0, 100) < 50) ? false : true;
        isYMoveAnim = (Random.Range(0, 100) < 50) ? false : true;
        
        speed = Random.Range(0.5f, 1f);
        rotSpeed = Random.Range(30f, 60f);
        
        // The duration is uniform over a one-second window starting at the curve value; a curve
        // value of 2 gives a duration between 2 and 3 seconds.
        activeDuration = Random.Range(activeTimeCurve.Evaluate(Time.time - startTime), activeTimeCurve.Evaluate(Time.time - startTime) + 1);
		// The clamp keeps scale at most 1 even though maxScale is 1.5; a draw of 1.2 becomes 1.
		float scale = Mathf.Clamp(Random.Range(minScale, maxScale), 0f, 1f);
		scaleAnchor.localScale = Vector3.one * scale;
    }

    public void TargetPop()
    {
        targetState = TargetState.Ready;
		// The target becomes Active only when this 0.3 s rise completes.
		yAnimAnchor.DOLocalMoveY(yShowPos, 0.3f).SetEase(Ease.OutSine).OnComplete(TargetPopEnd);
    }

    void TargetPopEnd()
    {
        targetState = TargetState.Active;
        // The timeout is measured from the end of the pop, not from when it starts.
        targetEndTime = Time.time + activeDuration;

        fsm.SendEvent ("NEXT");
    }
    
    public void TargetMove()
    {
        // xPos is ±xAnimOffset; the path visits the opposite side first, then the chosen side,
        // passing xInit between them.
        float xPos = xAnimOffset * ((Random.Range(0, 100) < 50) ? 1 : -1);


		if (isMoveAnim)
		{
			// Speed-based timing treats speed as units per second, and loops of -1 repeat until
			// DOTween.Kill stops it.
			xAnimAnchor.DOLocalPath(new Vector3[]
				{
					new Vector3(xInit, 0, 0),
					new Vector3(-xPos, 0, 0),
					new Vector3(xInit, 0, 0), 
					new Vector3(xPos, 0, 0), 
					new Vector3(xInit, 0, 0), 
				},
				speed,
				PathType.Linear,
				PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1).SetSpeedBased(true);
		}
		if (isYMoveAnim)
		{
			yAnimAnchor.DOLocalPath(new Vector3[]
				{
					Vector3.zero,
					new Vector3(0, yAnimOffset, 0), 
					Vector3.zero, 
				},
				speed,
				PathType.Linear,
				PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1).SetSpeedBased(true);
		}
		if (isRotAnim)
		{
			// Duration is rotSpeed * 0.1, so a rotSpeed of 45 gives a 4.5 s swing; RotAnimEnd
			// flips rotDir and starts the next swing.
			rotAnimAnchor.DOLocalRotate(new Vector3(0, 0, rotDir ? -rotAnimOffset : rotAnimOffset), rotSpeed * 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine).OnComplete(RotAnimEnd);
		}
    }

	void RotAnimEnd()
	{
		rotDir = !rotDir;
		rotAnimAnchor.DOLocalRotate(new Vector3(0, 0, rotDir ? -rotAnimOffset : rotAnimOffset), rotSpeed * 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine).OnComplete(RotAnimEnd);
	}

    public void TargetDown()
    {
        targetState = TargetState.Break;
		yAnimAnchor.DOLocalMoveY(yHidePos, 0.3f).SetEase(Ease.OutSine).OnComplete( TargetDownEnd );
    }

    void TargetDownEnd()
    {
        fsm.SendEvent("NEXT");
    }

    void Update()
    {
        // Checking the state name limits the timeout to the "move" state, and resetting
        // targetEndTime to zero makes it fire once.
        if (targetEndTime > 0 && Time.time > targetEndTime && fsm.ActiveStateName == "move")
        {
            targetEndTime = 0;
            fsm.SendEvent("TIMEOUT");
        }
    }

    /// <summary>
    /// Unity calls this on a click on the collider; TriggerLink also calls it by SendMessage for
    /// hits.
    /// </summary>
    public void OnMouseDown()
    {
        fsm.SendEvent("BREAK");
    }

    public void TargetFailed()
    {
    }

    public void TargetBreak()
    {
        DOTween.Kill(xAnimAnchor, false);
        DOTween.Kill(rotAnimAnchor, false);
        DOTween.Kill(yAnimAnchor, false);

		// The explosion is instantiated, not pooled, and copies the target's world position,
		// rotation and lossy scale.
		if (explodeFXPrefab != null)
		{
			GameObject explode = Instantiate (explodeFXPrefab);
			explode.transform.position = targetAnchor.position;
			explode.transform.rotation = targetAnchor.rotation;
			explode.transform.localScale = targetAnchor.lossyScale;
		}
   
		DCUtility.soundPopAtOrigin ("bonusBreak", false);

		targetState = TargetState.Break;
		targetStateTab.TabSelect (1);
    }

    public void TargetBreakDown()
    {
        // State goes back to Ready while the target lowers; END is sent once the 0.3 s tween
        // finishes.
        targetState = TargetState.Ready;

		yAnimAnchor.DOLocalMoveY(yHidePos, 0.3f).SetEase(Ease.OutSine).OnComplete( TargetBreakDownEnd );
    }

    void TargetBreakDownEnd()
    {
        fsm.SendEvent("END");
    }
}

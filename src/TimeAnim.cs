/*
 * Sets Time.timeScale to timeAnimCurve each frame while enabled and not paused, scaling
 * fixedDeltaTime with it; disabling restores normal time.
 */
using UnityEngine;

public class TimeAnim : MonoBehaviour {

    public float timeAnimCurve = 1;

	private GameData gd;

    private float animLength;
	private bool isStart;

	public void DisableTimeAnim()
	{
		isStart = false;
		Time.timeScale = gd.timeScaleBulletAnim;
    }

    void OnEnable()
    {
		gd = DataClass.Instance.gameData;
		Time.timeScale = 1;
		isStart = true;
    }

	void OnDisable()
	{
		gd = DataClass.Instance.gameData;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

    void Update()
    {
		if (!isStart) return;

		if (GameControl.pauseDepth > 0) return;
        
		Time.timeScale = timeAnimCurve;
		// Physics steps shrink with time scale: a timeScale of 0.1 gives 0.001 + 0.1 * 0.019 =
		// 0.0029 s.
		Time.fixedDeltaTime = Mathf.Lerp (0.001f, 0.02f, Time.timeScale);
    }
}

/*
 * Spins the object on each tick by a base rate plus three animation curves, evaluated at the time
 * since it was enabled. With a Rigidbody the spin runs in FixedUpdate at the fixed step. Without
 * one it runs in Update, using smoothDeltaTime, or the measured real frame delta when time scale
 * is ignored.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class SpinFixedCurve : MonoBehaviour {
	public Vector3 rotationsPerSecond						= new Vector3(0F, 0F, 0F);
	public AnimationCurve xCurve;
	public AnimationCurve yCurve;
	public AnimationCurve zCurve;
	public bool ignoreTimeScale;
	public bool executeInEditorMode;
	
	Transform mTrans;
	float oldRealTime;
	float realDelta;
	Rigidbody rigid;
	float startTime;
	
	void OnEnable()
	{
		this.rigid = this.GetComponent<Rigidbody>();
        this.mTrans = transform;
		// The start time uses the same clock that ApplyDelta reads, so the curves begin at 0 on
		// every enable.
		this.startTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }
	void FixedUpdate()
	{
		if( Application.isPlaying || executeInEditorMode )
		{
			if( this.rigid != null )
			{
				this.ApplyDelta(
					ignoreTimeScale ? Time.fixedUnscaledDeltaTime : Time.fixedDeltaTime );
			}
		}
	}

	public void ApplyDelta( float delta )
	{
		// Rates are in turns per second, so the delta becomes degrees; for example, 0.5 turns per
		// second over 0.02 s gives 3.6 degrees. Curve values add to the rate in the same unit.
		delta *= 360.0F;

        float currentTime = (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time) - startTime;
        Quaternion lhs = Quaternion.Euler((rotationsPerSecond + new Vector3(
				this.xCurve.Evaluate(currentTime),
				this.yCurve.Evaluate(currentTime),
				this.zCurve.Evaluate(currentTime))) * delta);
		if (this.mTrans == null)
		{
			return;
		}
		// Multiplying on the right applies the step about the object's local axes.
		this.mTrans.rotation = this.mTrans.rotation * lhs;
	}
	
	void Update()
	{
        // realDelta is measured here every frame for the rotation below, and is zero-based until
        // the second frame.
        realDelta = Time.realtimeSinceStartup - oldRealTime;
		this.oldRealTime = Time.realtimeSinceStartup;

        if ((this.rigid == null) )
        {
            this.ApplyDelta(
					ignoreTimeScale ? this.realDelta : Time.smoothDeltaTime );
		}
	}
}

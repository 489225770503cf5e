/*
 * Rotates the object in steps: whenever the accumulated time passes interval, it turns once by
 * rotationsPerSecond and restarts the timer. Objects with a Rigidbody accumulate time in
 * FixedUpdate and others in Update.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class SpinFixedInterval : MonoBehaviour {
	public Vector3 rotationsPerSecond						= new Vector3(0F, 0F, 0F);
	public bool ignoreTimeScale;
	public float interval;

	Transform mTrans;
	float oldRealTime;
	float realDelta;
	float timer;

	void Start()
	{
        this.mTrans = transform;
    }

	void FixedUpdate()
	{
		if( this.GetComponent<Rigidbody>() != null )
		{
			timer += ignoreTimeScale ? Time.fixedUnscaledDeltaTime : Time.fixedDeltaTime;

			if( timer > interval )
			{
				// Resetting to zero discards the overshoot, so each step actually takes a little
				// longer than interval.
				timer = 0;
				this.ApplyDelta();
			}
		}
	}

	public void ApplyDelta()
	{

		// The step is rotationsPerSecond used directly as Euler degrees, not scaled by time or by
		// 360 as in SpinFixedCurve.
		Quaternion lhs = Quaternion.Euler( rotationsPerSecond );
		this.mTrans.rotation = this.mTrans.rotation * lhs;
	}
	
	void Update()
	{
        realDelta = Time.realtimeSinceStartup - oldRealTime;
		this.oldRealTime = Time.realtimeSinceStartup;

        if ( this.GetComponent<Rigidbody>() == null )
        {
			timer += ignoreTimeScale ? realDelta : Time.smoothDeltaTime;

			if( timer > interval )
			{
				timer = 0;
				this.ApplyDelta();
			}
		}
	}
}

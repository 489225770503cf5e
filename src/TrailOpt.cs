/*
 * Keeps a reused trail from drawing a streak from its old spot by setting its time to zero for
 * trailResetFrame frames after each enable, then restoring the time read in Awake.
 */
using UnityEngine;

public class TrailOpt : MonoBehaviour {

    public int trailResetFrame = 2;
    TrailRenderer trail;
    int resetFrame = 0;

    float mTime;

    void Awake()
    {
        trail = GetComponent<TrailRenderer>();
        if (trail != null)
        {
            mTime = trail.time;
        }
    }

    void OnEnable()
    {
        if (trail != null)
        {
            trail.enabled = true;
            trail.time = 0f;
            resetFrame = trailResetFrame;
        }
    }

	// Update is called once per frame
	void Update () {

        if (resetFrame > 0 && trail != null)
        {
            resetFrame--;
            // With trailResetFrame 2, the trail is restored on the second Update after enabling.
            if (resetFrame <= 0)
            {
                trail.time = mTime;
                resetFrame = 0;
            }
        }
	}
}

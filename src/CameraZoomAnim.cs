/*
 * Eases a camera's field of view and local rotation toward a zoomed view of the current target, or
 * back to its starting view. Start records the starting field of view and an equipment bonus, so
 * it must run before ZoomIn. ZoomIn or ZoomOut only set the goal and the mode. Update then moves
 * toward that goal each frame and snaps to it once the field of view is within 0.1.
 */
using UnityEngine;

public class CameraZoomAnim : MonoBehaviour 
{
    Camera cam;
    float backupZoomValue;
    /// <summary>
    /// Mode read by Update: 0 idle, 1 zooming in, 2 returning. Only modes 1 and 2 move the camera.
    /// </summary>
    int zoomType = 0;
    public float zoomValue = 3.5f;
    float speed = 10;
    Quaternion point;
	
	float boostRat = 0;
	float itemRat = 0;
	
	// Use this for initialization
	void Start () 
    {
        cam = GetComponent<Camera>();
        // ZoomOut returns to this starting field of view.
        backupZoomValue = cam.fieldOfView;
		itemRat = 4 * DataClass.Instance.userData.GetEquippedItemOptionOf(ItemOption.OptionType.Zoom2);
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch(zoomType)
        {
            case 1:
				// The blend factor deltaTime*speed closes a fixed share of the gap each frame, for
				// example 10/60 ≈ 0.17 at 60 fps, so the motion slows near the goal.
				cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, zoomValue, Time.deltaTime * speed);

                transform.localRotation = Quaternion.Lerp(transform.localRotation, point, Time.deltaTime * speed);

                // Only the field of view is tested, so the rotation snaps to point at the same
                // moment even if it is still further off.
                if (Mathf.Abs(cam.fieldOfView - zoomValue) < 0.1f)
                {
                    transform.localRotation = point;
                    cam.fieldOfView = zoomValue;
                    zoomType = 0;
                }
                break;
            case 2:
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, backupZoomValue, Time.deltaTime * speed);

                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, Time.deltaTime * speed);

                if (Mathf.Abs(cam.fieldOfView-backupZoomValue) < 0.1f)
                {
                    transform.localRotation = Quaternion.identity;
                    cam.fieldOfView = backupZoomValue;
                    zoomType = 0;
                }
                break;
        }
	}

    public void ZoomIn()
    {
        // The Vector2 becomes a Vector3 with z = 0, so the aim point moves up to 0.5 units in x
        // and y only.
        Vector3 rnd = Random.insideUnitCircle * 0.5f;
        point = Quaternion.LookRotation(DataClass.Instance.gameData.currentTargetObj[1].transform.position + rnd - transform.position);

        boostRat = DataClass.Instance.gameData.GetBoostLevel("zoom") * 1.2f;

        // Example: itemRat 4 and boost level 2 give boostRat 2.4, so zoomValue = 20 − 4 − 2.4 =
        // 13.6. No lower bound is applied.
        zoomValue = 20 - itemRat - boostRat;
		
        zoomType = 1;
    }

    public void ZoomOut()
    {
        zoomType = 2;
    }
}

/*
 * When enabled, reports one corner marker's bounds to GunControl. Its world position becomes the
 * touch bound for corner id, and its anchored position, pushed outward by 40% of the reference
 * canvas size, becomes the crosshair clamp for that corner. Id 0 pushes up and left; any other id
 * pushes down and right.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

public class LimitAllArea : MonoBehaviour {

	public RectTransform pointer;
	public Camera cam;
	public int id;
	Vector2 defaultScreenSize				= new Vector2(768,1360);
	float currentHeight;
	float currentWidth;

	void Awake()
	{
        cam = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        // 40% of the larger of 1360 and the height a 768-wide canvas would have at this aspect
        // ratio; for example, a 1080x2340 screen gives max(1360, 1664) * 0.4 = 665.6.
        currentHeight = Mathf.Max(defaultScreenSize.y, defaultScreenSize.x / Screen.width * Screen.height) * 0.40F;
		currentWidth = Mathf.Max(defaultScreenSize.x, defaultScreenSize.y * Screen.width / Screen.height) * 0.40F;
	}
    void OnEnable()
    {
        Vector2 result = GetPosition(pointer.position);
        GunControl.Instance.SetLimitAllArea(id, result);
		if(id == 0)
		{
			Vector2 _movableResult = new Vector2(pointer.anchoredPosition.x - currentWidth,pointer.anchoredPosition.y + currentHeight);
			GunControl.Instance.SetlimitMoveArea(id,_movableResult);
		}
		else
		{
			Vector2 _movableResult = new Vector2(pointer.anchoredPosition.x + currentWidth,pointer.anchoredPosition.y - currentHeight);
			GunControl.Instance.SetlimitMoveArea(id,_movableResult);
		}

    }
    Vector2 GetPosition(Vector3 pos)
    {
        // Projects to screen space and back at the camera's near clip plane.
        Vector3 _worldpos = cam.WorldToScreenPoint(pos);
        _worldpos.z = cam.nearClipPlane;
        return cam.ScreenToWorldPoint(_worldpos);
    }
}

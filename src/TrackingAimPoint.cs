/*
 * Keeps a world-space aim target under a UI anchor and aims the current character's gun at it.
 * Each frame the anchor's viewport point from cam is moved to a fixed depth and projected through
 * the main camera. The target is placed there, and the gun anchor is turned toward it with a
 * 2-degree local pitch. Awake registers the target as the current aim point and picks aim images
 * and gauges by game style and mode.
 */
using UnityEngine;

public class TrackingAimPoint : MonoBehaviour
{
	public RectTransform anchor;
	public GameObject[] gaugeObj;
	public GameObject[] aimImg;
	private Transform gunTrans;
	public Camera cam;
	public Transform target;
	public float depth;

	// Use this for initialization
	void Awake ()
	{
		gunTrans = DataClass.Instance.gameData.current1stCharObj.transform.Find("anchor");
		DataClass.Instance.gameData.currentAimpoint1 = target;

		if (GunControl.Instance.gameStyle == DCGameStyle.Bonus || DataClass.Instance.gameData.selectedGameMode == DCGameMode.Pistol)
		{
			aimImg[0].SetActive(false);
			aimImg[1].SetActive(true);
			
			// The gauges and the scope timer are set up only when gameStyle is Pistol. Otherwise
			// both gauges are hidden.
			if (GunControl.Instance.gameStyle == DCGameStyle.Pistol)
			{
				gaugeObj[0].SetActive(true);
				gaugeObj[1].SetActive(true);
				DataClass.Instance.gameData.scopeTime = gaugeObj[1].GetComponent<ScopeAimTime>();
			}
			else
			{
				gaugeObj[0].SetActive(false);
				gaugeObj[1].SetActive(false);
			}
		}
	}

	void Update () 
	{
		Vector3 pos = cam.WorldToViewportPoint(anchor.position);
		// Viewport z is the distance in front of the main camera, so depth sets how far ahead the
		// target lies.
		pos.z = depth;

		target.position = DataClass.Instance.gameData.mainCam.ViewportToWorldPoint(pos);
		// LookAt replaces the whole rotation, so the small pitch below must come after it. The
		// "anchor" child lookup in Awake may have found nothing.
		if (gunTrans != null)
		{
			gunTrans.LookAt(target);
			gunTrans.Rotate(2f,0,0);
		}
	}

	public void ResetPosition()
	{
		// Re-centres the anchor and repeats the Update placement at once instead of waiting a
		// frame.
		anchor.anchoredPosition = new Vector2 (0, 0);
		
		Vector3 pos = cam.WorldToViewportPoint(anchor.position);
		pos.z = depth;
		
		target.position = DataClass.Instance.gameData.mainCam.ViewportToWorldPoint(pos);
		
		if (gunTrans != null)
		{
			gunTrans.LookAt(target);
			gunTrans.Rotate(2f, 0, 0);
		}
	}
}

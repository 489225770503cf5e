/*
 * Scores a hit by its distance from scoreObjs[0], measured against the spacing between the first
 * two score objects. It records each hit in gameData and shows a marker from a reused pool.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class TargetScore : MonoBehaviour
{
	public GameObject[] ImpactPoints;
	private int ImpactPointCount;
	public Transform[] scoreObjs;
	public float socreDistances;
	void Start ()
	{
        if(DataClass.Instance.gameData.targetPosition == null)
            DataClass.Instance.gameData.targetPosition = new System.Collections.Generic.List<Vector2>();
		DataClass.Instance.gameData.targetPosition.Clear ();

		if (ImpactPoints != null)
		{
			for (int i = 0; i < ImpactPoints.Length; i++)
				ImpactPoints[i].SetActive (false);
		}
		ImpactPointCount = 0;
		SetTarget ();
	}

	void Update ()
	{
	}
        
    public void SetTarget ()
    {
		if (scoreObjs == null || scoreObjs.Length < 2)
			return;
        
		// The spacing changes whenever the target is rescaled, which is why TargetControl calls
		// this after scaling.
		socreDistances = Vector3.Distance (scoreObjs [0].position, scoreObjs [1].position);
    }

    public float GetScore (Vector3 pos)
    {
		ImpactPoints [ImpactPointCount].SetActive (true);
		ImpactPoints [ImpactPointCount].transform.position = pos;
		ImpactPoints [ImpactPointCount].transform.Translate (Vector3.forward * 0.002f);
		ImpactPointCount++;
		// The index wraps after 5, so six markers cycle and ImpactPoints needs at least six
		// entries.
		if (ImpactPointCount > 5)
			ImpactPointCount = 0;
     

		// Stores the offset from the centre in units of the ring spacing; converting to Vector2
		// drops z.
		Vector2 ratioPos = (pos - scoreObjs [0].position) / socreDistances;
		DataClass.Instance.gameData.targetPosition.Add (ratioPos);
		float distance = Vector2.Distance (pos, scoreObjs [0].position);
        int nearValue = (int)((distance / socreDistances) * 100);

        // Each tenth of the spacing costs 1 point: at half the spacing, nearValue is 50 and the
        // score is 6; at the centre, 11 is clamped to 10.9.
        return Mathf.Clamp(11 - nearValue * 0.1f, 0, 10.9f);
    }
}

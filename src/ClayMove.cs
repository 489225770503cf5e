/*
 * Launches a pooled clay along its forward axis on each enable, then after destroyTime seconds
 * returns it to the pool and spawns a break effect.
 */
using UnityEngine;

public class ClayMove : MonoBehaviour {

    private Rigidbody rd;
    public GameObject breakPtc;

    public float thrust;
	public float destroyTime;
	private float time;
    void OnEnable()
    {
        if (rd == null)
        {
            rd = GetComponent<Rigidbody>();
        }

        // Clearing velocity first drops motion left over from the clay's previous use, so each
        // launch starts only from the new force.
        rd.velocity = Vector3.zero;
        rd.AddForce(transform.forward * thrust);
		time = 0f;
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if ((time += Time.deltaTime) > destroyTime)
		{
			DestroyClay ();
		}
	}

    public void DestroyClay()
    {
        PoolManagerUtility.Despawn("clay", transform, false);
        PoolManagerUtility.Spawn("fx", breakPtc, transform.position, transform.rotation);
    }

}

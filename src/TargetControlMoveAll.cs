/*
 * Moves two anchor groups back and forth inside a rectangle, bouncing on X and Y independently at
 * moveSpeed units per second. Each enable starts them at a random position with a random direction
 * on each axis. EnableMove and DisableMove switch the per-frame motion on and off.
 */
using UnityEngine;

public class TargetControlMoveAll : TargetControl {

    public Transform[] moveXAnchor;
    public Transform[] moveYAnchor;
    /// <summary>
    /// true means the axis is moving toward its max, false toward its min.
    /// </summary>
    bool dirX, dirY;

    public float maxX, minX, maxY, minY;

    /// <summary>
    /// Local units per second: with minX 0 and maxX 0.4, one pass across takes 2 s.
    /// </summary>
    private float moveSpeed = 0.2f;

    bool isMoveAvailable = false;

    public override void DoOnEnable()
    {
        // The base OnEnable calls this last, so motion starts right after material, scale and
        // highlight are set up.
        isMoveAvailable = true;
        dirX = (Random.Range(0, 100) < 50) ? false : true;
        dirY = (Random.Range(0, 100) < 50) ? false : true;

        // All X anchors share one random x and keep their own y and z, so the group stays aligned.
        float xPos = Random.Range(minX, maxX);

        for (int i = 0; i < moveXAnchor.Length; i++)
        {
            moveXAnchor[i].localPosition = new Vector3(xPos, moveXAnchor[i].localPosition.y, moveXAnchor[i].localPosition.z);
        }

        float yPos = Random.Range(minY, maxY);
        for (int i = 0; i < moveYAnchor.Length; i++)
        {
            moveYAnchor[i].localPosition = new Vector3( moveYAnchor[i].localPosition.x, yPos, moveYAnchor[i].localPosition.z);
        }
    }

	public override void EnableMove()
	{
		isMoveAvailable = true;
	}

	public override void DisableMove()
	{
		isMoveAvailable = false;
	}

    void Update()
    {
        if (!isMoveAvailable) return;

        if (dirX)
        {
            for (int i = 0; i < moveXAnchor.Length; i++)
            {   
                moveXAnchor[i].localPosition += new Vector3(1, 0, 0) * Time.deltaTime * moveSpeed;
            }
            // Only the first anchor is tested, since the whole group moves in step; the array
            // needs at least one element or this throws.
            if (moveXAnchor[0].localPosition.x > maxX)
            {
                dirX = false;
                for (int i = 0; i < moveXAnchor.Length; i++)
                {
                    // Snapping the group to the bound stops overshoot from adding up before the
                    // direction flips.
                    moveXAnchor[i].localPosition = new Vector3(maxX, moveXAnchor[i].localPosition.y, moveXAnchor[i].localPosition.z);
                }
            }
        }
        else
        {
            for (int i = 0; i < moveXAnchor.Length; i++)
            {   
                moveXAnchor[i].localPosition += new Vector3(-1, 0, 0) * Time.deltaTime * moveSpeed;
            }
            if (moveXAnchor[0].localPosition.x < minX)
            {
                dirX = true;
                for (int i = 0; i < moveXAnchor.Length; i++)
                {
                    moveXAnchor[i].localPosition = new Vector3(minX, moveXAnchor[i].localPosition.y, moveXAnchor[i].localPosition.z);
                }
            }
        }

        // The Y axis bounces independently of X, so unequal ranges give a diagonal path that does
        // not repeat quickly.
        if (dirY)
        {
            for (int i = 0; i < moveYAnchor.Length; i++)
            {   
                moveYAnchor[i].localPosition += new Vector3(0, 1, 0) * Time.deltaTime * moveSpeed;
            }
            if (moveYAnchor[0].localPosition.y > maxY)
            {
                dirY = false;
                for (int i = 0; i < moveYAnchor.Length; i++)
                {
                    moveYAnchor[i].localPosition = new Vector3(moveYAnchor[i].localPosition.x, maxY, moveYAnchor[i].localPosition.z);
                }
            }
        }
        else
        {
            for (int i = 0; i < moveYAnchor.Length; i++)
            {   
                moveYAnchor[i].localPosition += new Vector3(0, -1, 0) * Time.deltaTime * moveSpeed;
            }
            if (moveYAnchor[0].localPosition.y < minY)
            {
                dirY = true;
                for (int i = 0; i < moveYAnchor.Length; i++)
                {
                    moveYAnchor[i].localPosition = new Vector3(moveYAnchor[i].localPosition.x, minY, moveYAnchor[i].localPosition.z);
                }
            }
        }
    }

}

/*
 * Slides a group of anchors left and right between minX and maxX at moveSpeed units per second,
 * starting at a random x and direction on each enable; EnableMove and DisableMove gate the motion.
 */
using UnityEngine;

public class TargetControlMoveH : TargetControl {

    public Transform[] moveAnchor;
    bool dir;
    bool isMoveAvailable = false;

    public float maxX, minX;

    private float moveSpeed = 0.2f;

    public override void DoOnEnable()
    {
        isMoveAvailable = true;
        dir = (Random.Range(0, 100) < 50) ? false : true;

        // All anchors get the same random x and keep their own y and z, so they move as one group.
        float xPos = Random.Range(minX, maxX);

        for (int i = 0; i < moveAnchor.Length; i++)
        {
            moveAnchor[i].localPosition = new Vector3(xPos, moveAnchor[i].localPosition.y, moveAnchor[i].localPosition.z);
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

        if (dir)
        {
            for (int i = 0; i < moveAnchor.Length; i++)
            {   
                moveAnchor[i].localPosition += new Vector3(1, 0, 0) * Time.deltaTime * moveSpeed;
            }
            // Only the first anchor is checked against the bound because the group moves together;
            // an empty array throws here.
            if (moveAnchor[0].localPosition.x > maxX)
            {
                dir = false;
                for (int i = 0; i < moveAnchor.Length; i++)
                {
                    // Snapping to maxX discards the overshoot from this frame, so the bounce point
                    // never drifts past the bound.
                    moveAnchor[i].localPosition = new Vector3(maxX, moveAnchor[i].localPosition.y, moveAnchor[i].localPosition.z);
                }
            }
        }
        else
        {
            for (int i = 0; i < moveAnchor.Length; i++)
            {   
                moveAnchor[i].localPosition += new Vector3(-1, 0, 0) * Time.deltaTime * moveSpeed;
            }
            if (moveAnchor[0].localPosition.x < minX)
            {
                dir = true;
                for (int i = 0; i < moveAnchor.Length; i++)
                {
                    moveAnchor[i].localPosition = new Vector3(minX, moveAnchor[i].localPosition.y, moveAnchor[i].localPosition.z);
                }
            }
        }
    }

}

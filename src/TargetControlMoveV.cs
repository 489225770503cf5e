/*
 * Moves a single anchor up and down between minY and maxY at moveSpeed units per second, starting
 * each enable at a random height and direction.
 */
using UnityEngine;

public class TargetControlMoveV : TargetControl {

    public Transform moveAnchor;
    bool dir;
    bool isMoveAvailable = false;

    public float maxY, minY;

    private float moveSpeed = 0.2f;

    public override void DoOnEnable()
    {
        isMoveAvailable = true;
        dir = (Random.Range(0, 100) < 50) ? false : true;

        // Only y is randomised; x and z keep their scene values.
        moveAnchor.localPosition = new Vector3(moveAnchor.localPosition.x, Random.Range(minY, maxY), moveAnchor.localPosition.z);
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
            moveAnchor.localPosition += new Vector3(0, 1, 0) * Time.deltaTime * moveSpeed;
            if (moveAnchor.localPosition.y > maxY)
            {
                dir = false;
                // Clamping to the bound before reversing keeps the anchor inside the range even
                // after a long frame.
                moveAnchor.localPosition = new Vector3(moveAnchor.localPosition.x, maxY, moveAnchor.localPosition.z);
            }
        }
        else
        {
            moveAnchor.localPosition += new Vector3(0, -1, 0) * Time.deltaTime * moveSpeed;
            if (moveAnchor.localPosition.y < minY)
            {
                dir = true;
                moveAnchor.localPosition = new Vector3(moveAnchor.localPosition.x, minY, moveAnchor.localPosition.z);
            }
        }
    }
    
}

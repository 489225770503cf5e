/*
 * Turns a single pointer into begin, move and end events carrying its position in camUI's world
 * space: mouse button 0 in the editor, the first touch elsewhere. Update tracks one gesture with
 * touchStart. StartTouch, DragTouch and EndTouch forward the point to OnTouchBegin, OnTouchMove
 * and OnTouchEnd. Every Awake overwrites Instance, so the last one awake wins.
 */
using UnityEngine;

public class TouchHandler : MonoBehaviour
{
    public static TouchHandler Instance;
    private bool touchStart = false;
    public Camera camUI;

    private Vector2 touchPos;
    private Vector2 dragPos;

    public DCAction<Vector2> OnTouchBegin;
    public DCAction<Vector2> OnTouchMove;
    public DCAction<Vector2> OnTouchEnd;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {

    }
    void Update()
    {
        if (Application.isEditor) {
            if (Input.GetMouseButtonDown(0) && !touchStart) {
                touchStart = true;
                // The screen point is projected at camUI's near clip plane, and the result narrows
                // to Vector2, dropping z.
                StartTouch(camUI.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camUI.nearClipPlane)));
            } else if (Input.GetMouseButton(0) && touchStart) {
                DragTouch(camUI.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camUI.nearClipPlane)));
            } else if (Input.GetMouseButtonUp(0) && touchStart) {
                touchStart = false;
                EndTouch(camUI.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camUI.nearClipPlane)));
            }
        } else {
            if (Input.touchCount > 0) {
                // Began always starts a gesture, even if one is active; the Stationary and
                // Canceled phases emit nothing.
                if (Input.touches[0].phase == TouchPhase.Began) {
                    touchStart = true;
                    StartTouch(camUI.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, camUI.nearClipPlane)));
                } else if (Input.touches[0].phase == TouchPhase.Moved && touchStart) {
                    DragTouch(camUI.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, camUI.nearClipPlane)));
                } else if (Input.touches[0].phase == TouchPhase.Ended && touchStart) {
                    touchStart = false;
                    EndTouch(camUI.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, camUI.nearClipPlane)));
                }
            } else if (touchStart) {
                touchStart = false;
                EndTouch(Vector2.zero);
            }
        }
    }

    private void StartTouch(Vector2 pos)
    {
        touchPos = pos;
        OnTouchBegin.doAction(pos);
    }
    private void DragTouch(Vector2 pos)
    {
        dragPos = pos;
        OnTouchMove.doAction(pos);
    }
    private void EndTouch(Vector2 pos)
    {
        OnTouchEnd.doAction(pos);
    }



}

/*
 * Turns touch input into aiming for three play styles and drives the game state machine from it.
 * Start subscribes to TouchHandler's begin, move and end events. StartTouch records where a drag
 * begins when the touch is inside limitArea and the FSM is waiting for a drag, DragTouch follows
 * the finger during aim states, and EndTouch sends FIRE or RELOAD. Update then moves either the
 * first-person character's rotation (Rifle) or the on-screen crosshair anchor (Pistol, Bonus)
 * toward the drag, adding a breathing sway scaled by the equipped Stability option. LimitAllArea
 * objects supply the touch and crosshair bounds, and SetGameStyle must run before the crosshair
 * styles are used so that circleAimPoint is set.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class GunControl : MonoBehaviour {

    public static GunControl Instance;
    public DCGameStyle gameStyle;
    /// <summary>
    /// Touch-accepting rectangle: StartTouch tests x between [0].x and [1].x and y between [1].y
    /// and [0].y, so [0] is the left/top corner and [1] the right/bottom corner.
    /// </summary>
    Vector2[] limitArea = new Vector2[2];

    /// <summary>
    /// Holds the bounds written through SetLimitAllArea, whereas SetLimitArea overwrites only
    /// limitArea.
    /// </summary>
    Vector2[] allArea = new Vector2[2];

    /// <summary>
    /// Crosshair clamp rectangle in anchored-position space, with the same corner layout as
    /// limitArea; ChangePosition reads it.
    /// </summary>
    Vector2[] limitMoveArea = new Vector2[2];
    TrackingAimPoint circleAimPoint;
    Transform shotgunClone;
    /// <summary>
    /// Touch point where the current drag began; the drag offset is always gunDragPos minus this.
    /// </summary>
    private Vector2 gunFirstPos;
    private Vector2 gunDragPos;
    /// <summary>
    /// Crosshair base that drag offsets are added to. Every drag start resets it to zero except a
    /// re-aim in bonusAim, and only Bonus EndTouch accumulates into it.
    /// </summary>
    private Vector2 gunSecondPos;
    public float shotgunSpeed;
    private Vector3 angularDir;
    /// <summary>
    /// Accumulated rifle rotation in degrees, clamped in Update to x in [-3, 8] and y in [-8, 4].
    /// </summary>
    private Vector3 angular;
    public float angularSpeed;
    private bool isMove;
    private bool isReady;
    /// <summary>
    /// Time since the drag started, advancing 1.5 times faster in Rifle. It drives the breath
    /// cosine, and EndTouch treats values under 0.5 as a RELOAD instead of a shot.
    /// </summary>
    private float reloadTime;
    private Vector2 gunBreath;
    private Vector3 airBreath;
    /// <summary>
    /// Sway multiplier equal to 1 minus the equipped Stability option. For example, stability 0.3
    /// keeps 70% of the sway, and stability 1 removes it.
    /// </summary>
    private float breathRank;
    private float index1;
    private float index2;
    private Vector2 aimOffset;
    private Vector2 aimTarget;
    /// <summary>
    /// Set to 5 when a drag starts; CamSpeed decays it toward 1.
    /// </summary>
    float camSpeed;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        TouchHandler.Instance.OnTouchBegin.OnAction += StartTouch;
        TouchHandler.Instance.OnTouchMove.OnAction += DragTouch;
        TouchHandler.Instance.OnTouchEnd.OnAction += EndTouch;

        airBreath = Vector3.zero;
        gunBreath = Vector2.zero;

        breathRank = 1.0F - DataClass.Instance.userData.GetEquippedItemOptionOf(ItemOption.OptionType.Stability);
    }

    void Update()
    {
        switch (gameStyle)
        {
            case DCGameStyle.Rifle:
                if (isMove == true)
                {
                    // Rifle breath moves the x angle by 0.4 * cos(t); t grows at 1.5 per second,
                    // so one sway cycle takes about 4.2 s.
                    reloadTime += Time.deltaTime * 1.5F;
                    airBreath.x = 0.4F * Mathf.Cos(reloadTime);
                    // The turn rate is proportional to how far the finger currently is from the
                    // drag start, so holding still off-centre keeps turning. Screen y feeds the x
                    // angle and screen x feeds the y angle. Sensitivity gets 0.5 added, so a
                    // setting of 0 still gives half speed and 0.5 gives full speed.
                    angularDir = new Vector3((gunFirstPos.y - gunDragPos.y), (gunDragPos.x - gunFirstPos.x), 0) * angularSpeed * Time.deltaTime * (SettingData.Instance.sensitive + 0.5F);
                    angular += angularDir;
                    if (angular.x > 8.0F)
                    {
                        angular.x = 8.0F;
                    }
                    else if (angular.x < -3.0F)
                    {
                        angular.x = -3.0F;
                    }
                    if (angular.y > 4.0F)
                    {
                        angular.y = 4.0F;
                    }
                    else if (angular.y < -8.0F)
                    {
                        angular.y = -8.0F;
                    }
                    DataClass.Instance.gameData.current1stCharObj.transform.localEulerAngles = angular;
                    // The clamped base is written first and the breath offset is added on top, so
                    // the sway never builds up in angular.
                    DataClass.Instance.gameData.current1stCharObj.transform.localEulerAngles += airBreath * breathRank;
                }
                break;
            case DCGameStyle.Pistol:
                if (isMove == true)
                {
                    reloadTime += Time.deltaTime;
                    // Pistol breath is a vertical bob of 3 * cos(2t), which repeats about every
                    // 3.14 s.
                    gunBreath = new Vector2(0.0F, 3F * Mathf.Cos(2 * reloadTime));
                    // Unlike Rifle, the offset sets a target position rather than a rate. The
                    // anchor eases toward gunSecondPos plus the scaled offset by 10 * deltaTime
                    // per frame, which is about 17% of the gap at 60 fps.
                    aimOffset = (gunDragPos - gunFirstPos) * shotgunSpeed * (SettingData.Instance.sensitive + 0.5F);
                    aimTarget = gunSecondPos + aimOffset;
                    circleAimPoint.anchor.anchoredPosition = Vector2.Lerp(circleAimPoint.anchor.anchoredPosition, aimTarget, 10 * Time.deltaTime);
                    // The sway is added after easing, and the result is then clamped. The clamp
                    // goes through a local because anchoredPosition is a property and cannot be
                    // passed by ref.
                    circleAimPoint.anchor.anchoredPosition += gunBreath * breathRank;
                    Vector2 _limit = circleAimPoint.anchor.anchoredPosition;
                    ChangePosition(ref _limit);
                    circleAimPoint.anchor.anchoredPosition = _limit;


                }
                else if (isReady == true)
                {
                    // After a shot or ResetGun, with no drag active, the crosshair eases back to
                    // the anchor origin.
                    circleAimPoint.anchor.anchoredPosition = Vector2.Lerp(circleAimPoint.anchor.anchoredPosition, Vector2.zero, 10 * Time.deltaTime);
                }
                break;
            case DCGameStyle.Bonus:
                if (isMove == true)
                {
                    // Same easing and clamp as Pistol, without breath sway or reloadTime.
                    aimOffset = (gunDragPos - gunFirstPos) * shotgunSpeed * (SettingData.Instance.sensitive + 0.5F);
                    aimTarget = gunSecondPos + aimOffset;
                    circleAimPoint.anchor.anchoredPosition = Vector2.Lerp(circleAimPoint.anchor.anchoredPosition, aimTarget, 10 * Time.deltaTime);
                    Vector2 _limit = circleAimPoint.anchor.anchoredPosition;
                    ChangePosition(ref _limit);
                    circleAimPoint.anchor.anchoredPosition = _limit;
                }
                else if (isReady == true)
                {
                    circleAimPoint.anchor.anchoredPosition = Vector2.Lerp(circleAimPoint.anchor.anchoredPosition, Vector2.zero, 10 * Time.deltaTime);
                }
                break;
        }
    }

    /// <summary>
    /// A bonus stage in a single game uses Bonus style whatever the mode. Otherwise Pistol mode
    /// gives Pistol and any other mode gives Rifle. Only the two crosshair styles fetch the Hairs
    /// menu's TrackingAimPoint.
    /// </summary>
    public void SetGameStyle(DCGameMode mode)
    {
        if (DataClass.Instance.gameData.gameType == GameData.GameType.singleGame && DataClass.Instance.GetStageType() == (int)StageConst.StageType.bonus)
        {
            gameStyle = DCGameStyle.Bonus;
        }
        else if (mode == DCGameMode.Pistol)
        {
            gameStyle = DCGameStyle.Pistol;
        }
        else
        {
            gameStyle = DCGameStyle.Rifle;
        }

        if (gameStyle == DCGameStyle.Bonus || gameStyle == DCGameStyle.Pistol)
        {
            circleAimPoint = MenuProvider.Instance.GetMenu("Hairs").GetComponent<TrackingAimPoint>();
        }
    }

    /// <summary>
    /// Returns the first non-null entry of currentTargetObj[0] and [1], or null when both are null.
    /// </summary>
    GameObject CurrentTargetObj()
    {
        for (int i = 0; i < 2; i++)
        {
            if(DataClass.Instance.gameData.currentTargetObj[i] != null)
            {
                return DataClass.Instance.gameData.currentTargetObj[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Shifts an angle by one turn when it is beyond ±180 and then halves it; for example, 300
    /// becomes -60 and then -30. Only one 360 step is applied, so inputs beyond ±540 stay outside
    /// ±180 before the halving.
    /// </summary>
    float HarfAngle(float angle)
    {
        if (angle > 180)
        {
            angle -= 360;
        }
        else if (angle < -180)
        {
            angle += 360;
        }
        angle *= 0.5F;
        return angle;
    }

    /// <summary>
    /// Lowers camSpeed by deltaTime on each call while it is above 1. From the 5 set at drag start
    /// it reaches about 1 after 4 s of calls, and it can finish slightly below 1.
    /// </summary>
    float CamSpeed()
    {
        if (camSpeed > 1.0F)
        {
            camSpeed -= Time.deltaTime;
        }
        return camSpeed;
    }

    /// <summary>
    /// Only the first two entries of pos are read.
    /// </summary>
    public void SetLimitArea(Vector2[] pos)
    {
        limitArea[0] = pos[0];
        limitArea[1] = pos[1];
    }
    public void SetLimitAllArea(int id,Vector2 pos)
    {
        // id picks the corner, 0 or 1, and the same value goes into both allArea and limitArea.
        allArea[id] = limitArea[id] = pos;
    }
    public void SetlimitMoveArea(int id, Vector2 pos)
    {
        limitMoveArea[id] = pos;
    }

    /// <summary>
    /// Ends any drag and zeroes the first-person character's rotation. It leaves isReady and
    /// angular unchanged.
    /// </summary>
    public void InitAim()
    {
        isMove = false;
        DataClass.Instance.gameData.current1stCharObj.transform.localEulerAngles = Vector3.zero;
    }
    public void ResetGun()
    {
        isMove = false;
        // isReady lets Update ease the crosshair back to the centre.
        isReady = true;
    }

    /// <summary>
    /// Runs two passes. The first returns on touches outside limitArea, and the second starts a
    /// drag only in the FSM states that wait for one.
    /// </summary>
    void StartTouch(Vector2 pos)
    {
        // Touches are ignored while the exit or boost menu is open; DragTouch and EndTouch check
        // only the exit menu.
        if (GameControl.Instance.exitMenuIsPop || GameControl.Instance.boostMenuIsPop) return;
        switch (gameStyle)
        {
            case DCGameStyle.Bonus:
                // Bonus checks the bounds only for the first drag, so in bonusAim a touch anywhere
                // can resume aiming.
                if (GameControl.Instance.currentFsm.ActiveStateName.Equals("bonusWaitForDrag"))
                {
                    if (pos.x > limitArea[1].x || pos.x < limitArea[0].x) return;

                    if (pos.y > limitArea[0].y || pos.y < limitArea[1].y) return;
                }
                break;
            case DCGameStyle.Pistol:
            case DCGameStyle.Rifle:
                if (pos.x > limitArea[1].x || pos.x < limitArea[0].x) return;

                if (pos.y > limitArea[0].y || pos.y < limitArea[1].y) return;
                break;
        }

        switch (gameStyle)
        {
            case DCGameStyle.Bonus:
                if (GameControl.Instance.currentFsm.ActiveStateName.Equals("bonusWaitForDrag"))
                {
                    gunFirstPos = pos;
                    gunDragPos = pos;
                    // A new bonus round resets the crosshair base, whereas the bonusAim branch
                    // below keeps gunSecondPos, so a repeated drag continues from the last
                    // committed spot.
                    gunSecondPos = Vector2.zero;
                    
                    isMove = true;
                    angular = Vector3.zero;
                    
                    isReady = false;
                    
                    camSpeed = 5.0F;
                    reloadTime = 0;
                    
                    // DRAG_START is sent only when a drag begins from a wait state, not when
                    // re-aiming in bonusAim.
                    GameControl.Instance.currentFsm.SendEvent("DRAG_START");
                }
                else if (GameControl.Instance.currentFsm.ActiveStateName.Equals("bonusAim"))
                {
                    gunFirstPos = pos;
                    gunDragPos = pos;
                    
                    isMove = true;
                    angular = Vector3.zero;
                    
                    isReady = false;
                }
                    break;
            case DCGameStyle.Rifle:
                if (GameControl.Instance.currentFsm.ActiveStateName.Equals("waitForDrag") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalWaitForDrag"))
                {
                    gunFirstPos = pos;
                    gunDragPos = pos;
                    gunSecondPos = Vector2.zero;
                    isMove = true;
                    // Random.Range with int arguments excludes the maximum, so the rifle starts
                    // with a random x of -1 to 3 and y of -4 to 0 degrees.
                    angular = new Vector3(UnityEngine.Random.Range(-1, 4), UnityEngine.Random.Range(-4, 1), 0);
                    isReady = false;
                    camSpeed = 5.0F;
                    reloadTime = 0;
                    DCUtility.soundPopAtOrigin("breath", false);
                    GameControl.Instance.currentFsm.SendEvent("DRAG_START");
                }
                break;
            case DCGameStyle.Pistol:
                if (GameControl.Instance.currentFsm.ActiveStateName.Equals("waitForDrag") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalWaitForDrag"))
                {
                    gunFirstPos = pos;
                    gunDragPos = pos;
                    gunSecondPos = Vector2.zero;
                    isMove = true;
                    angular = Vector3.zero;
                    isReady = false;
                    camSpeed = 5.0F;
                    reloadTime = 0;
                    DCUtility.soundPopAtOrigin("breath", false);
                    GameControl.Instance.currentFsm.SendEvent("DRAG_START");
                }
                break;
        }


    }

    /// <summary>
    /// Stores the finger position only while a drag is active and the FSM is in an aim state. Other
    /// moves are dropped, so Update keeps using the last accepted point.
    /// </summary>
    void DragTouch(Vector2 pos)
    {
        if (GameControl.Instance.exitMenuIsPop) return;
        if (isMove == true)
        {
            if (GameControl.Instance.currentFsm.ActiveStateName.Equals("aim") || GameControl.Instance.currentFsm.ActiveStateName.Equals("aim2") ||GameControl.Instance.currentFsm.ActiveStateName.Equals("bonusAim") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalAim") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalAim2"))
            {
                gunDragPos = pos;
            }
        }
    }


    void EndTouch(Vector2 pos)
    {
        if (GameControl.Instance.exitMenuIsPop) return;
        switch (gameStyle)
        {
            case DCGameStyle.Bonus:
                if (isMove == true)
                {
                    if (GameControl.Instance.currentFsm.ActiveStateName.Equals("bonusAim"))
                    {

                        isMove = false;

                        // Bonus commits the drag: the scaled offset is added to gunSecondPos and
                        // clamped, so the next drag starts from the aimed spot. isReady stays
                        // false here, so the crosshair does not drift back.
                        gunSecondPos += (gunDragPos - gunFirstPos) * shotgunSpeed * (SettingData.Instance.sensitive + 0.5F);
                        ChangePosition(ref gunSecondPos);

                        GameControl.Instance.currentFsm.SendEvent("FIRE");
                    }
                }
                break;

            case DCGameStyle.Rifle:
                if (isMove == true)
                {
                    if (GameControl.Instance.currentFsm.ActiveStateName.Equals("aim") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalAim"))
                    {
                        isMove = false;
                        isReady = true;
                        // A drag with reloadTime under 0.5 sends RELOAD instead of FIRE. In Rifle
                        // that is about 0.33 s of real time because reloadTime runs 1.5 times
                        // faster, and any scope timer is stopped as well.
                        if (reloadTime < 0.5F)
                        {
                            GameControl.Instance.currentFsm.SendEvent("RELOAD");
                            if (DataClass.Instance.gameData.scopeTime)
                            {
                                DataClass.Instance.gameData.scopeTime.StopAim();
                            }
                        }
                        else
                        {
                            GameControl.Instance.currentFsm.SendEvent("FIRE");
                        }
                    }
                }
                break;
            case DCGameStyle.Pistol:
                if (isMove == true)
                {
                    if (GameControl.Instance.currentFsm.ActiveStateName.Equals("aim2") || GameControl.Instance.currentFsm.ActiveStateName.Equals("finalAim2"))
                    {
                        isMove = false;
                        isReady = true;

                        // Pistol uses the same 0.5 threshold, which here is 0.5 s of real drag
                        // time.
                        if (reloadTime < 0.5F)
                        {
                            GameControl.Instance.currentFsm.SendEvent("RELOAD");
                        }
                        else
                        {
                            GameControl.Instance.currentFsm.SendEvent("FIRE");
                        }
                    }
                }
                break;
        }


    }

    /// <summary>
    /// Clamps pos into limitMoveArea, with x between [0].x and [1].x and y between [1].y and [0].y.
    /// For example, with corners (-300, 500) and (300, -500), the point (400, -600) becomes (300,
    /// -500).
    /// </summary>
    void ChangePosition(ref Vector2 pos)
    {
        if (pos.x < limitMoveArea[0].x)
        {
            pos.x = limitMoveArea[0].x;
        }
        else if (pos.x > limitMoveArea[1].x)
        {
            pos.x = limitMoveArea[1].x;
        }
        if (pos.y < limitMoveArea[1].y)
        {
            pos.y = limitMoveArea[1].y;
        }
        else if (pos.y > limitMoveArea[0].y)
        {
            pos.y = limitMoveArea[0].y;
        }
    }
}

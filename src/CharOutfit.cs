/*
 * Sets up a first-person character's equipment each time the object is enabled, but only once
 * DataClass exists and StartFlag.isStart is set. On enable it runs the overridable UpdateOutfit,
 * picks the glove tab and loads the equipped glove's material asynchronously, attaches the
 * camera-control prefab when a camera point is assigned, and then calls DoOnEnable. Disabling
 * calls DoOnDisable. Subclasses fill UpdateOutfit with gun and accessory loading.
 */
using System;
using UnityEngine;

public class CharOutfit : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recently awakened outfit.
    /// </summary>
    public static CharOutfit Instance;
    public Animator anim;
    public Renderer gloveRenderer;
    public DCTab gloveTab;
    public Transform fpsCamPoint;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
	
	public virtual void UpdateOutfit() {

    }

    private void OnLoadGloveMat(string path, UnityEngine.Object mat)
    {
        // Async load callback: the as cast yields null for an asset that is not a Material, and
        // any exception from the assignment is swallowed.
        try
        {
            gloveRenderer.sharedMaterial = mat as Material;
        }
        catch
        {
        }
    }

    public virtual void DoOnEnable()
    {
    }
    public virtual void DoOnDisable()
    {
    }

    void OnEnable () {
        if (DataClass.Instance == null || StartFlag.isStart == false ) return;

        
        UpdateOutfit ();

        string glove = DataClass.Instance.userData.GetEquippedItemOf(DCItemType.Glove);
        if (!string.IsNullOrEmpty(glove))
        {
            // The tab index follows whether a glove id is equipped: 1 when one is, 0 when none is.
            gloveTab.TabSelect(1);
            ItemStatic.dict[glove].playableMatRsc.LoadAsync(this.OnLoadGloveMat);
        }
        else
        {
            gloveTab.TabSelect(0);
        }
        
        if (fpsCamPoint != null)
        {
            AttachCamControl();
        }
        DoOnEnable();
    }

    void OnDisable()
    {
        DoOnDisable();
    }

    public void AttachCamControl() {
        GameData data = DataClass.Instance.gameData;

        // The spawned rig's child Camera becomes gameData.mainCam, and Pistol mode also adds a
        // CameraZoomAnim to that camera.
        Transform controlObj = fpsCamPoint.FillObject(AppData.Instance.camControlPrefab);
        Camera cam = controlObj.GetComponentInChildren<Camera>();
        if (cam != null)
        {
            data.mainCam = cam;
        }

        if (data.selectedGameMode == DCGameMode.Pistol)
        {
            data.zoomCam = cam.gameObject.AddComponent<CameraZoomAnim>();
        }
    }
}

// The rounds' part of the Game scene: the UI camera, touch and aim, the Hairs menu, the scoreboard,
// the first-person characters, guns and targets the rounds load, the bonus target and the FSM's
// round transitions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	const int TargetLayer = 8;

	/// <summary>The FSM's round transitions (the user sets the states where the real graph would
	/// branch), aiming in the area the two corners mark, the Hairs menu (closed until the round's
	/// character is in), the scoreboard, the slow-motion timer (off), the prefabs and items the
	/// rounds load, the shotgun showcase, a third target loader (tg-00) under the primary one, and
	/// the bonus stage's target (off until the FSM shows it).</summary>
	static partial void Rounds()
	{
		Transitions(fsm, "waitForDrag DRAG_START aim,aim FIRE fire,aim RELOAD waitForDrag,aim2 FIRE fire,aim2 RELOAD waitForDrag,"
			+ "finalWaitForDrag DRAG_START finalAim,finalAim FIRE finalFire,finalAim RELOAD finalWaitForDrag,finalAim2 FIRE finalFire,"
			+ "finalAim2 RELOAD finalWaitForDrag,bonusWaitForDrag DRAG_START bonusAim,bonusAim FIRE bonusFire");

		Camera ui = Add<Camera>("UICamera");
		ui.tag = "UICamera";
		ui.orthographic = true;
		ui.orthographicSize = 680;
		Add<TouchHandler>("TouchHandler").camUI = ui;
		GunControl gun = Add<GunControl>("GunControl");
		gun.shotgunSpeed = 1;
		gun.angularSpeed = 0.05f;
		Transform area = Obj("AimArea", null, typeof(RectTransform)).transform;
		for (int i = 0; i < 2; i++) {
			LimitAllArea corner = Rect("LimitAllArea" + i, area, i == 0 ? -300 : 300, i == 0 ? 200 : -200).gameObject.AddComponent<LimitAllArea>();
			corner.id = i;
			corner.pointer = (RectTransform)corner.transform;
		}

		MenuProvider provider = Add<MenuProvider>("MenuProvider");
		GameObject hairs = Obj("Hairs", provider.transform, typeof(RectTransform), typeof(MenuAnim), typeof(TrackingAimPoint));
		provider.menus = new[] { hairs };
		hairs.GetComponent<MenuAnim>().enableWithOpen = true;
		TrackingAimPoint aim = hairs.GetComponent<TrackingAimPoint>();
		aim.anchor = Rect("Crosshair", hairs.transform, 0, 0);
		GameObject aimTime = Obj("AimTime", aim.anchor, typeof(Image), typeof(ScopeAimTime));
		aimTime.GetComponent<ScopeAimTime>().gauge = aimTime.GetComponent<Image>();
		aim.gaugeObj = new[] { Obj("Gauge", aim.anchor), aimTime };
		aim.aimImg = new[] { Obj("RifleAim", aim.anchor), Obj("PistolAim", aim.anchor) };
		aim.cam = ui;
		aim.target = Obj("AimPoint").transform;
		aim.depth = 12;
		hairs.SetActive(false);

		UIScoreboard board = Add<UIScoreboard>("UIScoreboard");
		board.marks = Enumerable.Range(0, 6).Select(i => Off(Obj("Mark" + i, board.transform))).ToArray();
		Off(Add<TimeAnim>("TimeAnim").gameObject);

		app.camControlPrefab = Prefab("CamControl");
		Obj("MainCam", app.camControlPrefab.transform, typeof(Camera)).tag = "MainCamera";
		app.bulletNormalPrefabRsc = new DCResourceObject { path = Prefab("BulletNormal").name };
		Prefab("muzzleFire");
		Prefab("bonusHit");
		Gun("Rifle");
		Gun("Pistol");
		GameObject scope = Prefab("Scope", typeof(ScopeAimTime));
		Obj("ScopeCam", scope.transform, typeof(Camera)).GetComponent<Camera>().fieldOfView = 8;
		Prefab("Goggle");
		Prefab("Bullet");
		Prefab("ShotgunBody");
		Obj("firePoint", Prefab("ShotgunBarrel").transform).transform.localPosition = Vector3.forward;
		Asset(new Material(Shader.Find("Standard")), "GloveMat");
		Item("rifle01", DCItemType.Rifle, "Rifle").options.Add(new ItemOption { optionType = ItemOption.OptionType.Stability, optionValue = 0.3f });
		Item("scope01", DCItemType.Scope, "Scope");
		Item("pistol01", DCItemType.Pistol, "Pistol");
		Item("goggle01", DCItemType.Goggle, "Goggle").options.Add(new ItemOption { optionType = ItemOption.OptionType.Zoom2, optionValue = 0.5f });
		Item("glove01", DCItemType.Glove, null).playableMatRsc.path = "GloveMat";
		Item("shotgun01", DCItemType.Shotgun, "ShotgunBody").playablePrefab2Rsc.path = "ShotgunBarrel";
		Item("bullet02", DCItemType.Bullet, "Bullet");

		RifleCharOutfit rifle = Char1st<RifleCharOutfit>("Char1stRifle");
		rifle.gunBodyPoint = Obj("GunBodyPoint", rifle.transform.Find("anchor")).transform;
		rifle.scopePoint = Obj("ScopePoint", rifle.transform.Find("anchor")).transform;
		app.char1stRifleArmPart = rifle.gameObject;
		PistolCharOutfit pistol = Char1st<PistolCharOutfit>("Char1stPistol");
		pistol.gunBodyPoint = Obj("GunBodyPoint", pistol.transform.Find("anchor")).transform;
		pistol.gogglePoint = Obj("GogglePoint", pistol.transform).transform;
		app.char1stPistolArmPart = pistol.gameObject;

		ShotgunCharOutfit shotgun = Outfit<ShotgunCharOutfit>(Obj("ShotgunChar"));
		shotgun.anim.gameObject.AddComponent<AnimationGunFireEvent>().outfit = shotgun;
		shotgun.gunBodyPoint = Obj("GunBodyPoint", shotgun.transform).transform;
		shotgun.gunBarrelPoint = Obj("GunBarrelPoint", shotgun.transform).transform;
		shotgun.gunBarrelPoint.localPosition = new Vector3(0, 0, 0.5f);
		shotgun.useBullet = true;
		Transform chamber = Obj("Chamber", shotgun.transform).transform;
		shotgun.gunBulletPoint1 = Obj("GunBullet1", chamber).transform;
		shotgun.gunBulletPoint2 = Obj("GunBullet2", chamber).transform;
		shotgun.placeBulletPoint1 = Obj("PlaceBullet1", shotgun.anim.transform).transform;
		shotgun.placeBulletPoint2 = Obj("PlaceBullet2", shotgun.anim.transform).transform;
		shotgun.popOutBulletPrefab = Prefab("Shell", typeof(Rigidbody));
		shotgun.gunFireFxPrefab = Prefab("GunFireFx");

		app.targetCluster = new DCResourceObject[4];
		Cluster<TargetControl>(0, out _, out _);
		TargetControlMoveH h = Cluster<TargetControlMoveH>(1, out Transform x, out _);
		h.moveAnchor = new[] { x };
		h.minX = -1;
		h.maxX = 1;
		TargetControlMoveV v = Cluster<TargetControlMoveV>(2, out _, out Transform y);
		v.moveAnchor = y;
		v.minY = -0.5f;
		v.maxY = 0.5f;
		TargetControlMoveAll all = Cluster<TargetControlMoveAll>(3, out x, out y);
		all.moveXAnchor = new[] { x };
		all.moveYAnchor = new[] { y };
		all.minX = all.minY = -0.5f;
		all.maxX = all.maxY = 0.5f;
		Add<TargetConstLoader>("TargetConstLoader3", GameObject.Find("TargetConstLoader").transform).items = new List<TargetConst> { Target("tg-00", false, false) };

		BonusTarget();
	}

	/// <summary>The bonus stage's pop-up target with its own FSM: pop -NEXT-> move -TIMEOUT-> down
	/// -NEXT-> hide, or move -BREAK-> break -END-> hide; a hit reaches it through the TriggerLink on
	/// its collider.</summary>
	static void BonusTarget()
	{
		TargetBonusControl bonus = Add<TargetBonusControl>("TargetBonusControl");
		bonus.transform.position = new Vector3(0, 0, 8);
		bonus.fsm = bonus.gameObject.AddComponent<PlayMakerFSM>();
		bonus.fsm.startState = "hide";
		Transitions(bonus.fsm, "pop NEXT move,move TIMEOUT down,move BREAK break,down NEXT hide,break END hide");
		bonus.xAnimAnchor = Obj("XAnim", bonus.transform).transform;
		bonus.rotAnimAnchor = Obj("RotAnim", bonus.xAnimAnchor).transform;
		bonus.yAnimAnchor = Obj("YAnim", bonus.rotAnimAnchor).transform;
		bonus.scaleAnchor = Obj("ScaleAnchor", bonus.yAnimAnchor).transform;
		GameObject clay = Obj("Clay", bonus.scaleAnchor, typeof(BoxCollider), typeof(TriggerLink));
		clay.layer = TargetLayer;
		clay.GetComponent<BoxCollider>().size = new Vector3(3, 3, 0.2f);
		clay.GetComponent<TriggerLink>().targetControl = bonus.gameObject;
		bonus.targetAnchor = clay.transform;
		bonus.targetStateTab = Add<DCTab>("StateTab", clay.transform);
		bonus.targetStateTab.tabs = new[] { Obj("Whole", bonus.targetStateTab.transform), Obj("Broken", bonus.targetStateTab.transform) };
		bonus.activeTimeCurve = AnimationCurve.Linear(0, 3, 60, 1);
		bonus.gameObject.SetActive(false);
	}

	/// <summary>A target cluster prefab (k: 0 fixed, 1 x, 2 y, 3 both) registered as
	/// "TargetCluster{k}": the root is the placed target; under it the x and y move anchors, the
	/// scale anchor with the face, its collider, TargetScore (centre, ring one unit out, six impact
	/// marks) and the SpecScore highlight circle.</summary>
	static T Cluster<T>(int k, out Transform moveX, out Transform moveY) where T : TargetControl
	{
		GameObject root = Prefab("TargetCluster" + k);
		T control = root.AddComponent<T>();
		control.target = root.transform;
		moveX = Obj("MoveX", root.transform).transform;
		moveY = Obj("MoveY", moveX).transform;
		GameObject face = Obj("ScaleAnchor", moveY, typeof(BoxCollider), typeof(MeshRenderer), typeof(TargetScore));
		face.layer = TargetLayer;
		face.GetComponent<BoxCollider>().size = new Vector3(6, 6, 0.1f);
		TargetScore score = face.GetComponent<TargetScore>();
		score.scoreObjs = new[] { Obj("Centre", face.transform).transform, Obj("Ring", face.transform).transform };
		score.scoreObjs[1].localPosition = new Vector3(0, 3, 0);
		score.ImpactPoints = Enumerable.Range(0, 6).Select(i => Obj("Impact" + i, face.transform)).ToArray();
		control.scaleAnchor = face.transform;
		control.renderArray = new Renderer[] { face.GetComponent<MeshRenderer>() };
		CircleHighlight circle = Add<CircleHighlight>("CircleHighlight", moveY);
		circle.circleScale = Enumerable.Range(0, 10).Select(i => new Vector2((10 - i) / 10f, (9 - i) / 10f)).ToArray();
		circle.outterBone = Obj("Outter", circle.transform).transform;
		circle.innerBone = Obj("Inner", circle.transform).transform;
		circle.render = Add<MeshRenderer>("Circle", circle.transform);
		circle.render.sharedMaterial = new Material(Shader.Find("Standard"));
		control.highlightTarget = circle;
		app.targetCluster[k] = new DCResourceObject { path = root.name };
		return control;
	}

	/// <summary>A first-person character prefab: an outfit with the camera point and the "anchor"
	/// that turns the gun.</summary>
	static T Char1st<T>(string name) where T : CharOutfit
	{
		T outfit = Outfit<T>(EngineHost.CreatePrefab(name));
		outfit.fpsCamPoint = Obj("FpsCamPoint", outfit.transform).transform;
		Obj("anchor", outfit.transform);
		return outfit;
	}

	/// <summary>An outfit on root: arms with the animator and the glove renderer, and the glove tab
	/// (bare, gloved).</summary>
	static T Outfit<T>(GameObject root) where T : CharOutfit
	{
		T outfit = root.AddComponent<T>();
		outfit.anim = Add<Animator>("Arms", root.transform);
		outfit.gloveRenderer = Add<MeshRenderer>("Hand", outfit.anim.transform);
		outfit.gloveTab = Add<DCTab>("GloveTab", root.transform);
		outfit.gloveTab.tabs = new[] { Obj("BareHand", outfit.gloveTab.transform), Obj("Glove", outfit.gloveTab.transform) };
		return outfit;
	}

	/// <summary>A gun prefab: its trigger fires from the forehead at the targets' layer.</summary>
	static void Gun(string name)
	{
		TriggerMachine trigger = Prefab(name, typeof(TriggerMachine)).GetComponent<TriggerMachine>();
		trigger.forehead = Obj("Forehead", trigger.transform).transform;
		trigger.forehead.localPosition = new Vector3(0, 0, 0.5f);
		trigger.mask = 1 << TargetLayer;
	}

	static ItemStatic Item(string id, DCItemType type, string prefab)
	{
		ItemStatic item = Add<ItemStatic>(id);
		item.itemType = type;
		item.playablePrefabRsc.path = prefab;
		return item;
	}

	/// <summary>A prefab registered as a Resources asset under its name.</summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject prefab = EngineHost.CreatePrefab(name);
		foreach (Type t in components) prefab.AddComponent(t);
		return Asset(prefab, name);
	}

	static RectTransform Rect(string name, Transform parent, float x, float y)
	{
		RectTransform rect = (RectTransform)Obj(name, parent, typeof(RectTransform)).transform;
		rect.anchoredPosition = new Vector2(x, y);
		return rect;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static void Transitions(PlayMakerFSM machine, string list)
	{
		foreach (string[] t in list.Split(',').Select(t => t.Split(' '))) machine.AddTransition(t[0], t[1], t[2]);
	}
}

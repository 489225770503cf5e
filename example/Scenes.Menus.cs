// The Game scene's menus and their buttons, the item option display, the level test, the clay
// and the effects.
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>A MenuAnim menu (panel slide and tint, shade fade, with a linked menu) and a tagged
	/// MenuAnchorAnim menu (anchored frame and its tint, backdrop, FsmActions as its event receiver) under
	/// the scene's MenuProvider, buttons to overlap, switch and peel them; the item option
	/// display and the option kinds; the profile icon's fallback sprite, the level test; the clay
	/// prefab, spinners, highlight and AppData's tables.</summary>
	static partial void Menus()
	{
		MenuProvider provider = Object.FindObjectOfType<MenuProvider>() ?? Add<MenuProvider>("MenuProvider");
		FsmActions actions = Add<FsmActions>("FsmActions");
		actions.transform.position = new Vector3(0, 1, 5);
		actions.transform.rotation = Quaternion.Euler(-45, 0, 0);

		MenuAnim linked = Add<MenuAnim>("LinkedMenuAnim");
		linked.animColorData = new[] { Fade(Add<SpriteRenderer>("Shade", linked.transform), 0.4f) };
		MenuAnim menu = Add<MenuAnim>("MenuAnim");
		Transform panel = Obj("Panel", menu.transform).transform;
		Vector3 slide = new Vector3(0, -10, 0);
		menu.animData = new[] { new MenuAnim.AnimData { anchorTrans = panel, openOffset = slide, closeOffset = slide, openAnimTime = 0.5f, closeAnimTime = 0.5f, openEase = Ease.Linear, closeEase = Ease.Linear } };
		MenuAnim.AnimColorData tint = Fade(panel.gameObject.AddComponent<SpriteRenderer>(), 0.3f);
		tint.closeAnimTime = 0.52f;
		menu.animColorData = new[] { Fade(Add<SpriteRenderer>("Dim", menu.transform), 0.3f), tint };
		menu.linkedMenu = new[] { linked.gameObject };

		MenuAnchorAnim anchor = Obj("MenuAnchorAnim", null, typeof(RectTransform)).AddComponent<MenuAnchorAnim>();
		RectTransform frame = Obj("Frame", anchor.transform, typeof(RectTransform)).GetComponent<RectTransform>();
		frame.anchoredPosition = new Vector2(0, 200);
		anchor.animData = new[] { new MenuAnchorAnim.AnimData { anchorTrans = frame, openOffset = new Vector3(400, 0, 0), closeOffset = new Vector3(0, -600, 0), openAnimTime = 0.4f, openDelayTime = 0.1f, closeAnimTime = 0.3f, openEase = Ease.OutBack, closeEase = Ease.InSine } };
		SpriteRenderer backdrop = Add<SpriteRenderer>("Backdrop", anchor.transform);
		backdrop.color = new Color(0, 0, 0, 0.5f);
		SpriteRenderer frameTint = frame.gameObject.AddComponent<SpriteRenderer>();
		anchor.animColorData = new[] { new MenuAnchorAnim.AnimColorData { sprite = backdrop, openColor = Color.clear, closeColor = Color.clear, openAnimTime = 0.2f, closeAnimTime = 0.2f },
			new MenuAnchorAnim.AnimColorData { sprite = frameTint, openColor = Color.clear, closeColor = Color.clear, openAnimTime = 0.2f, closeAnimTime = 0.4f } };
		anchor.eventReciever = actions.gameObject;
		anchor.isRealTime = true;
		provider.menus = provider.menus.Concat(new[] { menu.gameObject, anchor.gameObject, linked.gameObject }).ToArray();

		MenuButton("MenuAnimButton", null, null, "MenuAnim", null, "MenuAnchorAnim");
		MenuButton("ShopButton", panel, menu.gameObject, "MenuAnchorAnim", "shop");
		MenuButton("RankButton", panel, menu.gameObject, "MenuAnchorAnim", "rank");
		MenuButton("CloseButton", frame, anchor.gameObject, "MenuAnchorAnim", null);
		menu.tag = anchor.tag = "Menu";
		foreach (Component m in new Component[] { linked, menu, anchor }) m.gameObject.SetActive(false);

		ItemOptionUI optionUI = actions.optionUI = Add<ItemOptionUI>("ItemOptionUI");
		optionUI.stateTab = Add<DCTab>("StateTab", optionUI.transform);
		optionUI.stateTab.tabs = new[] { Obj("NoOption", optionUI.stateTab.transform), Obj("Option", optionUI.stateTab.transform) };
		Transform option = optionUI.stateTab.tabs[1].transform;
		optionUI.optionImage = Add<SpriteRenderer>("OptionImage", option);
		optionUI.optionValueText = Add<TextMesh>("OptionValue", option);
		optionUI.optionDescText = Add<TextMesh>("OptionDesc", option);
		var known = Object.FindObjectsOfType<ItemOptionStatic>().Select(s => s.optionType).ToList();
		foreach (ItemOption.OptionType type in Enum.GetValues(typeof(ItemOption.OptionType))) {
			if (type == ItemOption.OptionType.None || known.Contains(type)) continue;
			ItemOptionStatic kind = Add<ItemOptionStatic>("ItemOption" + type);
			kind.optionType = type;
			kind.showcaseSprite = Icon("option/" + type);
			kind.descString = "option" + type;
		}

		Icon("profile");
		Add<TestFullExpRequire>("TestFullExpRequire").gameObject.SetActive(false);
		actions.clayPrefab = Clay();
		Effects();
	}

	static MenuAnim.AnimColorData Fade(SpriteRenderer sprite, float time)
	{
		sprite.color = new Color(0, 0, 0, 0.5f);
		return new MenuAnim.AnimColorData { sprite = sprite, openColor = Color.clear, closeColor = Color.clear, openAnimTime = time, closeAnimTime = time, openEase = Ease.OutSine, closeEase = Ease.InSine };
	}

	static void MenuButton(string name, Transform parent, GameObject menu, string menuName, string stateName, params string[] exclusiveClose)
	{
		ButtonToOverlapMenu button = Add<ButtonToOverlapMenu>(name, parent);
		button.menu = menu;
		button.menuName = menuName;
		button.stateName = stateName;
		button.exclusiveClose = exclusiveClose;
	}

	static Sprite Icon(string path)
	{
		return Asset(UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f)), path);
	}

	/// <summary>The clay: launched forward by ClayMove, timed out into the "clay" pool with a
	/// break effect, its trail reset by TrailOpt, its hit reward on a TextMesh.</summary>
	static GameObject Clay()
	{
		GameObject clay = EngineHost.CreatePrefab("Clay");
		GameObject reward = Obj("UIClayHitReward", clay.transform);
		reward.AddComponent<UIClayHitReward>().rewardText = reward.AddComponent<TextMesh>();
		ClayMove move = clay.AddComponent<ClayMove>();
		clay.AddComponent<Rigidbody>();
		clay.AddComponent<TrailRenderer>().time = 0.5f;
		clay.AddComponent<TrailOpt>();
		move.thrust = 500;
		move.destroyTime = 1;
		move.breakPtc = EngineHost.CreatePrefab("ClayBreak");
		return clay;
	}

	/// <summary>Spinners by interval and by curve, with and without a Rigidbody; the highlight
	/// circle; AppData's local data and character bodies where the rounds left them unset.</summary>
	static void Effects()
	{
		Transform effects = Obj("Effects").transform;
		foreach (bool rigid in new[] { false, true }) {
			SpinFixedInterval interval = Spinner<SpinFixedInterval>("SpinFixedInterval", effects, rigid);
			interval.rotationsPerSecond = new Vector3(0, 0, 30);
			interval.interval = 0.09f;
			interval.ignoreTimeScale = rigid;
			SpinFixedCurve curve = Spinner<SpinFixedCurve>("SpinFixedCurve", effects, rigid);
			curve.rotationsPerSecond = new Vector3(0, 0, 0.25f);
			curve.zCurve = AnimationCurve.Linear(0, 0.25f, 60, 0.25f);
			curve.ignoreTimeScale = rigid;
		}

		CircleHighlight circle = Add<CircleHighlight>("CircleHighlight", effects);
		circle.circleScale = new[] { new Vector2(1, 0.5f), new Vector2(2, 1), new Vector2(3, 1.5f) };
		circle.outterBone = Obj("Outter", circle.transform).transform;
		circle.innerBone = Obj("Inner", circle.transform).transform;
		circle.color1 = Color.black;
		circle.color2 = Color.white;
		circle.blinkCurve = AnimationCurve.Linear(0, 0, 100, 1);
		circle.render = circle.gameObject.AddComponent<MeshRenderer>();
		circle.render.sharedMaterial = new Material(Shader.Find("Particles/Additive"));

		if (app.localData.Length == 0) app.localData = new[] { new LocalData { localCode = "en" }, new LocalData { localCode = "ko" } };
		if (app.charRifleBody == null) app.charRifleBody = EngineHost.CreatePrefab("CharRifleBody");
		if (app.charPistolBody == null) app.charPistolBody = EngineHost.CreatePrefab("CharPistolBody");
	}

	static T Spinner<T>(string name, Transform parent, bool rigid) where T : MonoBehaviour
	{
		GameObject spinner = Obj(rigid ? name + "Rigidbody" : name, parent);
		if (rigid) spinner.AddComponent<Rigidbody>().isKinematic = true;
		return spinner.AddComponent<T>();
	}
}

/// <summary>What the scene's PlayMaker actions and UI scripts do with arguments the host's
/// commands can't spell (objects, callbacks): spawn the clay, show an option, call Play Games
/// and log what comes back. It is also the MenuAnchorAnim's event receiver.</summary>
public class FsmActions : MonoBehaviour
{
	public GameObject clayPrefab;
	public ItemOptionUI optionUI;

	void OnOpenAction() { Debug.Log("OnOpenAction"); }
	void OnCloseAction() { Debug.Log("OnCloseAction"); }
	void OnSwitchStateAction(string state) { Debug.Log("OnSwitchStateAction " + state); }

	public Transform SpawnClay() { return PoolManagerUtility.Spawn("clay", clayPrefab, transform.position, transform.rotation); }
	public void ShowOption(ItemOption.OptionType type, float value) { optionUI.Init(new ItemOption { optionType = type, optionValue = value }); }
	public void Unlock(string id) { GameServiceManager.Instance.UnlockAchievement(id, Logged("unlock " + id)); }
	public void Increment(string id, int steps) { GameServiceManager.Instance.IncrementAchievement(id, steps, Logged("increment " + id)); }
	public void Report(long score, string board) { GameServiceManager.Instance.ReportScore(score, board, Logged("report " + board)); }
	public void LoadRank(string board) { GameServiceManager.Instance.LoadRankFromLeaderboard(board, (rank, data) => Debug.Log("rank " + rank + " of " + data.Scores.Length)); }

	static Action<bool> Logged(string call) { return ok => Debug.Log(call + " " + ok); }
}

// What the game's Unity scenes hold, built in code: objects named after their main component, art
// as blank placeholders. "Loading" is the boot scene; "Game" is the scene it loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The Game scene's AppData and FSM, which the other parts of the scene fill.</summary>
	static AppData app;
	static PlayMakerFSM fsm;

	public static void Register()
	{
		EngineHost.RegisterScene("Loading", Loading);
		EngineHost.RegisterScene("Game", Game);
	}

	/// <summary>The boot scene: the start flag, the keepers that live on, the toaster and the
	/// startup screen with its gauge, buttons and dialogs.</summary>
	public static void Loading()
	{
		Add<StartFlag>("StartFlag");
		Add<DataClass>("DataClass");
		Add<GameServiceManager>("GameServiceManager");
		Toaster();

		LoadSceneUI ui = Add<LoadSceneUI>("LoadSceneUI");
		ui.sceneName = "Game";
		ui.gaugeImage = Add<Image>("Gauge", ui.transform);
		ui.percentText = Add<Text>("Percent", ui.transform);
		ui.interect = Add<DCTab>("Buttons", ui.transform);
		ui.interect.tabs = new[] { Obj("StartButton", ui.interect.transform), Obj("Signing", ui.interect.transform) };
		ui.dialogue = Dialog<UIDialogue>("GuestDialog", ui.transform);
		ui.exitDlg = Dialog<UISimpleDialogue>("ExitDialog", ui.transform);
		ui.bannDig = Dialog<UIDialogueOneBtn>("BannedDialog", ui.transform);
	}

	/// <summary>The game: its flow (GameControl with the FSM), shared data and tables, then the
	/// rounds' and the menus' parts.</summary>
	public static void Game()
	{
		GameObject control = Obj("GameControl");
		control.AddComponent<GameControl>().currentFsm = fsm = control.AddComponent<PlayMakerFSM>();
		control.AddComponent<FsmEntity>();
		Toaster();

		app = Add<AppData>("AppData");
		app.medalScore = new[] { 10, 20, 30 };
		app.randomBattleMatchReward = new DCCost(DCCostType.coin, 30);

		Material targetMat = Asset(new Material(Shader.Find("Standard")), "target/mat");
		TargetConstLoader targets = Add<TargetConstLoader>("TargetConstLoader");
		targets.isPrimary = true;
		targets.typeNum = new List<int> { 0, 1, 2, 3 };
		targets.items = new List<TargetConst> { Target("tg-01", false, false), Target("tg-02", true, false) };
		Add<TargetConstLoader>("TargetConstLoader2", targets.transform).items = new List<TargetConst> {
			Target("tg-03", false, true), Target("tg-04", true, true), Target("tg-01", true, true),
		};

		TimeAttackConstLoader timeAttacks = Add<TimeAttackConstLoader>("TimeAttackConstLoader");
		timeAttacks.isPrimary = true;
		timeAttacks.items = new List<TimeAttackConst> { new TimeAttackConst { id = "ta-01", gameName = "sprint" }, new TimeAttackConst { id = "ta-02", gameName = "marathon", fullTime = 120 } };

		VsGameConstLoader vsGames = Add<VsGameConstLoader>("VsGameConstLoader");
		vsGames.isPrimary = true;
		vsGames.items = new List<VsGameConst> {
			new VsGameConst { id = "vs-01", gameFee = new DCCost(DCCostType.coin, 20), winnerReward = new DCCost(DCCostType.coin, 40) },
			new VsGameConst { id = "vs-02", gameFee = new DCCost(DCCostType.coin, 50), winnerReward = new DCCost(DCCostType.coin, 100) },
		};

		foreach (DCGameMode mode in new[] { DCGameMode.Rifle, DCGameMode.Pistol }) {
			for (int i = 0; i < 2; i++) Season("season-" + mode.ToString().ToLower() + "-" + i, mode);
		}
		Boost("zoom", 20, 40);
		Boost("slow", 30, 60);

		Rounds();
		Menus();
	}

	static partial void Rounds();
	static partial void Menus();

	static TargetConst Target(string id, bool movableX, bool movableY)
	{
		return new TargetConst { id = id, isMovableX = movableX, isMovableY = movableY, targetMat = new DCResourceObject { path = "target/mat" } };
	}

	/// <summary>A season: target scores from 30 up to 50 over each hundred stages, six stars to
	/// unlock each final, and coin rewards.</summary>
	static void Season(string name, DCGameMode mode)
	{
		SeasonStatic season = Add<SeasonStatic>(name);
		season.gameMode = mode;
		season.targetScoreCurve = new AnimationCurve[5];
		season.finalStarLimit = new List<SeasonStatic.IntArray>();
		season.finalRankReward = new List<SeasonStatic.CostArray>();
		season.firstMedalReward = new List<SeasonStatic.CostArray>();
		season.clearReward = new DCCost[5];
		for (int i = 0; i < 5; i++) {
			season.targetScoreCurve[i] = AnimationCurve.Linear(i * 100, 30, i * 100 + 99, 50);
			season.finalStarLimit.Add(new SeasonStatic.IntArray { val = Enumerable.Repeat(6, 10).ToArray() });
			season.finalRankReward.Add(new SeasonStatic.CostArray { val = new[] { Coin(10), Coin(20), Coin(30) } });
			season.firstMedalReward.Add(new SeasonStatic.CostArray { val = new[] { Coin(50), Coin(100), Coin(150) } });
			season.clearReward[i] = Coin(10 + i);
		}
		season.unlockCost = Coin(500);
	}

	static void Boost(string name, int level1, int level2)
	{
		BoostStatic boost = Add<BoostStatic>(name);
		boost.boostValue = new[] { level1, level2 };
		boost.boostCost = new[] { Coin(100), Coin(200) };
	}

	static DCCost Coin(int amount)
	{
		return new DCCost(DCCostType.coin, amount);
	}

	/// <summary>The toaster with its message text.</summary>
	static void Toaster()
	{
		ToasterMessage toaster = Add<ToasterMessage>("ToasterMessage");
		toaster.toast = Obj("Toast", toaster.transform);
		toaster.messageText = Add<Text>("Message", toaster.toast.transform);
	}

	/// <summary>A closed dialog with a Text child for each of its text fields.</summary>
	static GameObject Dialog<T>(string name, Transform parent) where T : Component
	{
		T dialog = Add<T>(name, parent);
		foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text))) {
			field.SetValue(dialog, Add<Text>(field.Name, dialog.transform));
		}
		dialog.gameObject.SetActive(false);
		return dialog.gameObject;
	}

	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>An asset the game loads through Resources by that path.</summary>
	public static T Asset<T>(T asset, string path) where T : UnityEngine.Object
	{
		asset.name = path;
		EngineHost.RegisterResource(path, asset);
		return asset;
	}
}

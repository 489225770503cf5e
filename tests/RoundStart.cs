using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>The rounds' shared input: the Game scene's start, a dragged shot and stages played
/// on their results; and the printed values of a run.</summary>
public static class RoundStart
{
	/// <summary>The Game scene loaded as a guest, the save filled, rifle, scope and pistol (and the
	/// given items) equipped, the mode and season 0's stage 0 chosen.</summary>
	public static IEnumerable<string> Start(int mode = 0, params string[] items)
	{
		string[] boot = Host.GuestIntoGame.Concat(new[] { "call DataClass DataInit", "frames 1" }).ToArray();
		return boot.Concat(Call(new[] { "rifle01", "scope01", "pistol01" }.Concat(items).Select(i => "userData.equippedItemList.Add " + i).ToArray()))
			.Concat(Call("SelectGameMode " + mode, "SelectStage 0 0"));
	}

	/// <summary>The FSM's rifle turn: this turn's target, the aim reset, waiting for a drag; the
	/// mouse pressed in the aim area off its centre, moved a little and released 0.7 s later; the state
	/// printed and (on FIRE) the gun fired.</summary>
	public static string[] Shot()
	{
		return new[] { "call GameControl SpawnTarget", "call GunControl InitAim", "call GameControl currentFsm.SetState waitForDrag", "frames 1",
			"mouse down 420 720", "frames 2", "mouse move 426 730", "frames 40", "mouse up 426 730", "frames 1",
			"print GameControl currentFsm.ActiveStateName", "call DataClass gameData.triggerMachine.Fire" };
	}

	/// <summary>The stages from the chosen one up to (not including) stage `to` played on their
	/// results alone: six shots of `score` each (a bonus stage without hits), the end, the next stage.</summary>
	public static IEnumerable<string> PlayTo(int to, float score = 10.9f)
	{
		for (int s = 0; s < to; s++) {
			bool bonus = s % 10 == 3 || s % 10 == 7;
			IEnumerable<string> stage = Call("GameQualifyStart").Concat(Shots("ShotResult", Enumerable.Repeat(score, 6).ToArray())).Concat(Call("GameQualifyEnd"));
			foreach (string l in bonus ? Call("GameBonusStart", "GameBonusEnd") : stage) yield return l;
			yield return "call DataClass SetNextStage";
		}
	}

	/// <summary>Shots the FSM scores itself, each followed by the result call.</summary>
	public static IEnumerable<string> Shots(string result, params float[] scores)
	{
		return scores.SelectMany(s => Call("gameData.SetPlayerScore " + s.ToString(CultureInfo.InvariantCulture), result));
	}

	/// <summary>Calls and prints on DataClass, which holds the save and the round.</summary>
	public static string[] Call(params string[] members) { return members.Select(m => "call DataClass " + m).ToArray(); }
	public static string[] Print(params string[] members) { return members.Select(m => "print DataClass " + m).ToArray(); }
	public static string Q(string s) { return "\"" + s + "\""; }

	/// <summary>Runs the example on the input (strings and sequences of them) and gives back what
	/// its print and call commands printed, in order; Debug.Log lines are left out.</summary>
	public static string[] Run(params object[] input)
	{
		return Values(Lines(input));
	}

	public static string[] Values(string[] lines)
	{
		return lines.Where(l => Regex.IsMatch(l, "^(-?[0-9]|\"|\\[|\\{|true$|false$|null$)")).ToArray();
	}

	/// <summary>Every line the run printed.</summary>
	public static string[] Lines(params object[] input)
	{
		return new Host().Run(input.SelectMany(i => i as IEnumerable<string> ?? new[] { (string)i }).Where(l => l != "").ToArray());
	}

	public static float[] Floats(string json)
	{
		return json.Trim('[', ']').Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}
}

/*
 * Drives aiming and firing on the Game scene with mouse, frame and FSM commands through
 * RoundStart's Run, then reads back FSM states, transforms, fields of view and boost flags. Hold
 * is the shared drag, pressed at one point from waitForDrag, so its length and an optionally
 * forced FSM state decide whether it fires. Results are read by position, so an added print or
 * value-returning call shifts every later index.
 */
using System;
using System.Linq;
using Xunit;
using static RoundStart;

/// <summary>Aiming and firing, the targets and their movers, the boosts; then the rules of aiming
/// and of the target each turn gets.</summary>
public class TargetTests
{
	/// <summary>
	/// With no state, the empty command is dropped by Lines; the final print gives the FSM's last
	/// event, FIRE or RELOAD in these tests.
	/// </summary>
	static string[] Hold(int frames, string state = null)
	{
		return new[] { "call GameControl currentFsm.SetState waitForDrag", "frames 1", "mouse down 420 720", "frames 2",
			state == null ? "" : "call GameControl currentFsm.SetState " + state, "frames " + frames, "mouse up 420 720", "frames 1", "print GameControl currentFsm.LastEvent" };
	}

	[Fact]
	public void AimAndFireFollowTheMouseWithinLimits()
	{
		// Values are printed in this order: rifle angles, scope timer, state, bullet and Forehead
		// positions; then the pistol's crosshair, aim point, state, bullet flag and both fields of
		// view.
		string[] v = Run(Start(0, "goggle01"), Call("GameQualifyStart"), "call GunControl SetGameStyle Rifle", "call GameControl SpawnChar1st",
			"call GameControl SpawnTarget", "call GameControl currentFsm.SetState waitForDrag", "frames 1", "mouse down 420 720", "frames 2", "mouse move 84 1300",
			"frames 120", Print("gameData.current1stCharObj.transform.localEulerAngles"), "print Scope(Clone) aimTime", "mouse up 84 1300", "frames 1",
			"print GameControl currentFsm.ActiveStateName", Call("gameData.triggerMachine.Fire"), "print BulletNormal(Clone) transform.position",
			"print Forehead transform.position", Call("userData.equippedItemList.Add bullet02", "SelectGameMode 1", "SelectStage 0 0"),
			"call GunControl SetGameStyle Pistol", "call GameControl SpawnChar1st", "call Hairs Open", "call GameControl currentFsm.SetState waitForDrag", "frames 1",
			"mouse down 420 720", "frames 2", "call GameControl currentFsm.SetState aim2", "mouse move 1100 0", "frames 60", "print Crosshair anchoredPosition",
			"print AimPoint transform.position", "mouse up 1100 0", "frames 1", "print GameControl currentFsm.ActiveStateName", Call("gameData.triggerMachine.Fire"),
			"print Bullet(Clone) gameObject.activeSelf", Call("CamZoomIn"), "frames 60", Print("gameData.mainCam.fieldOfView"),
			Call("CamZoomOut"), "frames 60", Print("gameData.mainCam.fieldOfView"));
		// The rifle turns to its limits (pitch -3 with some breath, yaw -8); the scope timer ran.
		float[] turn = Floats(v[0]);
		// 356.6 to 357.4 is -3 ± 0.4 on a 0 to 360 scale, and 352 is -8; the 120-frame hold leaves
		// the scope timer near 2.
		Assert.InRange(turn[0], 356.6f, 357.4f);
		Assert.Equal(352, turn[1], 2);
		Assert.InRange(Floats(v[1])[0], 1.9f, 2.1f);
		// The bullet's printed position must equal Forehead's.
		Assert.Equal(new[] { Q("fire"), v[4] }, v.Skip(2).Take(2));
		// The crosshair stops at the move area's edge and the aim point lies under it, 12 units out.
		float[] hair = Floats(v[5]), point = Floats(v[6]);
		// half is 12·tan 30°, about 6.93, the half-height at 12 units of the 60° view printed
		// later. x = 607.2 gives 607.2 / 384 · 6.93 · 768 / 1360 ≈ 6.19, and each coordinate must
		// match within 0.01.
		float half = 12 * (float)Math.Tan(Math.PI / 6);
		Assert.Equal(607.2f, hair[0], 3);
		Assert.InRange(hair[1], -740, -700);
		Assert.Equal(new[] { hair[0] / 384 * half * 768 / 1360, hair[1] / 680 * half, 12 }, point, (a, b) => Math.Abs(a - b) < 0.01f);
		// The equipped bullet is fired; the goggles' zoom option makes the zoom 18 degrees.
		Assert.Equal(new[] { Q("fire"), "true", "18.0", "60.0" }, v.Skip(7));
	}

	[Fact]
	public void TouchesOutsideTheAreaQuickReleasesAndSlowMotionDontFire()
	{
		// The press at (384, 1300) lies outside the area and leaves the state at waitForDrag; each
		// Hold then adds its last event to the values.
		string[] v = Run(Start(0, "goggle01"), Call("GameQualifyStart"), "call GunControl SetGameStyle Rifle", "call GameControl SpawnChar1st",
			"call GameControl SpawnTarget", "call GameControl currentFsm.SetState waitForDrag", "frames 1", "mouse down 384 1300", "frames 2",
			"print GameControl currentFsm.ActiveStateName", "mouse up 384 1300", "frames 1", Hold(10), Hold(25), "call TimeAnim gameObject.SetActive true",
			"set TimeAnim timeAnimCurve 0.25", Hold(40), "print Scope(Clone) aimTime", "call TimeAnim DisableTimeAnim", Hold(40), "call TimeAnim gameObject.SetActive false",
			Call("SelectGameMode 1"), "call GunControl SetGameStyle Pistol", "call GameControl SpawnChar1st", "call Hairs Open", Hold(25, "aim2"), Hold(31, "aim2"),
			Call("gameData.SetBoostLevel zoom 2", "CamZoomIn"), "frames 60", Print("gameData.mainCam.fieldOfView"));
		// The rifle fires after 0.5 s of its 1.5x hold time, the pistol after 0.5 s; a quarter time
		// scale holds the rifle back; the zoom boost narrows the zoom by 1.2 a level.
		Assert.Equal(new[] { Q("waitForDrag"), Q("RELOAD"), Q("FIRE"), Q("RELOAD") }, v.Take(4));
		// At a curve value of 0.25, the 40-frame hold moves the scope timer only to about 0.17 and
		// reloads; once the curve is disabled, the same hold fires.
		Assert.InRange(Floats(v[4])[0], 0.17f, 0.18f);
		// The pistol fires somewhere between 25 and 31 held frames; zoom level 2 takes the
		// goggles' 18 to 18 − 2 × 1.2 = 15.6.
		Assert.Equal(new[] { Q("FIRE"), Q("RELOAD"), Q("FIRE"), "15.6" }, v.Skip(5));
	}

	[Fact]
	public void EachMoverMovesItsTarget()
	{
		// {0} is the cluster index k; string.Format runs on every command and leaves those without
		// braces as they are.
		string[] anchors = { "print TargetCluster{0}(Clone)/MoveX transform.localPosition", "print TargetCluster{0}(Clone)/MoveX/MoveY transform.localPosition" };
		string[] v = Run(Start(), Call("SelectTimeAttack 0", "GameTimeAttackStart"), Enumerable.Range(0, 4).SelectMany(k =>
			new[] { "set DataClass gameData.currentShotCount " + k, "call GameControl SpawnTarget", "frames 1" }.Concat(anchors).Append("frames 30").Concat(anchors)
				.Append($"print TargetCluster{k}(Clone) renderArray[0].sharedMaterial").Select(l => string.Format(l, k))));
		// Each k gives five values: MoveX and MoveY positions before and after 30 frames, then the
		// material. x moves only for odd k and y only from k = 2, so k = 3 moves both ways and k =
		// 0 stays still.
		for (int k = 0; k < 4; k++) {
			float[] x0 = Floats(v[5 * k]), y0 = Floats(v[5 * k + 1]), x1 = Floats(v[5 * k + 2]), y1 = Floats(v[5 * k + 3]);
			Assert.Equal(k % 2 == 1, Math.Abs(x1[0] - x0[0]) > 0.001f);
			Assert.Equal(k >= 2, Math.Abs(y1[1] - y0[1]) > 0.001f);
			Assert.Equal(Q("target/mat"), v[5 * k + 4]);
		}
	}

	[Fact]
	public void TurnsGetTargetsByGameTypeSizedByStageAndMatch()
	{
		string scale = "print TargetCluster{0}(Clone)/MoveX/MoveY/ScaleAnchor transform.localScale";
		string[] v = Run(Start(), Call("GameQualifyStart"), "set DataClass gameData.currentShotCount 1", Call("gameData.GetTargetIdForThisTurn"),
			"call GameControl SpawnTarget", string.Format(scale, 0), "print TargetCluster0(Clone)/MoveX/MoveY/CircleHighlight gameObject.activeSelf",
			Call("SelectVsGame 1", "GameVSStart", "gameData.GetTargetIdForThisTurn"), "call GameControl SpawnTarget", "frames 1",
			string.Format(scale, 0), "print TargetCluster0(Clone)/MoveX/MoveY/CircleHighlight gameObject.activeSelf", Call("RadomWind"), Print("gameData.wind"),
			Call("SelectGameMode 0", "SelectStage 0 0"), PlayTo(9), Call("GameFinalStart", "gameData.GetTargetIdForThisTurn"),
			"set DataClass gameData.currentShotCount 2", Call("gameData.GetTargetIdForThisTurn"), "call GameControl SpawnTarget", string.Format(scale, 3),
			"print TargetCluster3(Clone) transform.position");
		// Stages below 5 keep still targets; a match's first turn is still and its second match
		// shrinks the target to 0.875; stage 9 walks the movement pattern and shrinks it to about 0.74.
		Assert.Equal(new[] { Q("tg-00"), "[1.0,1.0,1.0]", "true", Q("tg-01"), "[0.875,0.875,0.875]", "false" }, v.Take(6));
		// The wind's x must be nonzero and at most 1.5 either way.
		Assert.InRange(Math.Abs(Floats(v[6])[0]), 0.001f, 1.5f);
		Assert.Equal(new[] { Q("tg-02"), Q("tg-04") }, v.Skip(7).Take(2));
		// Cluster 3, spawned for shot count 2 in the final, must scale to 0.74055 to four
		// decimals, sit at x 0 and have z between 10 and 15.
		Assert.Equal(0.74055f, Floats(v[9])[0], 4);
		float[] at = Floats(v[10]);
		Assert.Equal(0, at[0]);
		Assert.InRange(at[2], 10, 15);
	}

	[Fact]
	public void BoostsFlagTheSaveRescaleTheTargetAndRefund()
	{
		string scale = "print TargetCluster0(Clone)/MoveX/MoveY/ScaleAnchor transform.localScale";
		// The target's scale is 1 + 0.2 per zoom level (2 gives 1.4, 1 gives 1.2) and follows the
		// level without a new spawn. ResotoreBoostCost returns true and refunds 400 while boosts
		// are set, and false once they are reset; GameQualifyEnd drops zoom to 0 and the scale to
		// 1.0.
		string[] v = Run(Start(), Call("GameQualifyStart"), "call GameControl SpawnTarget", "set DataClass userData.Coin 0",
			Call("gameData.SetBoostLevel zoom 2", "gameData.SetBoostLevel slow 1"), scale, Print("userData.flags"),
			Call("ResotoreBoostCost"), Print("userData.Coin"), Call("gameData.ResetBoostLevel"), scale, Print("userData.flags"),
			Call("ResotoreBoostCost", "gameData.SetBoostLevel zoom 1"), "call GameControl SpawnTarget", "frames 1", scale,
			Call("GameQualifyEnd", "gameData.GetBoostLevel zoom"), scale);
		Assert.Equal(new[] { "[1.4,1.4,1.4]", "{\"zoomBoost\":2,\"slowBoost\":1}", "true", "400", "[1.0,1.0,1.0]", "{\"zoomBoost\":0,\"slowBoost\":0}", "false",
			"[1.2,1.2,1.2]", "0", "[1.0,1.0,1.0]" }, v);
	}
}

using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Clays, spinners, the highlight circle, AppData's lookups and the render settings of a
/// background.</summary>
public class EffectTests
{
	[Fact]
	public void ClayFliesTimesOutIntoThePoolAndIsReused()
	{
		string[] output = GameStart.Play(new Host(),
			"call FsmActions SpawnClay", "print Clay(Clone) time", "print Clay(Clone)/UIClayHitReward text",
			"frames 30", "print Clay(Clone) time", "print Clay(Clone) transform.position",
			"frames 35", "print Clay(Clone) gameObject.activeSelf", "print Clay(Clone) transform.position", "print ClayBreak(Clone) transform.position",
			"call FsmActions SpawnClay", "print Clay(Clone) gameObject.activeSelf", "print Clay(Clone) transform.position", "print Clay(Clone) time");
		string[] last = output.TakeLast(12).ToArray();
		// TrailOpt empties the trail on each spawn and gives its time back two frames later.
		Assert.Equal(new[] { "\"Clay(Clone)\"", "0.0", "\"1\"", "0.5" }, last.Take(4));
		float[] flown = Vec(last[4]);
		Assert.True(flown[1] > 1 && flown[2] > 5);
		Assert.Equal("false", last[5]);
		Assert.Equal(last[6], last[7]);
		// The one clay made comes back active at the launch point.
		Assert.Equal(new[] { "\"Clay(Clone)\"", "true", "[0.0,1.0,5.0]", "0.0" }, last.Skip(8));
	}

	[Fact]
	public void SpinnersTurnHighlightScalesAndAppDataLooksUp()
	{
		string[] spinners = { "SpinFixedInterval", "SpinFixedCurve", "SpinFixedIntervalRigidbody", "SpinFixedCurveRigidbody" };
		string[] turn = spinners.Select(s => "print Effects/" + s + " transform.eulerAngles").ToArray();
		string[] output = GameStart.Play(new Host(), turn.Append("frames 30").Concat(turn).Concat(new[] {
			"call Effects/CircleHighlight UpdateCircle 2", "print CircleHighlight/Outter transform.localScale", "print CircleHighlight/Inner transform.localScale",
			"call Effects/CircleHighlight UpdateCircle 9", "print CircleHighlight/Outter transform.localScale",
			"call Effects/CircleHighlight render.sharedMaterial.GetColor _TintColor",
			"call AppData GetLocalData ko", "call AppData GetLocalData fr", "call AppData GetRewardForBonusStage 1",
			"call AppData GetRewardForBonusStage 3", "call AppData GetCharObj Pistol", "print AppData charPistolBody", "call AppData GetCharObj 2" }).ToArray());
		float[][] v = output.Where(l => l.StartsWith("[")).Select(Vec).ToArray();
		float[] turned = Enumerable.Range(0, 4).Select(i => (v[4 + i][2] - v[i][2] + 360) % 360).ToArray();
		// Half a second: five 30-degree steps, and a quarter turn at 0.25 + 0.25 turns a second, the
		// same on the physics steps of a Rigidbody.
		for (int i = 0; i < 4; i++) Assert.Equal(i % 2 == 0 ? 150 : 90, turned[i], 2);
		Assert.Equal(new[] { 2f, 1, 3 }, new[] { v[8][0], v[9][0], v[10][0] });
		Assert.True(v[11][0] > 0 && v[11][0] < 1);
		string[] last = output.TakeLast(7).ToArray();
		Assert.Equal(new[] { "{\"localCode\":\"ko\"}", "null", "15", "10" }, last.Take(4));
		Assert.Equal(last[4], last[5]);
		Assert.Equal("null", last[6]);
	}

	static float[] Vec(string json)
	{
		return json.Trim('[', ']').Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}
}

/// <summary>BGEnvConst.SetupRenderSetting, which no file calls, in the game's process.</summary>
[Collection("Engine")]
public class RenderSettingTests
{
	[Fact]
	public void SetupRenderSettingSetsAmbientLightmapAndSkyboxWhenGiven()
	{
		EngineHost.Reset();
		Texture2D lightmap = new Texture2D(8, 8);
		Material sky = new Material(Shader.Find("Skybox/6 Sided"));
		EngineHost.RegisterResource("bg/day/render", lightmap);
		EngineHost.RegisterResource("bg/sky/render", sky);
		BGEnvConst env = new BGEnvConst {
			skyColor = new[] { Color.blue, Color.gray, Color.green },
			lightmapRsc = new DCResourceObject { path = "bg/day" },
			skymapRsc = new DCResourceObject { path = "bg/sky" },
		};
		env.SetupRenderSetting();
		Assert.Equal(new[] { Color.blue, Color.gray, Color.green }, new[] { RenderSettings.ambientSkyColor, RenderSettings.ambientEquatorColor, RenderSettings.ambientGroundColor });
		Assert.Same(lightmap, LightmapSettings.lightmaps.Single().lightmapColor);
		Assert.Same(sky, RenderSettings.skybox);

		env.skymapRsc.path = "";
		env.lightmapRsc.path = "bg/none";
		env.SetupRenderSetting();
		Assert.Same(sky, RenderSettings.skybox);
		Assert.Null(LightmapSettings.lightmaps.Single().lightmapColor);
	}
}

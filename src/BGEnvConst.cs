/*
 * Applies per-scene environment data to Unity's global render settings: three ambient colors, one
 * lightmap and, when a sky material path is set, the skybox.
 */
using UnityEngine;

[System.Serializable]
public class BGEnvConst : ConstData<BGEnvConst> {

	public string sceneName;

	public Color[] skyColor;

	public DCResourceObject lightmapRsc;
	public DCResourceObject skymapRsc;

	public void SetupRenderSetting()
	{
		// skyColor needs at least three entries, read as sky, equator and ground; fewer throws an
		// index error.
		RenderSettings.ambientSkyColor = skyColor[0];
		RenderSettings.ambientEquatorColor = skyColor[1];
		RenderSettings.ambientGroundColor = skyColor[2];

		LoadLightmap (lightmapRsc.Load<Texture2D> ("render"));

		if (!string.IsNullOrEmpty (skymapRsc.path))
		{
			LoadSkyMat (skymapRsc.Load<Material> ("render"));
		}
	}

	void LoadSkyMat(Object mat)
	{
		RenderSettings.skybox = mat as Material;
	}

	void LoadLightmap(Texture2D map)
	{
		// The one-element array replaces every lightmap the scene had before.
		LightmapData[] lightmapData = new LightmapData[1];

		lightmapData [0] = new LightmapData();
		lightmapData [0].lightmapColor = map;

		LightmapSettings.lightmaps = lightmapData;
	}

}

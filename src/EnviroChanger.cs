/*
 * Switches the scene between day and night and toggles rain. ChangeEnviro loads ten far lightmaps
 * from the matching Resources folder. It then swaps the active light, fog and ambient colours,
 * skybox and floor material. The two context-menu entries call it with rain off.
 */
using UnityEngine;

public class EnviroChanger : SingletonBehaviour<EnviroChanger>
{
	public enum EnviroType
	{
		day,
		night,
	}

	[Header("Lights")]
	public GameObject		dayLight;
	public GameObject		nightLight;
	
	[Header("Colors")]
	public Color			ambientDay;
	public Color			ambientNight;
	public Color			fogDay;
	public Color			fogNight;
	
	[Header("Materials")]
	public Material			daySkyBox;
	public Material			nightSkyBox;
	public Material			floorDay;
	public Material			floorNight;

	[Header("Setup")]
	public EnviroType		type;
	public GameObject		floor;
	
	public GameObject		rain;
	
	public void ChangeEnviro (EnviroType enviroType, bool rain)
	{
		if (rain)
		{
			this.rain.SetActive(true);
		}
		else
		{
			this.rain.SetActive(false);
		}
		
		type = enviroType;

		// There are always ten slots. A texture missing from Resources leaves that slot's
		// lightmapFar null.
		LightmapData[]	tempLightingData = new LightmapData[10];
		for (int i = 0; i < 10; i++)
		{
			tempLightingData[i] = new LightmapData();
		}
		
		for (int i = 0; i < 10; i++)
		{
			if (enviroType == EnviroType.day)
			{
				tempLightingData[i].lightmapFar = Resources.Load("Crane_parking - Day/LightmapFar-" + i, typeof(Texture2D)) as Texture2D;
			}
			else
			{
				tempLightingData[i].lightmapFar = Resources.Load("Crane_parking - Night/LightmapFar-" + i, typeof(Texture2D)) as Texture2D;
			}
		}
	
		// The whole array is assigned in one call, replacing the scene's lightmaps.
		LightmapSettings.lightmaps = tempLightingData;
	
		// Day and night branches set the same properties, so each switch fully overwrites the
		// previous look.
		if (enviroType == EnviroType.day)
		{
			dayLight.SetActive(true);
			nightLight.SetActive(false);

			RenderSettings.fogColor = fogDay;
			RenderSettings.ambientLight = ambientDay;

			RenderSettings.skybox = daySkyBox;
			floor.renderer.material = floorDay;
		}
		else
		{
			dayLight.SetActive(false);
			nightLight.SetActive(true);
			
			RenderSettings.fogColor = fogNight;
			RenderSettings.ambientLight = ambientNight;

			RenderSettings.skybox = nightSkyBox;
			floor.renderer.material = floorNight;
		}
	}
	
	[ContextMenu("Day")]
	void ChangeToDay ()
	{
		// type is set here and again inside ChangeEnviro.
		type = EnviroType.day;
		ChangeEnviro(type, false);
	}

	
	[ContextMenu("Night")]
	void ChangeToNight ()
	{
		type = EnviroType.night;
		ChangeEnviro(type, false);
	}
}

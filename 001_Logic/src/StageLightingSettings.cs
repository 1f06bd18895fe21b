/*
 * Asset holding a stage's lighting colours and fog density, defaulting to 0.014.
 */
using UnityEngine;

[System.Serializable]
public class StageLightingSettings : ScriptableObject
{
	public Color AmbientLight;
	public Color FogColor;
	public Color SkyColor;
	public Color SunLight;
	public float FogDensity = 0.014f;
}

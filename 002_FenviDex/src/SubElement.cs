/*
 * Serializable per-element settings whose colors default to white and whose random values and
 * seeds default to 0.5.
 */
using UnityEngine;

[System.Serializable]
public class SubElement
{
	public float angle, position, scale;
	public Color color = Color.white, colorFinal = Color.white;
	public Vector3 offset = Vector2.zero;
	
	public float random = 0.5f, random2 = 0.5f;
	public float RandomColorSeedA = 0.5f, RandomColorSeedB = 0.5f, RandomColorSeedG = 0.5f, RandomColorSeedR = 0.5f, RandomScaleSeed = 0.5f;
}

/*
 * Scales a two-ring highlight to a mission score and blinks its tint between two colors along
 * blinkCurve, timed from the last enable.
 */
using UnityEngine;

public class CircleHighlight : MonoBehaviour {

	public Vector2[] circleScale;
	public Transform outterBone;
	public Transform innerBone;
	public Color color1, color2;
	public AnimationCurve blinkCurve;
	public Renderer render;
	private float startTime;
	private Material mat;
	void OnEnable ()
	{
		startTime = Time.time;
		// sharedMaterial is changed in place, so the blinking tint shows on every renderer using
		// that material.
		mat = render.sharedMaterial;
	}

	public void UpdateCircle (int score)
	{
		// Score is 1-based: score 3 reads circleScale[2], scores below 1 use the first entry and
		// scores past the end use the last; x scales the outer ring, y the inner.
		outterBone.localScale = Vector3.one * circleScale [Mathf.Clamp (score - 1, 0, circleScale.Length-1)].x;
		innerBone.localScale = Vector3.one * circleScale [Mathf.Clamp (score - 1, 0, circleScale.Length-1)].y;
	}

	void Update ()
	{
		float progress = blinkCurve.Evaluate (Time.time - startTime);
		mat.SetColor ("_TintColor", Color.Lerp (color1, color2, progress));
	}
}

// Part of the stand-in for the Unity engine: the UnityEngine.UI components the game uses (nothing is drawn).
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour { }
	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;
		public Sprite sprite;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}

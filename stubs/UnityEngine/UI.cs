// Engine stand-in: the uGUI pieces the scripts use (Image, Text) and the pointer event interfaces.
// Nothing is drawn; an Image keeps its fill and its cross-faded alpha.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>The alpha that a graphic's CrossFadeAlpha moves over its duration.</summary>
	public class CanvasRenderer
	{
		float from = 1, to = 1, start, duration;
		bool unscaled;

		float Now { get { return unscaled ? Time.unscaledTime : Time.time; } }
		public float GetAlpha()
		{
			if (duration <= 0 || Now >= start + duration) return to;
			return Mathf.Lerp(from, to, (Now - start) / duration);
		}
		internal void Fade(float alpha, float seconds, bool ignoreTimeScale)
		{
			from = GetAlpha();
			to = alpha;
			unscaled = ignoreTimeScale;
			start = Now;
			duration = seconds;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		readonly CanvasRenderer canvas = new CanvasRenderer();
		public CanvasRenderer canvasRenderer { get { return canvas; } }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvas.Fade(alpha, duration, ignoreTimeScale); }
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite overrideSprite;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

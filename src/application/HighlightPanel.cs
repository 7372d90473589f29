/*
 * Covers the canvas except for one rectangular or circular hole. Configure picks the shape and
 * converts a screen-pixel rect, scaled about its centre, into canvas units. It places curvesPanel
 * over the converted rect and sizes four blocking rects to fill the space around it.
 * ConfigureAnimated snaps to scale 0 and then tweens HighlightScale to the target, calling
 * Configure again on every step. Reset collapses the hole to a zero-size round rect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class HighlightPanel : MonoBehaviour, IHighlightPanel
	{
		private static readonly float OVERSHOT = 20f;

		public Canvas canvas;

		public RectTransform curvesPanel;

		public Image roundRectHighlight;

		public Image circleHighlight;

		public RectTransform blockingRect_B;

		public RectTransform blockingRect_T;

		public RectTransform blockingRect_L;

		public RectTransform blockingRect_R;

		public float HighlightScale
		{
			get;
			private set;
		}

		public void Configure(Rect screenHighlightArea, float highlightScale, HighlightShape shape)
		{
			SetupHighlightShape(shape);
			SetupHighlightArea(screenHighlightArea, highlightScale);
			HighlightScale = highlightScale;
		}

		public Tween ConfigureAnimated(Rect screenHighlightArea, float highlightScale, HighlightShape shape, float duration)
		{
			Configure(screenHighlightArea, 0f, shape);
			// The getter reads HighlightScale, which each Configure call updates. OutBack briefly
			// overshoots the target scale before settling.
			return TweenFactory.UISequence().Append(DOTween.To(() => HighlightScale, delegate(float x)
			{
				Configure(screenHighlightArea, x, shape);
			}, highlightScale, duration).SetEase(Ease.OutBack));
		}

		private void SetupHighlightShape(HighlightShape shape)
		{
			switch (shape)
			{
			case HighlightShape.RoundRect:
				roundRectHighlight.gameObject.SetActive(value: true);
				circleHighlight.gameObject.SetActive(value: false);
				break;
			case HighlightShape.Circle:
				roundRectHighlight.gameObject.SetActive(value: false);
				circleHighlight.gameObject.SetActive(value: true);
				break;
			default:
				SBDebug.LogError("Unsupported highlight type " + shape);
				break;
			}
		}

		private void SetupHighlightArea(Rect screenHighlightArea, float highlightScale)
		{
			screenHighlightArea = ScaleHighlightArea(screenHighlightArea, highlightScale);
			Vector2 sizeDelta = ((RectTransform)canvas.transform).sizeDelta;
			sizeDelta = new Vector2(Mathf.RoundToInt(sizeDelta.x), Mathf.RoundToInt(sizeDelta.y));
			int height = Screen.height;
			// The conversion uses only the height: a 1080-unit-tall canvas on a 2160-pixel screen
			// gives 0.5, so a pixel x of 200 becomes 100 canvas units.
			float canvasUnitsPerPixel = sizeDelta.y / height;
			Rect rect = new Rect(Mathf.RoundToInt(screenHighlightArea.x * canvasUnitsPerPixel), Mathf.RoundToInt(screenHighlightArea.y * canvasUnitsPerPixel), Mathf.RoundToInt(screenHighlightArea.width * canvasUnitsPerPixel), Mathf.RoundToInt(screenHighlightArea.height * canvasUnitsPerPixel));
			Vector2 position = rect.position;
			Vector2 size = rect.size;
			curvesPanel.anchoredPosition = position;
			curvesPanel.sizeDelta = size;
			// The bottom and top rects span the full canvas width, and the left and right rects
			// fill only the hole's row. Each is pushed OVERSHOT units past the canvas edges. For a
			// hole at y = 100, the bottom rect starts at y = -20 and is 120 units tall.
			blockingRect_B.anchoredPosition = new Vector2(-1f * OVERSHOT, -1f * OVERSHOT);
			blockingRect_B.sizeDelta = new Vector2(sizeDelta.x + 2f * OVERSHOT, position.y + OVERSHOT);
			blockingRect_T.anchoredPosition = new Vector2(-1f * OVERSHOT, position.y + size.y);
			blockingRect_T.sizeDelta = new Vector2(sizeDelta.x + 2f * OVERSHOT, sizeDelta.y - position.y - size.y + OVERSHOT);
			blockingRect_L.anchoredPosition = new Vector2(-1f * OVERSHOT, position.y);
			blockingRect_L.sizeDelta = new Vector2(position.x + OVERSHOT, size.y);
			blockingRect_R.anchoredPosition = new Vector2(position.x + size.x, position.y);
			blockingRect_R.sizeDelta = new Vector2(sizeDelta.x - position.x - size.x + OVERSHOT, size.y);
		}

		private Rect ScaleHighlightArea(Rect screenRect, float scale)
		{
			if (scale == 1f)
			{
				return screenRect;
			}
			Vector2 size = scale * screenRect.size;
			// Scaling keeps the centre fixed: rect (100, 100, 200, 100) at scale 0.5 becomes (150,
			// 125, 100, 50), still centred on (200, 150).
			Vector2 position = screenRect.position + (1f - scale) * 0.5f * screenRect.size;
			Rect result = new Rect(position, size);
			return result;
		}

		public void Reset()
		{
			Configure(default(Rect), 0f, HighlightShape.RoundRect);
		}
	}
}

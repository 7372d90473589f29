using System.Collections;
using System.Collections.Generic;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.EventSystems;

namespace fenlevio.worldhub
{
	/// <summary>
	/// Horizontal paging of the world hub: pages sit side by side pageWidth apart in content, and
	/// content is moved so the current page is in view. A drag moves the pages with the finger and
	/// snaps to the nearest page on release. CurrentPageIndexSignal reports the page position as a
	/// float whenever it changes, e.g. 1.5 halfway between the second and the third page.
	/// </summary>
	public class Pagination : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public WorldHubPaginationDots dots;
		public float pageWidth = 1080f;
		public float snapTime = 0.3f;

		public Signal<float> CurrentPageIndexSignal = new Signal<float>();

		private readonly List<Transform> _pages = new List<Transform>();
		private int _currentPage;
		private float _pagePosition;
		private Coroutine _scrollRoutine;
		private Vector2 _dragStartPosition;
		private float _dragStartPagePosition;

		public void AddPage(Transform page)
		{
			page.SetParent(content, false);
			_pages.Add(page);
		}

		/// <summary>
		/// pageNumber is 1-based: page 1 sits at x 0, page 2 at pageWidth.
		/// </summary>
		public void CalculatePagePosition(Transform page, int pageNumber)
		{
			page.localPosition = new Vector3((pageNumber - 1) * pageWidth, 0f, 0f);
		}

		public int GetCurrentPage()
		{
			return _currentPage;
		}

		public Coroutine ScrollToPage(int pageIndex, float snapTimeOverride)
		{
			StopScrolling();
			_currentPage = ClampPage(pageIndex);
			float duration = snapTimeOverride > 0f ? snapTimeOverride : snapTime;
			_scrollRoutine = StartCoroutine(ScrollRoutine(_currentPage, duration));
			return _scrollRoutine;
		}

		public void ScrollToPageNoAnimation(int pageIndex)
		{
			StopScrolling();
			_currentPage = ClampPage(pageIndex);
			SetPagePosition(_currentPage);
		}

		public void ScrollToCurrentPageNoAnimation()
		{
			ScrollToPageNoAnimation(_currentPage);
		}

		public void SetCurrentCityInNavigation(int pageIndex)
		{
			if (dots != null)
			{
				dots.SetCurrentDot(pageIndex);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			StopScrolling();
			_dragStartPosition = eventData.position;
			_dragStartPagePosition = _pagePosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (pageWidth <= 0f)
			{
				return;
			}
			float dragged = (eventData.position.x - _dragStartPosition.x) / pageWidth;
			SetPagePosition(Mathf.Clamp(_dragStartPagePosition - dragged, 0f, Mathf.Max(0, _pages.Count - 1)));
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			ScrollToPage(Mathf.RoundToInt(_pagePosition), snapTime);
		}

		private IEnumerator ScrollRoutine(int targetPage, float duration)
		{
			float start = _pagePosition;
			float time = 0f;
			while (time < duration)
			{
				time += Time.unscaledDeltaTime;
				float t = Mathf.SmoothStep(0f, 1f, Mathf.Clamp01(time / duration));
				SetPagePosition(Mathf.Lerp(start, targetPage, t));
				yield return null;
			}
			SetPagePosition(targetPage);
			_scrollRoutine = null;
		}

		private void StopScrolling()
		{
			if (_scrollRoutine != null)
			{
				StopCoroutine(_scrollRoutine);
				_scrollRoutine = null;
			}
		}

		private int ClampPage(int pageIndex)
		{
			return Mathf.Clamp(pageIndex, 0, Mathf.Max(0, _pages.Count - 1));
		}

		private void SetPagePosition(float pagePosition)
		{
			_pagePosition = pagePosition;
			if (content != null)
			{
				Vector3 position = content.localPosition;
				content.localPosition = new Vector3(-pagePosition * pageWidth, position.y, position.z);
			}
			CurrentPageIndexSignal.Dispatch(pagePosition);
		}
	}
}

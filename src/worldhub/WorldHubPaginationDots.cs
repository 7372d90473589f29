using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.worldhub
{
	/// <summary>
	/// One dot per world hub page, drawn with the sprite of its state; the current city's page is
	/// drawn with the current sprite.
	/// </summary>
	public class WorldHubPaginationDots : MonoBehaviour
	{
		public Image dotPrefab;
		public Sprite lockedSprite;
		public Sprite masteredSprite;
		public Sprite comingSoonSprite;
		public Sprite availableSprite;
		public Sprite currentSprite;

		private readonly List<Image> _dots = new List<Image>();
		private readonly List<PaginationDotState> _states = new List<PaginationDotState>();

		private void Awake()
		{
			// The prefab stays in the hierarchy as a hidden template; clones are parented next to it.
			dotPrefab.gameObject.SetActive(false);
		}

		public void AddDot(PaginationDotState state)
		{
			Image dot = Instantiate(dotPrefab);
			dot.transform.SetParent(dotPrefab.transform.parent, false);
			dot.gameObject.SetActive(true);
			_dots.Add(dot);
			_states.Add(state);
			dot.sprite = GetSprite(state);
		}

		public PaginationDotState GetDotState(int index)
		{
			return _states[index];
		}

		/// <summary>
		/// Marks the dot at index as current and gives the previous current dot back its own state.
		/// </summary>
		public void SetCurrentDot(int index)
		{
			for (int i = 0; i < _dots.Count; i++)
			{
				if (_states[i] == PaginationDotState.Current && i != index)
				{
					_states[i] = PaginationDotState.Available;
				}
				if (i == index)
				{
					_states[i] = PaginationDotState.Current;
				}
				_dots[i].sprite = GetSprite(_states[i]);
			}
		}

		private Sprite GetSprite(PaginationDotState state)
		{
			switch (state)
			{
				case PaginationDotState.Locked:
					return lockedSprite;
				case PaginationDotState.Mastered:
					return masteredSprite;
				case PaginationDotState.ComingSoon:
					return comingSoonSprite;
				case PaginationDotState.Current:
					return currentSprite;
				default:
					return availableSprite;
			}
		}
	}
}

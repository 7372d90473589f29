using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// Keeps the elements of a list that match Predicate. By default an empty result falls back
	/// to the input (PreventEmptyResult), so a narrowing step never leaves nothing;
	/// AllowEmptyResult lets it return an empty list. Invert keeps the elements that do not match.
	/// </summary>
	public abstract class BaseFilter<T>
	{
		protected bool isPreventingEmptyResult = true;
		private bool _isInverted;

		public List<T> GetFilterResult(List<T> list)
		{
			List<T> result = Execute(list);
			if (isPreventingEmptyResult && result.Count == 0)
			{
				// The fallback is the caller's own list, not a copy.
				return list;
			}
			return result;
		}

		public BaseFilter<T> AllowEmptyResult()
		{
			isPreventingEmptyResult = false;
			return this;
		}

		public BaseFilter<T> PreventEmptyResult()
		{
			isPreventingEmptyResult = true;
			return this;
		}

		public BaseFilter<T> Invert()
		{
			_isInverted = !_isInverted;
			return this;
		}

		protected virtual List<T> Execute(List<T> list)
		{
			List<T> result = new List<T>(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				if (Predicate(list[i]) != _isInverted)
				{
					result.Add(list[i]);
				}
			}
			return result;
		}

		protected abstract bool Predicate(T value);
	}
}

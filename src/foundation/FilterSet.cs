using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// Filters applied in order, each to the result of the one before. The result is always a
	/// new list.
	/// </summary>
	public class FilterSet<T> : List<BaseFilter<T>>
	{
		public new FilterSet<T> Add(BaseFilter<T> filter)
		{
			base.Add(filter);
			return this;
		}

		public List<T> GetFilterResult(List<T> list)
		{
			List<T> result = list;
			for (int i = 0; i < Count; i++)
			{
				result = this[i].GetFilterResult(result);
			}
			// Never hand back the caller's own list, which callers then shuffle or trim.
			return ReferenceEquals(result, list) ? new List<T>(list) : result;
		}
	}
}

using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	/// <summary>Defines the state of the progress node for the paginaton </summary>
	public enum PaginationDotState
	{
		/// <summary>
		/// State of a pagination dot. Each one maps to a different look.
		/// </summary>
		Locked,
		Mastered,
		ComingSoon,
		Available,
		Current
	}
}

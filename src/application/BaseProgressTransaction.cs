/*
 * Defines the transaction contract: each transaction mutates UserProgress in Execute.
 */
namespace fenlevio.application
{
	using UnityEngine;
	using fenlevio.city;

	public abstract class BaseProgressTransaction
	{
		public abstract void Execute( UserProgress progress );
	}

	public abstract class BaseCityProgressTransaction : BaseProgressTransaction
	{
		public abstract void Execute(CityProgress progress);
		public abstract int CityIndex { get; }

		/// <summary>
		/// Sealed so that city transactions always run against the writable city chosen by
		/// CityIndex and always invalidate its cached resources afterwards.
		/// </summary>
		public sealed override void Execute(UserProgress progress)
		{
			CityProgress cityProgress = progress.GetCityProgressWritable( CityIndex );
			Execute( cityProgress );
			cityProgress.InvalidateCachedResources();
		}
	}
}

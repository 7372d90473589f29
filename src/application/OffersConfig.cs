/*
 * Holds offer entries keyed by offer id and answers lookups by offer id or by store product id.
 * Product-id lookups scan every entry because the dictionary is keyed only by offer id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class OffersConfig : IConfig
	{

		/// <summary>
		/// The ordinal comparer makes offer ids match exactly and case-sensitively, so "Offer" and
		/// "offer" are different keys.
		/// </summary>
		public Dictionary<string, OfferConfigEntry> entries = new Dictionary<string, OfferConfigEntry>(StringComparer.Ordinal);

		public OfferConfigEntry GetEntryForOfferId(string offerId)
		{
			// The indexer throws KeyNotFoundException for an unknown id instead of returning null.
			return entries[offerId];
		}

		public OfferConfigEntry GetEntryForProductId(string productId)
		{
			// Linear scan that returns the first matching entry; dictionary enumeration order is
			// unspecified, so if two entries share a product id, which one is returned is not
			// defined.
			foreach (var entry in entries)
			{
				if (entry.Value.productId == productId)
				{
					return entry.Value;
				}
			}

			throw new UnityException("No entry for product id " + productId);
		}

		public string GetOfferIdForProductId(string productId)
		{
			foreach (var entry in entries)
			{
				if (entry.Value.productId == productId)
				{
					return entry.Key;
				}
			}

			// Reached only when no entry matches, so a missing product id always throws instead of
			// returning null.
			throw new UnityException("No entry for product id " + productId);
		}

		public List<string> GetAllProductIds()
		{
			// One id per entry in enumeration order, with no de-duplication, so shared product ids
			// appear more than once.
			var list = new List<string>();
			foreach (var entry in entries)
			{
				list.Add(entry.Value.productId);
			}

			return list;
		}
	}
}

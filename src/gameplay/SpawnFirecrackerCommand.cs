/*
 * Spawns a firecracker power-up on a bubble that has room to launch toward the top-left or the
 * top-right. GetSpawningFilters keeps the FreeLaunchSpotFilter it adds, and GetDirectionForSpawn
 * later asks it which sides are free for the chosen bubble. SelectBubbleFromFilteredResult picks
 * that bubble, weighted toward those with the smallest y.
 */
using System.Collections.Generic;
using fenlevio.application;
using UnityEngine;

namespace fenlevio.gameplay
{
  public class SpawnFirecrackerCommand : SpawnPowerUpCommand
  {
    /// <summary>
    /// Set in GetSpawningFilters and read in GetDirectionForSpawn, so filtering must run before a
    /// direction is requested.
    /// </summary>
    private FreeLaunchSpotFilter _freeLaunchSpotFilter;

    protected override PowerUpData CreatePowerUpData()
    {
      return new FirecrackerPowerUpData().PowerUpData;
    }

    protected override List<BaseFilter<BubbleData>> GetSpawningFilters()
    {
      List<BaseFilter<BubbleData>> spawningFilters = base.GetSpawningFilters();
      spawningFilters.Add(_freeLaunchSpotFilter = new FreeLaunchSpotFilter(_bubblesEngine));
      return spawningFilters;
    }

    protected override PowerUpSpawningDirection GetDirectionForSpawn(BubbleData bubble)
    {
      // This random side is used when both sides are free, and it is also kept when neither side
      // is.
      PowerUpSpawningDirection result = (Random.value < 0.5f ? PowerUpSpawningDirection.TopLeft : PowerUpSpawningDirection.TopRight);

      bool isFreeLaunchSpotTopLeft = _freeLaunchSpotFilter.FoundBubbleWithFreeDirectionAt(bubble, PowerUpSpawningDirection.TopLeft);
      bool isFreeLaunchSpotTopRight = _freeLaunchSpotFilter.FoundBubbleWithFreeDirectionAt(bubble, PowerUpSpawningDirection.TopRight);

      bool bothFreeLaunchSpots = (isFreeLaunchSpotTopLeft && isFreeLaunchSpotTopRight);
      // When exactly one side is free, that side replaces the random pick.
      if (!bothFreeLaunchSpots) {
        if (isFreeLaunchSpotTopLeft) {
          result = PowerUpSpawningDirection.TopLeft;
        }
      }
      if (!bothFreeLaunchSpots) {
        if (isFreeLaunchSpotTopRight) {
          result = PowerUpSpawningDirection.TopRight;
        }
      }

      return result;
    }

    protected override BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
    {
      SortBubblesByHeight(bubbles);

      int min, max;
      var rnd = Random.value;
      // Each band has its own chance: 40% for the first quarter, 30% for the second, 20% for the
      // third and 10% for the last quarter. With 10 bubbles the index ranges are [0,2), [2,5),
      // [5,7) and [7,10).
      if (rnd < 0.4f)
      {
        min = 0;
        max = Mathf.FloorToInt(bubbles.Count * 0.25f);
      }
      else if (rnd < 0.7f)
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.25f);
        max = Mathf.FloorToInt(bubbles.Count * 0.5f);
      }
      else if (rnd < 0.9f)
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.5f);
        max = Mathf.FloorToInt(bubbles.Count * 0.75f);
      }
      else
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.75f);
        // With few bubbles a band can be empty. For example, 3 bubbles give 0 to 0 in the first
        // band, and Random.Range then returns the lower bound.
        max = bubbles.Count;
      }

      var randomBubbleIndex = Random.Range(min, max);
      return bubbles[randomBubbleIndex];
    }

    void SortBubblesByHeight(List<BubbleData> bubblesToChoseFrom)
    {
      bubblesToChoseFrom.Sort((bubble1, bubble2) =>
        {
          float heightBubble1 = _bubblesEngine.GetBubblePosition(bubble1).y;
          float heightBubble2 = _bubblesEngine.GetBubblePosition(bubble2).y;
          return heightBubble1.CompareTo(heightBubble2);
        }
      );
    }
  }
}

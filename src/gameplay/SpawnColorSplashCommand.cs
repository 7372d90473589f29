/*
 * Spawns a color splash power-up on a random bubble drawn from the quarter of filtered bubbles
 * with the smallest y position.
 */
using System.Collections.Generic;
using fenlevio.application;
using UnityEngine;

namespace fenlevio.gameplay
{
  public class SpawnColorSplashCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      return new ColorSplashPowerUpData().PowerUpData;
    }

    protected override BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
    {
      // The sort is ascending by y, so index 0 holds the smallest y.
      SortBubblesByHeight(bubbles);

      var minVal = 0;
      // The integer Random.Range excludes its maximum: with 8 bubbles maxVal is 2, giving index 0
      // or 1. With fewer than 4 bubbles both bounds are 0, and index 0 is picked.
      var maxVal = Mathf.FloorToInt(bubbles.Count * 0.25f);

      var randomBubbleIndex = Random.Range(minVal, maxVal);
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

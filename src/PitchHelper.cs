/*
 * Turns a semitone offset into a pitch multiplier: 0 gives 1, and 12 gives about 2.
 */
using UnityEngine;

namespace fenlevio
{
  public static class PitchHelper
  {
    private const float SemitonePitchFactor = 1.059463f;

    public static float GetPitch(int semitonesDelta)
    {
      return Mathf.Pow(SemitonePitchFactor, semitonesDelta);
    }
  }
}

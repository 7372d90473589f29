/*
 * Inserts a tween so that it ends together with the sequence. A 2s sequence and a 0.5s tween give
 * a start of 1.5s. A longer tween logs a warning, starts at zero and lengthens the sequence.
 */
using DG.Tweening;

namespace fenlevio.foundation {
  public static class DOTweenExtensions
  {
    public static Sequence InsertAlignedToEnd(this Sequence sequence, Tween tween) {
      var insertedTweenDuration = tween.Duration();
      var sequenceDuration = sequence.Duration();

      var delayToInsertedTween = sequenceDuration - insertedTweenDuration;
      
      if (delayToInsertedTween < 0f) {
        SBDebug.LogWarning($"Extending the sequence [{sequence.id}], as it is shorter than the inserted tween [{tween.id}]: {sequenceDuration} < {insertedTweenDuration}.");
        delayToInsertedTween = 0f;
      }

      sequence.Insert(delayToInsertedTween, tween);

      return sequence;
    }
  }
}

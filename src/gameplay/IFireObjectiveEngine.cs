/*
 * Fire objective engine. It creates flammables and delimiters in batches from VO lists, toggles
 * flammable lit state and delimiter open state, grows and destroys flammables, attaches and
 * removes fire on bubbles, and reports flammable hits by a bubble or by a fireball through two
 * signals.
 */
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFireObjectiveEngine : IBaseEngine, IInjectable
    {
        /// <summary>
        /// Carries the hitting bubble as well, which the fireball hit signal below does not.
        /// </summary>
        Signal<FireObjectiveFlammableData, BubbleData> FlammableHitByBubbleSignal { get; }
        Signal<FireObjectiveFlammableData> FlammableHitByFireballSignal { get; }

        /// <summary>
        /// List is fully qualified because System.Collections.Generic is not imported in this file.
        /// </summary>
        void CreateFlammables(System.Collections.Generic.List<FireObjectiveEngine.CreateFlammableVO> flammables);

        void ChangeFlammableLitStatus(FireObjectiveFlammableData flammable, bool isLit);

        /// <summary>
        /// Returns only the Y coordinate of the flammable, not a full position.
        /// </summary>
        float GetFlammableYPosition(FireObjectiveFlammableData fireObjectiveFlammableData);

        void DestroyFlammable(FireObjectiveFlammableData flammable);

        void GrowFlammable(FireObjectiveFlammableData flammable);

        void CreateDelimiters(System.Collections.Generic.List<FireObjectiveEngine.CreateDelimiterVO> delimiters);

        void ChangeDelimiterOpenStatus(FireObjectiveDelimiterData delimiter, bool isOpen);

        void DestroyDelimiter(FireObjectiveDelimiterData delimiter);

        void AttachFireToBubble(BubbleData bubble);

        void RemoveFireFromBubble(BubbleData bubble);
    }
}

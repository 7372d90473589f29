/*
 * Fires a logic sender when every torch flammable given in Setup is lit; Setup must run before
 * CheckForTrigger, and an unknown torch ref throws there.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class LitFireLogicBlock
	{
		private LogicSender _sender;
		private readonly List<FireObjectiveFlammableData> _flammables = new List<FireObjectiveFlammableData>();

		public void Setup(LitFireLogicConfig litFireLogicConfig, LogicLineDeserializer logicLineDeserializer, Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable)
		{
			_sender = logicLineDeserializer.ResolveSenderLines(litFireLogicConfig.senderRef);

			foreach (var torchRef in litFireLogicConfig.torchRefs)
			{
				_flammables.Add(createdObjectiveFlammable[torchRef]);
			}
		}

		public void CheckForTrigger()
		{
			// Each call that finds all lit fires again, and with no torches TrueForAll is true, so
			// it fires every time.
			if (_flammables.TrueForAll(f => f.isLit))
			{
				_sender.Trigger();
			}
		}
	}
}

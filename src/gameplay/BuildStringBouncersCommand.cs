/*
 * Builds string bouncers in two passes. The first pass creates every bouncer and keeps its
 * creation VO. The second pass links each bouncer to the one named by its referenceId. Because
 * linking starts only once all bouncers exist, a reference may point to a bouncer that comes later
 * in the config order.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildStringBouncersCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		public void Execute(IEnumerable<StringBouncerConfig> bouncers)
		{
			BuildBouncers(bouncers);
		}

		private void BuildBouncers(IEnumerable<StringBouncerConfig> bouncers)
		{
			var createdBouncers = new List<StringBouncersEngine.CreateBouncerVO>();
			foreach (var bouncerConfig in bouncers)
			{
				var creationVO = new StringBouncersEngine.CreateBouncerVO(new StringBouncerData(), bouncerConfig.id, bouncerConfig.referenceId, bouncerConfig.transform.pos);
				_gameplayEngines.stringBouncersEngine.CreateBouncer(creationVO);
				createdBouncers.Add(creationVO);
			}

			BuildBouncerConnections(createdBouncers);
		}

		private void BuildBouncerConnections(List<StringBouncersEngine.CreateBouncerVO> createdBouncers)
		{
			for (int i = 0; i < createdBouncers.Count; i++)
			{
				var bouncerToCreate = createdBouncers[i];
				// A referenceId of -1 means unset.
				var adjacentBouncerId = bouncerToCreate.referenceId;
				
				// Do not allow self-referencing bouncers and ignore uninitialized references
				if (adjacentBouncerId == -1 || adjacentBouncerId == bouncerToCreate.id)
				{
					continue;
				}
				
				// Find searches the list linearly for each bouncer, so the linking work grows with
				// the square of the bouncer count.
				StringBouncersEngine.CreateBouncerVO connectedBouncerToCreate = createdBouncers.Find(delegate(StringBouncersEngine.CreateBouncerVO _bouncerToCreate)
				{
					return _bouncerToCreate.id == adjacentBouncerId;
				});
				
				// The && only tries the second Add if the first one added something. If A
				// references B and B references A, the pass for B finds A already adjacent, so
				// only one connection is created.
				var isNewConnection = bouncerToCreate.data.adjacentBouncers.Add(connectedBouncerToCreate.data)
					&& connectedBouncerToCreate.data.adjacentBouncers.Add(bouncerToCreate.data);
				if (isNewConnection)
				{
					// A single connection object is shared by both ends and handed to the engine
					// once.
					StringBouncerConnectionData connectionData = new StringBouncerConnectionData();
					connectionData.node1 = bouncerToCreate.data;
					connectionData.node2 = connectedBouncerToCreate.data;

					bouncerToCreate.data.connections.Add(connectionData);
					connectedBouncerToCreate.data.connections.Add(connectionData);

					_gameplayEngines.stringBouncersEngine.CreateConnection(connectionData);
				}
			}
		}
	}
}

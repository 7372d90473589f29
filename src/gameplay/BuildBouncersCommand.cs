/*
 * Builds a level's bouncers from config through the gameplay engines. Regular bouncers are routed
 * by type to either the reactive or the standard bouncer engine. String bouncers are all created
 * first and only then linked, so references to bouncers later in the config still resolve.
 */
using fenlevio.gameplay.config;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class BuildBouncersCommand : foundation.BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		public void Execute (IEnumerable<BouncerConfig> bouncers, IEnumerable<StringBouncerConfig> stringBouncers)
		{
			BuildBouncers (bouncers);
			BuildStringBouncers (stringBouncers);
		}

		private void BuildBouncers (IEnumerable<BouncerConfig> bouncers)
		{
			foreach (BouncerConfig bouncerConfig in bouncers)
			{
				switch (bouncerConfig.type)
				{
					// Reactive bouncers receive only a position and a size derived from scale; the
					// five shape types below pass the whole config.
					case BouncerConfig.Type.Reactive:
						_gameplayEngines.reactiveBouncersEngine.CreateBouncer (new ReactiveBouncersEngine.CreateBouncerVO(new ReactiveBouncerData(){size = GetReactiveBouncerSizeFromScale(bouncerConfig.transform.scl)}, bouncerConfig.transform.pos.ToVector3()));
						break;
					case BouncerConfig.Type.RoundRect:
					case BouncerConfig.Type.Rect:
					case BouncerConfig.Type.Round:
					case BouncerConfig.Type.Square:
					case BouncerConfig.Type.Triangle:
						_gameplayEngines.bouncersEngine.CreateBouncer(new BouncersEngine.CreateBouncerVO(bouncerConfig, new BouncerData()));
						break;
					// Other types are logged and skipped, and the loop continues.
					default :
						SBDebug.LogError("Unsupported bouncer type", bouncerConfig.type.ToString());
						break;


				}
			}
		}

		/// <summary>
		/// Only scale.x is compared with 1: 1.5 gives 2, 0.5 gives 0, and exactly 1 gives 1.
		/// </summary>
		private static ReactiveBouncerData.Size GetReactiveBouncerSizeFromScale(Vec2 scl)
		{
			return (ReactiveBouncerData.Size)(scl.x > 1 ? 2 : scl.x < 1 ? 0 : 1);
		}

		private void BuildStringBouncers (IEnumerable<StringBouncerConfig> stringBouncers)
		{
			List<BouncersEngine.CreateStringBouncerVO> createdStringBouncers = new List<BouncersEngine.CreateStringBouncerVO>();
			foreach (StringBouncerConfig bouncerConfig in stringBouncers)
			{
				BouncersEngine.CreateStringBouncerVO stringBouncerToCreate = new BouncersEngine.CreateStringBouncerVO(new StringBouncerData(), bouncerConfig.id, bouncerConfig.referenceId, bouncerConfig.transform.pos);
				_gameplayEngines.bouncersEngine.CreateStringBouncer(stringBouncerToCreate);
				createdStringBouncers.Add(stringBouncerToCreate);
			}

			BuildStringBouncerConnections(createdStringBouncers);
		}

		private void BuildStringBouncerConnections (List<BouncersEngine.CreateStringBouncerVO> createdStringBouncers)
		{
			for (int i = 0; i < createdStringBouncers.Count; i++)
			{
				BouncersEngine.CreateStringBouncerVO stringBouncerToCreate = createdStringBouncers[i];
				int referenceId = stringBouncerToCreate.referenceId;
				// A referenceId of -1 means no reference; a self-reference is also ignored.
				if (referenceId != -1 && referenceId != stringBouncerToCreate.id)
				{
					BouncersEngine.CreateStringBouncerVO referenceSbToCreate = createdStringBouncers.Find((BouncersEngine.CreateStringBouncerVO bouncerToCreate) => { return bouncerToCreate.id == referenceId; });
					// The && stops once this node already lists the other as adjacent. If A
					// references B and B references A, both Adds succeed at A and one connection
					// is made; at B the first Add fails, so no second connection is created.
					bool isReferenceSBFirstNode = stringBouncerToCreate.data.adjacentBouncers.Add(referenceSbToCreate.data) && referenceSbToCreate.data.adjacentBouncers.Add(stringBouncerToCreate.data);
					if (isReferenceSBFirstNode)
					{
						// A single connection object is shared by both nodes and registered with
						// the engine once.
						StringBouncerConnectionData connectionData = new StringBouncerConnectionData();
						connectionData.node1 = stringBouncerToCreate.data;
						connectionData.node2 = referenceSbToCreate.data;
						stringBouncerToCreate.data.connections.Add(connectionData);
						referenceSbToCreate.data.connections.Add(connectionData);
						_gameplayEngines.bouncersEngine.CreateStringBouncerConnection(connectionData);
					}
				}
			}
		}
	}
}

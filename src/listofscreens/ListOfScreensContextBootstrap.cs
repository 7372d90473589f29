/*
 * Holds inspector-assigned references for the list-of-screens context. Its OnAwake override
 * receives the parent context and does nothing with it.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.listofscreens
{
	public class ListOfScreensContextBootstrap : ChildContextBootstrap
	{
		public CoroutineRunner coroutineRunner;
		public BlockInputEngine blockInputEngine;
		public ListOfScreensRoot root;

		[Header("Description configs")]
		public FactoryDescriptionConfig factoryDescriptions;
		public BuilderDescriptionsConfig builderDescriptions;

		Injector _injector;

		protected override void OnAwake(Context parent)
		{

		}


	}
}

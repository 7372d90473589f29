/*
 * Puts a shell around a grid node and hides what sits on it. The new shell data and the node point
 * at each other. The shelled-bubble engine then creates the shell. After that, the node's sliding
 * hinge, rotating hinge and every turbine have their appearance switched off.
 */
using JetBrains.Annotations;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	[UsedImplicitly]
	public class BuildShellForBubbleCommand : BaseNoAllocCommand
	{
		[Inject]
		protected LevelModel        _levelModel;
		[Inject]
		protected IHingesEngine _hingesEngine;
		[Inject]
		protected GameplayEngines   _gameplayEngines;
		
		public void Execute(GridNodeData gridNodeData)
		{
			var shellData = new ShelledBubbleData() {gridNode = gridNodeData};
			
			gridNodeData.shellData = shellData;
			
			_gameplayEngines.shelledBubbleEngine.Create(shellData);

			var bubbleData = gridNodeData.BubbleData;
			if (bubbleData != null) {
				var hingeData = bubbleData.hinge;
				// Only a sliding hinge is hidden here; a hinge of any other type keeps its
				// appearance.
				if (hingeData != null && hingeData.hingeType == HingeType.Sliding) {
					_gameplayEngines.slidingHingeEngine.SetSlidingHingeAppearanceActive(hingeData, false);
				}
				var rotatingHingeData = bubbleData.rotatingHinge;
				if (rotatingHingeData != null)
				{
					_gameplayEngines.rotatingHingeEngine.SetRotatingHingeAppearanceActive(rotatingHingeData, false);
				}
			}

			// Hides each turbine on the node; with an empty list nothing happens.
			for (int i = 0; i < gridNodeData.turbines.Count; i++)
			{
				TurbineData turbineData = gridNodeData.turbines[i];
				_gameplayEngines.turbineEngine.SetTurbineAppearanceActive(turbineData, false);
			}
		}
	}
}

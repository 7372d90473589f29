/*
 * Abstract tutorial base whose subclasses test trigger conditions against T data.
 */
namespace fenlevio.city
{
	public abstract class BaseOnDemandTutorialCommand<T>: BaseTutorialCommand
	{
		public abstract bool EvaluateTriggerConditionsAndPreconfigure(T data);
	}
}

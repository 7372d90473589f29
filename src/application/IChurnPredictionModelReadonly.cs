/*
 * Declares integer churn predictions for a monument at a NodePath and for a level-40 monument.
 */
using fenlevio.city;

namespace fenlevio.application
{
	public interface IChurnPredictionModelReadonly
	{
		int GetMonumentChurnPrediction(NodePath path);
		int GetLevel40MonumentChurnPrediction();
	}
}

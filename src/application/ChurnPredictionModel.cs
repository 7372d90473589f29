/*
 * Stores churn prediction states keyed by the string form of a node path. A separately stored
 * value is the fallback for the monument at (1, 40, 1).
 */
using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application {
    [Serializable]
    public class ChurnPredictionModel : IChurnPredictionModelReadonly {
        public int level40MonumentChurnPrediction = 1;
        public Dictionary<string, int> churnPredictions = new Dictionary<string, int>();

        /// <summary>
        /// A stored entry wins. Otherwise path (1, 40, 1) returns level40MonumentChurnPrediction
        /// and any other path returns 1.
        /// </summary>
        public int GetMonumentChurnPrediction(NodePath path) {
            int predictionState;
            if(!churnPredictions.TryGetValue(path.ToString(), out predictionState)) {
                if(path == new NodePath(1, 40, 1)) {
                    predictionState = level40MonumentChurnPrediction;
                } else {
                    predictionState = 1;
                }
            }
            return predictionState;
        }

        public int GetLevel40MonumentChurnPrediction() {
            return level40MonumentChurnPrediction;
        }
    }
}

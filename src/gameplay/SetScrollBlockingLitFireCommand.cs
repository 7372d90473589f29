/*
 * Recomputes which flammable of the current room is stored as the scroll-blocking lit fire. It
 * walks the room's undestroyed flammables in list order and groups consecutive ones into clusters:
 * a flammable joins the open cluster if its y is within 1.5 of any member, otherwise it starts a
 * new cluster. The result is the first flammable of the last cluster in an unbroken run of fully
 * lit clusters counted from the start. If the first cluster is not fully lit, the result is that
 * cluster's first flammable. It is null when there is no room or no undestroyed flammable.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SetScrollBlockingLitFireCommand : BaseNoAllocCommand
    {
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayEngines _gameplayEngines;

        const float CLUSTER_TRESHOLD = 1.5f;

        public SetScrollBlockingLitFireCommand() {}

        public void Execute()
        {
            // Reset first, so an empty queue or a room with only destroyed flammables leaves the
            // value null.
            _fireObjectiveModel.scrollBlockingLitFire = null;
            FireObjectiveRoom room = _fireObjectiveModel.roomsQueue.Count > 0 ? _fireObjectiveModel.roomsQueue.Peek() : null;

            if (room != null)
            {
                var clusterList = new List<FlammableCluster>();
                FlammableCluster currentCluster = null;

                foreach (FireObjectiveFlammableData flammable in room.flammables)
                {
                    if (!flammable.isDestroyed)
                    {
                        if (currentCluster == null)
                            currentCluster = new FlammableCluster();
                        else if (!IsFlammableCloseToCluster(flammable, currentCluster))
                        {
                            clusterList.Add(currentCluster);
                            currentCluster = new FlammableCluster();
                        }

                        currentCluster.AddFlammable(flammable);
                    }
                }

                if (currentCluster != null)
                    clusterList.Add(currentCluster);

                if (clusterList.Count > 0)
                    _fireObjectiveModel.scrollBlockingLitFire = clusterList[0].GetLowestFlammable();


                foreach (FlammableCluster cluster in clusterList)
                {
                    if (cluster.IsCompletelyLit)
                        _fireObjectiveModel.scrollBlockingLitFire = cluster.GetLowestFlammable();
                    else
                        break;
                }

            }
        }

        private bool IsFlammableCloseToCluster(FireObjectiveFlammableData flammable, FlammableCluster cluster)
        {
            bool isFlammableCloseToCluster = false;
            float yPosition = _gameplayEngines.fireObjectiveEngine.GetFlammableYPosition(flammable);

            foreach (FireObjectiveFlammableData other in cluster.FlammableList)
            {
                float otherYPosition = _gameplayEngines.fireObjectiveEngine.GetFlammableYPosition(other);
                // Example: a flammable at y 2.0 joins a cluster holding y 3.2 (gap 1.2), but not a
                // cluster holding only y 3.6 (gap 1.6).
                if (Mathf.Abs(yPosition - otherYPosition) < CLUSTER_TRESHOLD)
                {
                    isFlammableCloseToCluster = true; break;
                }
            }

            return isFlammableCloseToCluster;
        }

        private class FlammableCluster
        {
            private readonly List<FireObjectiveFlammableData> _flammableList = new List<FireObjectiveFlammableData>();

            public IEnumerable<FireObjectiveFlammableData> FlammableList
            {
                get { return _flammableList.AsReadOnly(); }
            }

            public bool IsCompletelyLit { get; private set; }

            public FlammableCluster()
            {
                // Starts true so that a cluster counts as lit until an unlit flammable is added.
                // Once cleared, the flag stays false.
                IsCompletelyLit = true;
            }

            public void AddFlammable(FireObjectiveFlammableData flammableData)
            {
                _flammableList.Add(flammableData);
                IsCompletelyLit = IsCompletelyLit && flammableData.isLit;
            }

            public FireObjectiveFlammableData GetLowestFlammable()
            {
                // Returns the first flammable added, or null when the cluster is empty.
                return _flammableList.Count > 0 ? _flammableList[0] : null;
            }
        }
    }
}

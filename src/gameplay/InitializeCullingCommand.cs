/*
 * Rebuilds the culling model's queue: it copies the model's info list, sorts the copy by initial Y
 * position in ascending order, marks every entry as not simulated and enqueues them, so the entry
 * with the lowest starting Y is dequeued first.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class InitializeCullingCommand : BaseCommand
    {
        [Inject]
        protected PhysicsCullingModel _physicsCullingModel { get; set; }

        public InitializeCullingCommand() {}

        public void Execute()
        {
            List<PhysicsCullingInfo> sortedPhysicsCullingInfos = new List<PhysicsCullingInfo>(_physicsCullingModel.physicsCullingDatas);
            // List.Sort is not stable, so entries with equal initial Y may be queued in any order
            // relative to each other.
            sortedPhysicsCullingInfos.Sort((p1, p2) => p1.initialYPos.CompareTo(p2.initialYPos));
            _physicsCullingModel.sortedPhysicsCullingInfoQueue = new Queue<PhysicsCullingInfo>(sortedPhysicsCullingInfos.Count);

            foreach (PhysicsCullingInfo physicsCullingInfo in sortedPhysicsCullingInfos)
            {
                physicsCullingInfo.SetNotSimulated();
                _physicsCullingModel.sortedPhysicsCullingInfoQueue.Enqueue(physicsCullingInfo);
            }
        }
    }
}

/*
 * Holds the gameplay state of one grid node: optional add-on data, flags, and lists of related
 * nodes and attached objects. It also keeps typed views of the source data the node was built
 * from. The constructor fills those views once, and two derived properties report whether the node
 * is linked to anything and whether it is covered.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GridNodeData : BehaviourData<GridNodeBehaviour>, ICullableData
    {
        public ShelledBubbleData shellData;
        public GolemBubbleData golemData;
        public AntiGravityAddOnData antiGravityData;
        public FlyingBubbleData flyingBubbleData;
        public SpikyBubbleData spikyBubbleData;
        public bool isOnScreen;
        public bool isWeakConnecting;
        public bool isDropped;
        /// <summary>
        /// Starts with a capacity of six; AreNeighbors and the engine's snapping search both read
        /// this list.
        /// </summary>
        public List<GridNodeData> adjacentNodes = new List<GridNodeData>(6);
        public List<GridNodeData> connectedNodes = new List<GridNodeData>();
        public List<RopeData> attachedRopes = new List<RopeData>();
        public List<LiftingBalloonData> attachedBalloons = new List<LiftingBalloonData>();
        public List<TurbineData> turbines = new List<TurbineData>();
        public List<TurbineData> cloggedTurbines = new List<TurbineData>();
        public List<SpringData> attachedSprings = new List<SpringData>();
        public List<GridGroupBlock> groupsThisIsIn = new List<GridGroupBlock>();

        public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
        public ITimeoutable TimeoutableData { get; private set; }
        public BubbleData BubbleData { get; private set; }
        public IronBubbleData IronBubbleData { get; private set; }
        public ObjectiveCollectibleData ObjectiveCollectibleData { get; private set; }
        public StickyBubbleData StickyBubbleData { get; private set; }
        public bool IsConnectedToOtherNodes
        {
            get
            {
                // True when either the adjacent list or the connected list is non-empty.
                return adjacentNodes.Count > 0 || connectedNodes.Count > 0;
            }
        }
        public bool IsCovered
        {
            get
            {
                // A shell always covers the node; a golem covers it only while closed.
                return shellData != null || (golemData != null && !golemData.isOpen);
            }
        }

        public GridNodeData(IGridNodeData data)
        {
            // Each view is the source object cast with as, so a view is null whenever the source
            // isn't that type. Several views can be set at once when one object is of more than
            // one of these types.
            TimeoutableData = data as ITimeoutable;
            BubbleData = data as BubbleData;
            IronBubbleData = data as IronBubbleData;
            ObjectiveCollectibleData = data as ObjectiveCollectibleData;
            StickyBubbleData = data as StickyBubbleData;
        }

        /// <summary>
        /// Searches only node1's adjacent list, so the result follows argument order unless both
        /// lists are kept symmetric. An empty list gives false.
        /// </summary>
        public static bool AreNeighbors(GridNodeData node1, GridNodeData node2)
        {
            bool found = false;
            foreach (GridNodeData adjacentNode in node1.adjacentNodes)
            {
                if (adjacentNode == node2)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }
    }
}

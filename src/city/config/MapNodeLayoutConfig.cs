/*
 * Serialisable map node button layout that can be searched by a node path's branch and level.
 */
using System;

namespace fenlevio.city.config
{
    [Serializable]
	public class MapNodeLayoutConfig
	{
		public MapNodeButtonConfig RootNodeButton;
        public MapNodeButtonConfig[] Nodes;
        
        public MapNodeButtonConfig FindNodeButtonConfig(NodePath nodePath)
        {
            // The root is checked first and wins over a Nodes entry with the same branch and
            // index; otherwise the first match in Nodes is returned, or null.
            if( RootNodeButton.branchIndex == nodePath.branch && 
                RootNodeButton.Index == nodePath.level){
                return RootNodeButton;
            }

            foreach (var button in Nodes)
            {
                if (button.branchIndex == nodePath.branch && button.Index == nodePath.level)
                {
                    return button;
                }
            }
            return null;
        }
    }
	
}

/*
 * Maps a boost type to the node path that unlocks it, using a fixed static table. A boost missing
 * from the table logs an error and returns a default NodePath instead of throwing.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.city
{
    public class GetBoostUnlockLevelCommand : BaseCommand
    {
        /// <summary>
        /// Shared by all instances. As in the other commands, the first constructor argument is the
        /// city and the last is the level, so all three boosts unlock at levels of city 1.
        /// </summary>
        public static Dictionary<BoostType, NodePath> BOOST_TO_NODE_UNLOCKED = new Dictionary<BoostType, NodePath>()
        {
            { BoostType.RemoveHinge, new NodePath(1, 1, 8) },
            { BoostType.Fireball, new NodePath(1, 1, 24) },
            { BoostType.BombRush, new NodePath(1, 1, 35) },
        };

        public GetBoostUnlockLevelCommand()
        {
        }

        public NodePath Execute(BoostType boost)
        {
            if (BOOST_TO_NODE_UNLOCKED.ContainsKey(boost))
            {
                return BOOST_TO_NODE_UNLOCKED[boost];
            }
            else
            {
                SBDebug.LogError("No unlock level found for boost: " + boost.ToString());
            }

            return new NodePath();
        }
    }
}

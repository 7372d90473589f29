/*
 * Indexes the child level-node gizmos and building setup behaviours by a branch-and-level key,
 * hides each one, and serves lookups by that key. It also holds the plane collider and a
 * NodePath-to-sprite lookup that callers can replace. Each Prepare method must run before its
 * matching getter, because the getters throw for keys that were never indexed. Both Prepare
 * methods fill a shared static list, walk it, then clear it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    [ExecuteInEditMode]
    public class CityBackgroundRoot : SceneRoot
    {
        /// <summary>
        /// Shared by every instance as scratch space for PrepareLevelNodeSetupBehaviours;
        /// GetComponentsInChildren fills it, and it is cleared at the end of a pass that finishes.
        /// </summary>
        private static readonly List<LevelNodeButtonGizmo> _reusableGizmoList = new List<LevelNodeButtonGizmo>(128);
        private static readonly List<BuildingNodeSetupBehaviour> _reusableBuildingGizmoList = new List<BuildingNodeSetupBehaviour>(64);
        public UnityEngine.BoxCollider2D planeCollider;
        public PigeonShipGizmos pigeonShipGizmos;
        public List<CityCloudsBehaviour> cityClouds = new List<CityCloudsBehaviour>();


        /// <summary>
        /// Keys come from GetKey and are compared character by character, so "North_1" and
        /// "north_1" are separate entries.
        /// </summary>
        private readonly Dictionary<string, BuildingNodeSetupBehaviour> _buildingSetupBehaviours =
            new Dictionary<string, BuildingNodeSetupBehaviour>(StringComparer.Ordinal);

        private readonly Dictionary<string, LevelNodeButtonGizmo> _levelNodeGizmos =
            new Dictionary<string, LevelNodeButtonGizmo>(StringComparer.Ordinal);

        /// <summary>
        /// Replaced as a whole by PopulateGenSrcBuildingLookup, which stores the caller's
        /// dictionary itself, so later edits the caller makes are seen here.
        /// </summary>
        private Dictionary<NodePath, Sprite> _genSrcBuildingLookup = new Dictionary<NodePath, Sprite>();


        /// <summary>
        /// Indexes every found gizmo by branch and level and hides it. A duplicate key throws, and
        /// the gizmos before it stay indexed and hidden.
        /// </summary>
        public void PrepareLevelNodeSetupBehaviours()
        {
            GetComponentsInChildren(_reusableGizmoList);
            for (var i = 0; i < _reusableGizmoList.Count; i++)
            {
                var curGizmo = _reusableGizmoList[i];
                var key = GetKey(curGizmo.branchName, curGizmo.level);
                if (_levelNodeGizmos.ContainsKey(key))
                {
                    throw new UnityEngine.UnityException(" City background has more than one level node gizmo with key: " + key);
                }

                _levelNodeGizmos[key] = curGizmo;
                curGizmo.gameObject.SetActive(false);
            }

            _reusableGizmoList.Clear();
        }

        public void PrepareBuildingSetupBehaviours()
        {
            GetComponentsInChildren(_reusableBuildingGizmoList);
            for (var i = 0; i < _reusableBuildingGizmoList.Count; i++)
            {
                var curGizmo = _reusableBuildingGizmoList[i];
                var key = GetKey(curGizmo.branchName, curGizmo.level);
                if (_buildingSetupBehaviours.ContainsKey(key))
                {
                    throw new UnityException("City background has more than one building setup behaviour with key: " + key);
                }

                _buildingSetupBehaviours[key] = curGizmo;
                curGizmo.gameObject.SetActive(false);
            }
            _reusableBuildingGizmoList.Clear();
        }

        /// <summary>
        /// Throws UnityException instead of returning null when PrepareBuildingSetupBehaviours
        /// indexed nothing under this key.
        /// </summary>
        public BuildingNodeSetupBehaviour GetBuildingSetupBehaviour(string branchName, int level)
        {
            var key = GetKey(branchName, level);
            if (!_buildingSetupBehaviours.ContainsKey(key))
            {
                throw new UnityException("Can't find building with key: " + key);
            }
            return _buildingSetupBehaviours[key];
        }

        public LevelNodeButtonGizmo GetLevelNodeButtonGizmo(string branchName, int level)
        {
            var key = GetKey(branchName, level);
            if (!_levelNodeGizmos.ContainsKey(key))
            {
                throw new UnityException("Can't find level node with key: " + key);
            }
            return _levelNodeGizmos[key];
        }

        public BoxCollider2D GetPlaneCollider()
        {
            return planeCollider;
        }
        public void PopulateGenSrcBuildingLookup(Dictionary<NodePath, Sprite> buildingLookup)
        {
            _genSrcBuildingLookup = buildingLookup;
        }

        /// <summary>
        /// Returns null, not an exception, for a path missing from the lookup.
        /// </summary>
        public Sprite GetGenSrcBuildingSpriteFor(NodePath nodePath)
        {
            Sprite s;
            if (_genSrcBuildingLookup.TryGetValue(nodePath, out s)) 
            {
                return s;
            }
            return null;
        }


        /// <summary>
        /// Joins with an underscore, e.g. branch "harbor" and level 3 give "harbor_3".
        /// </summary>
        private string GetKey(string branchName, int level)
        {
            return branchName + "_" + level;
        }
    }


}

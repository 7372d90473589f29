/*
 * Creates, updates and removes the scene objects for switching hinges, keeping each
 * SwitchingHingeData linked to its SwitchingHingeBehaviour through the base attach and detach
 * helpers. Creation spawns the hinge object under this engine and its visuals under the connected
 * bubble. It then registers the hinge with the physics culling info of the bubble's grid node, but
 * only when both culling infos exist. Removal disconnects the culling at once and then runs a
 * coroutine that detaches the hinge, waits for its destroy animation and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SwitchingHingeEngine : BaseHexGridEngine, ISwitchingHingeEngine
    {
        public SwitchingHingeBehaviour switchingHingeBehaviourPrefab;
        public SwitchingHingeVisualsBehaviour switchingHingeVisualsBehaviourPrefab;

        public void CreateSwitchingHinge(SwitchingHingeData data)
        {
            // The connected bubble's behaviour is looked up first because the visuals object is
            // parented to its transform.
            BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(data.connectedBubble);
            SwitchingHingeBehaviour hingeBehaviour =
                Instantiate(switchingHingeBehaviourPrefab, transform, false);
            SwitchingHingeVisualsBehaviour visualsBehaviour =
                Instantiate(switchingHingeVisualsBehaviourPrefab, bubbleBehaviour.transform, false);

            AttachBehaviourToData(data, hingeBehaviour);
            hingeBehaviour.AttachToBubble(bubbleBehaviour, visualsBehaviour);
            hingeBehaviour.SetupFromData();

            if (data.PhysicsCullingInfo != null)
            {
                // Culling is configured with the hinge's world Y, read after the hinge has been
                // attached to its bubble.
                data.PhysicsCullingInfo.Configure(hingeBehaviour, hingeBehaviour.transform.position.y);
                if (data.connectedBubble.GridNodeData.PhysicsCullingInfo != null)
                {
                    data.connectedBubble.GridNodeData.PhysicsCullingInfo.AddConnectedObject(data.PhysicsCullingInfo);
                }
            }
        }

        public void UpdateSwitchingHinge(SwitchingHingeData data)
        {
            SwitchingHingeBehaviour hingeBehaviour = GetBehaviourFromData<SwitchingHingeBehaviour>(data);
            hingeBehaviour.UpdateFromData();
        }

        public void RemoveSwitchingHinge(SwitchingHingeData data)
        {
            if (data.PhysicsCullingInfo != null)
            {
                // Culling is disconnected immediately, before the removal coroutine takes its
                // first step.
                data.PhysicsCullingInfo.Disconnect();
            }

            StartCoroutine(RemoveSwitchingHingeRoutine(data));
        }

        public Vector2 GetSwitchingHingePosition(SwitchingHingeData switchingHingeData)
        {
            return GetBehaviourFromData<SwitchingHingeBehaviour>(switchingHingeData).transform.position;
        }

        private static IEnumerator RemoveSwitchingHingeRoutine(SwitchingHingeData data)
        {
            SwitchingHingeBehaviour behaviour = GetBehaviourFromData<SwitchingHingeBehaviour>(data);

            behaviour.DetachFromBubble();

            yield return behaviour.PlayDestroyAnimation();

            // Once the animation finishes, the behaviour is unlinked from its data and its object
            // is deactivated rather than destroyed.
            DetachDataBehaviour<SwitchingHingeData, SwitchingHingeBehaviour>(data).DeactivateGameObject();
        }
    }
}

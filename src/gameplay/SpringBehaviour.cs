/*
 * Renders and builds the joints for one spring connection. Each link between rigidbodies becomes a
 * SpringJoint2D with fixed frequency and damping. Its rest length is a ratio of the distance at
 * setup. A line renderer traces the first strand's link positions. RefreshPoints copies those
 * positions into a buffer sized at setup, and Redraw pushes the buffer to the line. Disconnecting
 * destroys the strands, fades the line and then deactivates the object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpringBehaviour : SegmentedConnectionBehaviour<SpringBehaviour, SpringData>
    {
        public const float SEGMENT_LENGTH = 0.6f;
        public const float DAMPING = 0.5f;
        public const float FREQUENCY = 10f;

        protected override float SegmentLength => SEGMENT_LENGTH;

        public LineRenderer lineRenderer;

        private Vector3[] _lastDrawPosition;

        protected override Joint2D SetupJoint(Rigidbody2D element, Rigidbody2D connected, float lengthRatio)
        {
            var springJoint = element.gameObject.AddComponent<SpringJoint2D>();
            springJoint.anchor = Vector2.zero;
            springJoint.connectedBody = connected;

            var distance = Vector3.Distance(element.transform.position, connected.transform.position);

            // The rest length is the current gap times lengthRatio, so a 2-unit gap at ratio 0.5
            // rests at 1. Auto-configure is off so the set distance is kept.
            springJoint.distance = distance * lengthRatio;
            springJoint.autoConfigureDistance = false;
            springJoint.frequency = FREQUENCY;
            springJoint.dampingRatio = DAMPING;
            return springJoint;
        }

        protected override void SetUpGraphics()
        {
            lineRenderer.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENT_BACK;

            // The buffer is sized once from the first strand's link count. RefreshPoints writes
            // one entry per link of strands[0], so that count must stay equal to this size.
            _lastDrawPosition = new Vector3[strands[0].links.Length];
            RefreshPoints();
            Redraw();
        }

        public override Coroutine PlayDisconnectAnimation()
        {
            DestroyStrands();

            // Strands are destroyed before the fade begins. The returned coroutine lets callers
            // wait until the object is deactivated.
            return StartCoroutine(FadeRoutine());
        }

        private IEnumerator FadeRoutine()
        {
            // Both ends of the line fade from white to clear over 0.5 seconds.
            yield return TweenFactory.GameplaySequence()
                .Append(lineRenderer.DOColor(new Color2(Color.white, Color.white),
                    new Color2(Color.clear, Color.clear), 0.5f)).WaitForCompletion();

            gameObject.SetActive(false);
        }

        protected override void RefreshPoints()
        {
            for (var index = 0; index < strands[0].links.Length; index++)
            {
                var linkNode = strands[0].links[index];
                _lastDrawPosition[index] = linkNode.transform.position;
            }
        }

        protected override void Redraw()
        {
            lineRenderer.positionCount = _lastDrawPosition.Length;
            lineRenderer.SetPositions(_lastDrawPosition);
        }
    }
}

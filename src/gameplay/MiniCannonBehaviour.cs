/*
 * Scene-side view of one mini cannon: it shows the loaded bubble's appearance, runs the remove,
 * shoot, pre-explosion and explosion animations as coroutines callers can yield on, and reports
 * collisions as signals carrying its data. Loadable grid nodes and activating objects are reported
 * on separate signals.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class MiniCannonBehaviour : DataBehaviour<MiniCannonData>
    {
        public ParticleSystem explosionParticleSystem;
        public GameObject ironBubbleAppearance;
        public GameObject stickyBubbleAppearance;
        public SpriteRenderer bubbleShadowSprite;
        public GameObject explosionPiecesContainer;
        public List<SpriteRenderer> explosionPieces;
        public BubbleAppearanceBehaviour colorBubbleAppearance;
        public GameObject cannonVisuals;
        public Collider2D colliderHere;

        public readonly Signal<MiniCannonData, GridNodeData> miniCannonGridNodeCollisionSignal = new Signal<MiniCannonData, GridNodeData>();
        public readonly Signal<MiniCannonData> miniCannonActivationSignal = new Signal<MiniCannonData>();

        protected void OnEnable()
        {
            // Debris pieces stay hidden until an explosion turns them on, including when the
            // object is enabled again.
            explosionPiecesContainer.SetActive(false);
        }

        public void SetupVisualsAndTag(MiniCannonData miniCannonData)
        {
            // Appearances are reset upright and all hidden first, so reconfiguring a cannon never
            // leaves a previous bubble visible.
            bubbleShadowSprite.transform.rotation = Quaternion.identity;
            ironBubbleAppearance.transform.rotation = Quaternion.identity;
            stickyBubbleAppearance.transform.rotation = Quaternion.identity;
            ironBubbleAppearance.gameObject.SetActive(false);
            stickyBubbleAppearance.gameObject.SetActive(false);
            colorBubbleAppearance.gameObject.SetActive(false);
            switch (miniCannonData.type)
            {
                case MiniCannonConfig.BubbleLoadType.Sticky:
                    stickyBubbleAppearance.gameObject.SetActive(true);
                    break;
                case MiniCannonConfig.BubbleLoadType.Iron:
                    ironBubbleAppearance.gameObject.SetActive(true);
                    break;
                // Colored and Black loads share the color appearance, set up with the stored
                // color.
                case MiniCannonConfig.BubbleLoadType.Colored:
                case MiniCannonConfig.BubbleLoadType.Black:
                    colorBubbleAppearance.gameObject.SetActive(true);
                    colorBubbleAppearance.Setup(miniCannonData.color);
                    break;
                case MiniCannonConfig.BubbleLoadType.None:
                    break;
                default:
                    SBDebug.LogError("Unsupported type for mini cannon: " + miniCannonData.type.ToString());
                    break;
            }
            // Any type other than None, including unsupported ones that only log an error, gets
            // the loaded tag.
            gameObject.tag = miniCannonData.type == MiniCannonConfig.BubbleLoadType.None ? Tags.MINI_CANNON_EMPTY : Tags.MINI_CANNON_LOADED;
        }

        public Coroutine StartRemoveAnimation()
        {
            return StartCoroutine(RemoveAnimation());
        }


        public Coroutine PrepareShoot()
        {
            return StartCoroutine(ShootRoutine());
        }

        public Coroutine StartPrepareExplodeAnimation()
        {
            return StartCoroutine(PreExplosionRoutine());
        }

        public Coroutine Explode()
        {
            return StartCoroutine(ExplosionRoutine());
        }

        private IEnumerator RemoveAnimation()
        {
            yield return TweenFactory.GameplaySequence().SetAutoKill().Insert(0, transform.DOScale(0, 0.6f)).WaitForCompletion();
        }

        private IEnumerator ShootRoutine()
        {
            // The collider is disabled first so the cannon stops reporting collisions once a shot
            // begins.
            colliderHere.enabled = false;
            // Scale punch: up to 1.2 over 0.2 s, then back to 1 over 0.1 s starting at 0.2 s, 0.3
            // s in total before the bubble appearances are hidden.
            yield return TweenFactory.GameplaySequence().SetAutoKill().Insert(0, transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutQuad))
                .Insert(0.2f, transform.DOScale(1, 0.1f).SetEase(Ease.InQuad)).WaitForCompletion();
            ironBubbleAppearance.gameObject.SetActive(false);
            stickyBubbleAppearance.gameObject.SetActive(false);
            colorBubbleAppearance.gameObject.SetActive(false);
        }

        private IEnumerator PreExplosionRoutine()
        {
            // Swells to 1.5 scale over 0.1 s; the explosion sequence later eases it back to 1 over
            // 0.3 s.
            yield return TweenFactory.GameplaySequence().SetAutoKill().Insert(0, transform.DOScale(1.5f, 0.1f).SetEase(Ease.InQuad)).WaitForCompletion();
        }

        private IEnumerator ExplosionRoutine()
        {
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.DYNAMITE_EXPLOSION);
            colliderHere.enabled = false;
            cannonVisuals.SetActive(false);
            bubbleShadowSprite.gameObject.SetActive(false);
            ironBubbleAppearance.gameObject.SetActive(false);
            stickyBubbleAppearance.gameObject.SetActive(false);
            colorBubbleAppearance.gameObject.SetActive(false);
            explosionParticleSystem.Play();
            Sequence explosionSequence = TweenFactory.GameplaySequence().SetAutoKill().Insert(0, transform.DOScale(1, 0.3f).SetEase(Ease.InQuad))
                .InsertCallback(0, () =>
                {
                    explosionPiecesContainer.SetActive(true);
                });
            for (int i = 0; i < explosionPieces.Count; i++)
            {
                SpriteRenderer piece = explosionPieces[i];
                // Each piece moves by twice its offset from the cannon centre: a piece 0.5 units
                // to the right travels 1 more unit and ends 1.5 units out.
                Vector3 direction = piece.transform.position - transform.position;
                explosionSequence.Insert(0, piece.transform.DOMove(direction*2, 0.3f).SetRelative().SetEase(Ease.OutQuad));
                // Random.value lies in 0 to 1, so each piece turns by between -40 and -20 degrees.
                explosionSequence.Insert(0, piece.transform.DOLocalRotate(new Vector3(0, 0, Random.value * 20 - 40), 0.3f).SetRelative().SetEase(Ease.OutQuad));
                // Fades start at 0.3 s, after movement ends, so the sequence lasts 0.4 s.
                explosionSequence.Insert(0.3f, piece.DOFade(0, 0.1f));
            }
            yield return explosionSequence.WaitForCompletion();
            // Also waits for the particle system after the tweens, so the returned coroutine ends
            // only when both are done.
            yield return new WaitForParticleSystem(explosionParticleSystem, true);
        }

        protected void OnCollisionEnter2D(Collision2D other)
        {
            // A loadable object is reported only when it has a GridNodeBehaviour and both data
            // objects exist; otherwise an activating object sends just the cannon data.
            if (TagsHelper.CanBeLoadedInMiniCannon(other.gameObject))
            {
                GridNodeBehaviour gridNode = other.gameObject.GetComponent<GridNodeBehaviour>();
                if (gridNode != null)
                {
                    GridNodeData gridNodeData = gridNode.data;
                    if (data != null && gridNodeData != null)
                    {
                        miniCannonGridNodeCollisionSignal.Dispatch(data, gridNodeData);
                    }
                }
            }
            else if (TagsHelper.CanActivateMiniCannon(other.gameObject))
            {
                if (data != null)
                {
                    miniCannonActivationSignal.Dispatch(data);
                }
            }
        }
    }
}

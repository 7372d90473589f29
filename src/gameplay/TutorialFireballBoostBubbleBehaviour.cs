/*
 * Builds a 0.3s burst for a boost bubble: the bubble fades while growing to 1.5 times, and each
 * shard fades in, moves to twice the local position it has at build time, and fades out over the
 * last 0.1s.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class TutorialFireballBoostBubbleBehaviour : MonoBehaviour {
        public Image bubble;
        public List<Image> shards;

        public Sequence GetExplosionSequence() {
            var sequence = TweenFactory.UISequence()
            .Insert( 0, bubble.DOFade( 0, 0.3f ) )
            .Insert( 0, bubble.transform.DOScale( 1.5f, 0.3f ) );
            foreach (var shard in shards) {
                sequence
                    .Insert( 0, shard.transform.DOLocalMove( shard.transform.localPosition * 2, 0.3f ) )
                    .Insert( 0, shard.DOFade( 0, 0.2f ).From() )
                    .Insert( 0.2f, shard.DOFade( 0, 0.1f ))
                    ;
            }
            return sequence;
        }
    }
}

/*
 * View side of a bouncer; BouncersEngine hands its SpriteRenderer to the removal animation.
 */
using System;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
    public class BouncerBehaviour : DataBehaviour<BouncerData>
    {
        public SpriteRenderer spriteRenderer;
    }
}

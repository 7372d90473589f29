// Stand-in for DOTween's Color2 (DG.Tweening): a pair of colors, tweened together (line renderer start and end colors).
using UnityEngine;

namespace DG.Tweening
{
    public struct Color2
    {
        public Color ca;
        public Color cb;

        public Color2(Color ca, Color cb)
        {
            this.ca = ca;
            this.cb = cb;
        }

        public static Color2 operator +(Color2 c1, Color2 c2)
        {
            return new Color2(c1.ca + c2.ca, c1.cb + c2.cb);
        }

        public static Color2 operator -(Color2 c1, Color2 c2)
        {
            return new Color2(c1.ca - c2.ca, c1.cb - c2.cb);
        }

        public static Color2 operator *(Color2 c1, float f)
        {
            return new Color2(c1.ca * f, c1.cb * f);
        }
    }
}

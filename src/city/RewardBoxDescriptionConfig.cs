/*
 * A scriptable asset holding the top and bottom sprites of a reward box.
 */
using UnityEngine;

namespace fenlevio.city {
    public class RewardBoxDescriptionConfig : ScriptableObject {
        public Sprite boxTopSprite;
        public Sprite boxBottomSprite;
    }
}

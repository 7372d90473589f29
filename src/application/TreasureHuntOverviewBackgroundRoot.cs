/*
 * Scene root for the treasure hunt overview background, holding its theme background and returning
 * false from the base SceneRoot's HasLabelFontsLocalization property.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.application {
public class TreasureHuntOverviewBackgroundRoot : SceneRoot {

    public TreasureHuntThemeBackground background;

    protected override bool HasLabelFontsLocalization {
        get {
            return false;
        }
    }

}

}

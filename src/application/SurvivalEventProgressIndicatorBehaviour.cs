/*
 * Empty component, used only as the type of the progress indicator prefab.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class SurvivalEventProgressIndicatorBehaviour : MonoBehaviour
    {
    }
}

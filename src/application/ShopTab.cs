/*
 * Empty base class for shop tab panels, so tab entries can reference any kind of tab.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class ShopTab : MonoBehaviour
    {
    }
}

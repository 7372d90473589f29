/*
 * Tags a button with a sound category set in the Inspector: none, normal or big.
 */
using UnityEngine;

namespace fenlevio.foundation
{
  public class ButtonSoundBehaviour : MonoBehaviour
  {
    public enum Type { None, Normal, Big }
    public Type type;
  }
}

/*
 * Empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace fenlevio
{

public class AutoTest : MonoBehaviour
{
}
}

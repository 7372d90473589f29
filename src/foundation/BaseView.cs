/*
 * Empty abstract MonoBehaviour used as the common base type for views.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.foundation{
	public abstract class BaseView : MonoBehaviour {

	}
}

/*
 * An empty class whose instances are handed out by a push and handed back to pop that same
 * request.
 */
using UnityEngine;

namespace fenlevio
{
	public class FrameRateToken{
	}
}

/*
 * Holds one chain of link bodies and the joints between neighbouring links.
 */
using UnityEngine;

public class SegmentedConnectionStrand
{
	public Rigidbody2D[] links;
	public Joint2D[] joints;
}

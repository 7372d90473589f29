/*
 * Serializable x, y, z triple that converts to and from Unity's Vector3, creating a new object
 * each time.
 */
using System;
using UnityEngine;

namespace fenlevio.gameplay.config {

	[Serializable]
	public class Vec3 {

		public float x, y, z;

		public static Vec3 FromVector3(Vector3 v) {
			var my = new Vec3();
			my.x = v.x;
			my.y = v.y;
			my.z = v.z;
			return my;
		}

		public Vector3 ToVector3() {
			return new Vector3(x, y, z);
		}

	}

}

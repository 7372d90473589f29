/*
 * Mapping details for an object type: its element type, a dictionary flag and a property map.
 */
using System;
using System.Collections.Generic;

namespace SBJson {
	internal struct ObjectMetadata {
		public Type ElementType;
		public bool IsDictionary;
		public Dictionary<string, PropertyMetadata> Properties;
	}
}

/*
 * Records the element type of an array for JSON mapping.
 */
using System;

namespace SBJson {
	internal struct ArrayMetadata {
		public Type ElementType;
	}
}

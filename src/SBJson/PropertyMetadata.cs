/*
 * Pairs a reflected member with its type for JSON mapping.
 */
using System;
using System.Reflection;

namespace SBJson {
	internal struct PropertyMetadata {
		public MemberInfo Info;
		public Type Type;
	}
}

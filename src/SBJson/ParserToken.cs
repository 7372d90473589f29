/*
 * Internal grammar symbols for the JSON parser, numbered upward in order from 0x10000.
 */
namespace SBJson {
	internal enum ParserToken {
		None = 0x10000,
		Number,
		True,
		False,
		Null,
		CharSeq,
		Char,
		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,
		End,
		Epsilon
	}
}

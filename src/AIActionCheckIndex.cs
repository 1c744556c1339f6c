/*
 * AI action checks: None is 0, then Move, Battle and Rest, with Max (4) as the end marker.
 */
using UnityEngine;

public enum AIActionCheckIndex
{
	None,

	Move,
	Battle,
	Rest,

	Max
}

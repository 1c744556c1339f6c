/*
 * Languages: None is 0, then Korean (1) through Japanese (5), with no Max entry.
 */
using UnityEngine;

public enum LanguageIndex
{
	None,

	Korean,
	English,
	Chinese_ch,
	Chinese_th,
    Japanese,
}

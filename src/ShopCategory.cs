/*
 * Shop categories, from None (0) through Cash (7), with Max at 8.
 */
using UnityEngine;

public enum ShopCategory
{
	None,

	Gold,
	Crystal,
	TrainingToken,
	CleanupToken,
	MasuToken,
	Package,
	Cash,
	
	Max
}

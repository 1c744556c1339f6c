/*
 * Cash products with no None entry: crystal50 is 0, vipticket is 7 and Max is 8.
 */
using UnityEngine;

public enum CashPruductIndex
{
    crystal50,
	crystal120,
    crystal270,
    crystal600,
    crystal2000,
    crystal3600,
    crystal8000,
	vipticket,
	Max,
}

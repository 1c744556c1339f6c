/*
 * Package products with no None entry: vipticket is 0 and Max is 1.
 */
using UnityEngine;

public enum PackagePruductIndex
{
    vipticket,
    Max,
}

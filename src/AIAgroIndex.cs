/*
 * AI aggro criteria: None is 0, then LowHP (1) through NoDebuff (6), with Max at 7.
 */
using UnityEngine;

public enum AIAgroIndex
{
    None,

    LowHP,
    HighHP,
    HighMana,
    ManyTarget,
    CurrTile,
    NoDebuff,

    Max
}

/*
 * AI that only overrides IsDummyAI to return true.
 */
using UnityEngine;

public class StructureAI : BaseAI
{
    public override bool IsDummyAI()
    {
        return true;
    }
}

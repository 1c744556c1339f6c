using UnityEngine;

/// <summary>
/// The Attach variants are separate values from their plain counterparts.
/// </summary>
public enum EffectAttachIndex
{
    None,

    Attacker,
    Defender,
    Weapon,

    AttackerAttach,
    DefenderAttach,
    WeaponAttach
}

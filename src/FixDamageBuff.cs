using UnityEngine;

/// <summary>
/// 임시, 상태 이상 효과를 가지고 있어야만 데미지가 들오가도록 지정.
/// </summary>
public class FixDamageBuff : BuffEffectBase
{
	/// <summary>
	/// Marks the owner as taking damage only while it carries this effect.
	/// </summary>
	public override bool IsFixDamage()
	{
		return true;
	}
}

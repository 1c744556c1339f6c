using UnityEngine;

/// <summary>
/// Kinds of buff; comments give the intended effect.
/// </summary>
public enum BuffType
{
    None,

    AddStatBuff,            // 스텟을 추가해줌 버프
    AddPercentStatBuff,     // 퍼센테이지로 스텟 추가해줌

    /// <summary>
    /// Stays active at all times rather than expiring.
    /// </summary>
    PassiveStatBuff,        // 언제나 돌아다니는 버프  (PassiveMedicine 참고)
    AddBuffAroundUnitByMessageBuff,

    AccumStatByMessageBuff,
    AccumPercentStatByMessageBuff,
    AccumStatBuff,
    AccumPercentStatBuff,
    AddTargetStatByMessageBuff,

    AddHpByMessageBuff,
    AddMpByMessageBuff,
    DontActionBuff,
    AddBuffByMessageBuff,
    RestraintBuff,          // 상극속성

    /// <summary>
    /// Fixed damage, including damage that is sent back.
    /// </summary>
    FixDamageBuff,          // 고정 대미지 (되돌아오는 버프 포함)
    KillInstanceBuff,
    AddStackBuff,
    EssenceBuff,
    InstanceMpTargetStatBuff,   // 타겟의 Mp참조하여 버프
    InstanceHpTargetStatBuff,   // 타겟의 Hp참조하여 버프

    ConfusionBuff, //혼란
    NoDamageBuff, //회피불가,데미지없음,도발만먹는데이버프
    SleepBuff, //수면
    DamageReflectionBuff, //데미지 반사
    ProvocationBuff,            // 도발
    ImmuneProvocationBuff, //도발 면역
    ImmuneStunBuff, //스턴 면역
    ImmunePhysicalBuff, //물리 데미지 면역
    ImmuneMagicalBuff, //마법 데미지 면역
    TimeBombBuff, //시한폭탄
    
    PathFinding,

    Max
}

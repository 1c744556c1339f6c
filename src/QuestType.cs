/*
 * Quest categories, from None (0) through Unit (6), with Max at 7.
 */
using UnityEngine;

public enum QuestType
{
    None,

    MainStory,
    Story,
    Daily,
    Explain,
    Achive,
    Unit,

    Max
}

/*
 * Has the SetData, ShowData and Reset entry points of the quest info panels, all with empty
 * bodies.
 */
using UnityEngine;

public class QuestToolActiveConditionInfo : FFMonoBehaviour
{
    void Start()
    {
    }

    public void SetData(ref QuestScript currData)
    {
    }

    public void ShowData(ref QuestScript data)
    {
    }

    public void Reset()
    {
    }
}

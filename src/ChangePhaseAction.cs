/*
 * Switches the owning quest to the phase named in the XML PhaseName attribute by calling the
 * parent's ChangePhase when the action starts.
 */
using UnityEngine;
using Extensions;
using System.Xml;
/// <summary>
/// <para> 퀘스트의 페이즈를 바꾸는 액션</para>
/// </summary>
public class ChangePhaseAction : QuestAction
{
    
    private string m_changePhaseName;       //바뀔 페이즈 이름

    public ChangePhaseAction()
    {
        
    }
    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        // If PhaseName is absent, the empty string is stored and later passed to ChangePhase
        // unchecked.
        string changePhaseName = string.Empty;

        foreach (XmlAttribute variable in node.Attributes)
        {
            switch (variable.Name)
            {
                case "PhaseName":
                    changePhaseName = variable.Value;
                    break;
                default:
                    Debug.Log(string.Format("Invalid Parse ChangePhase Error! {0}", variable.Name));
                    break;
            }
        }

        SetPhase(changePhaseName);
    }

    public override void StartAction()
    {
        // This action never calls CompleteAction itself; the switch is left entirely to the
        // parent.
        m_parent.ChangePhase(m_changePhaseName);

    }

    public void SetPhase(string phaseName)
    {
        m_changePhaseName = phaseName;
    }
}

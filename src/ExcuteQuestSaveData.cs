/*
 * Serializable record of one quest's progress: its index plus complete and confirm flags, exposed
 * through read-only properties.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class ExcuteQuestSaveData
{
    public bool _complete;
    public bool _confirm;
    public int _questIndex;

    public bool complete { get { return _complete; } }
    public bool confirm { get { return _confirm; } }
    public int questIndex { get { return _questIndex; } }
}

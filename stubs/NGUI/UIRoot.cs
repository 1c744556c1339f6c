// Stand-in for the UI toolkit: marks the root object of a scene's UI.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

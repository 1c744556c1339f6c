// Stand-in for the UI toolkit: a bitmap font that labels are set to.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

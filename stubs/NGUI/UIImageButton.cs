// Stand-in for the UI toolkit: a button that swaps its sprite by state (only referenced as a type).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}

// Stand-in for the UI toolkit: a sprite atlas that sprites are set to.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

/*
 * Camera effect flow steps: Y rotation, target camera and delay, with None at 0 and no Max.
 */
using UnityEngine;

public enum CameraEffectFlowIndex
{
    None,
    RotateY,
    TargetCamera,
    Delay,
}

/*
 * A direction type that adds nothing to DirectionBasic's own behavior.
 */
using UnityEngine;

public class CameraDirection : DirectionBasic
{
}

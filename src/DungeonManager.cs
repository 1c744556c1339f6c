/*
 * Singleton MonoBehaviour: Awake runs the base Awake, then stores this object as the static
 * Instance; Update does nothing.
 */
using UnityEngine;

public class DungeonManager : FFMonoBehaviour {

    private static DungeonManager instance = null;

    public static DungeonManager Instance
    {
        get { return DungeonManager.instance; }
    }



    // Methods

    public override void Awake()
    {
        base.Awake();
        DungeonManager.instance = this;
    }

    void Update()
    {
    }
}

/*
 * Destroys its object once it passes x -2000. A stage also sends "stageDestroyed" and, after a
 * wait of 90, unloads unused assets.
 */
using UnityEngine;

public class RemoveIfTooFar : MonoBehaviour
{
    Transform myTrans;
    public bool isStage;
    static System.Action bgb;

    void Start()
    {
        myTrans = transform;
    }

    void Update()
    {
        if (myTrans.position.x < -2000)
        {
            DestroyImmediate(gameObject);
            if (isStage)
            {
                GameMaster.caller.Call("stageDestroyed");
                PuppetMaster.WaitToDo(() =>
                {
                    Resources.UnloadUnusedAssets();
                },90);
            }
        }
    }
}

/*
 * Creates one entry from modPrefab for each loaded mod and stacks them 115 units apart, so the
 * third mod sits at y -230.
 */
using System;
using UnityEngine;

public class ListOfMods : MonoBehaviour
{

    public GameObject modPrefab;

    void Awake()
    {
        for (int i = -1; ++i < Mod.mods.Count;)
        {
            Mod mod = Mod.mods[i];
            GameObject go = UnityEngine.Object.Instantiate(modPrefab);
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, i * -115, 0);
            go.GetComponent<ModEntry>().Setup(mod);
        }
    }
}

using UnityEngine;

/// <summary>
/// The KO overlay: shown when the ring opponent is knocked out, taken down by the next hit that
/// does not KO.
/// </summary>
public class koScreen : MonoBehaviour
{
    public static koScreen inst;
    public bool shown;

    void Awake()
    {
        inst = this;
        SetChildren(false);
    }

    public void Show()
    {
        shown = true;
        SetChildren(true);
        AudioController.Play("BB3_SFX_KO_Screen");
    }

    public void DestroyMe()
    {
        shown = false;
        SetChildren(false);
    }

    void SetChildren(bool active)
    {
        for (int i = transform.childCount; i-- > 0;)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// One multiplier card of the debrief page (pickpocket, new game, timed double, perma double):
/// Show pops it in.
/// </summary>
public class UIDebriefCard : UIItem
{
    public bool shown;

    public void Show()
    {
        shown = true;
        gameObject.SetActive(true);
        transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        AudioController.Play("BB3_SFX_Debrief_Card");
    }
}

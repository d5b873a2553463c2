/*
 * Money counter refreshed on enable and on each shopUpdated. It refreshes the popTart display,
 * clamps golds on the save between 0 and 5,000,000,000,000,000, and prints the spaced amount,
 * shrinking the text to 0.85 scale from one trillion up.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(tk2dTextMesh))]
public class ShopMoneyField : MonoBehaviour {
    tk2dTextMesh text;
	
	void Awake () {
        text = GetComponent<tk2dTextMesh>();
        Master.caller.Listen("shopUpdated", UpdateMe);
	}
    void UpdateMe()
    {
        FPI.inst.UpdatePopTarts();

        // The clamps write to the save object itself, so an out-of-range balance is corrected, not
        // only shown clamped.
        if ((long)SaveObject.Get<Progress>().golds < 0L)
            SaveObject.Get<Progress>().golds = 0;

        if((long)SaveObject.Get<Progress>().golds > 5000000000000000L) {
            SaveObject.Get<Progress>().golds = 5000000000000000L;
        }

        text.text = UI.spacify((long)SaveObject.Get<Progress>().golds);

        if ((long)SaveObject.Get<Progress>().golds >= 1000000000000L)
        {
            text.scale = new Vector3(0.85f, 0.85f, 0.85f);
        }
        else
        {
            text.scale = new Vector3(1, 1, 1);
        }
    }
    void OnEnable() {
        UpdateMe();
    }
}

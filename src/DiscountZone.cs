/*
 * Lays out one pooled ticket per entry in item.discounts across the discountSpan child's x
 * distance. It first pools the pooled children left from the previous layout.
 */
using UnityEngine;
using System.Collections.Generic;
public class DiscountZone : ShopItemPart {
	float span;
	void Awake () {
		span = this.transform.FindChild ("discountSpan").localPosition.x;
	}
	public override void UpdateMe () {
		base.UpdateMe ();
		foreach (Pooled p in GetComponentsInChildren<Pooled>()) {
			p.Pool ();
		}
		List<float> discounts = item.discounts;
		int i = discounts.Count;
		float tot = i + 1;
		while (i-- > 0) {
			GameObject ticket = Pooled.instantiate ("ui/discountTicket");
			ticket.transform.parent = transform;
			// Tickets sit at even fractions of span. With two discounts, tot is 3, so x is span/3
			// and 2·span/3, and 0.25 shows as "-25%".
			float x = span * (i + 1) / tot;
			ticket.transform.localPosition = new Vector3 (x, 0, (i * .2f));
			ticket.GetComponentInChildren<tk2dTextMesh> ().text = "-"+(discounts[i]*100)+"%";
		}
	}
}

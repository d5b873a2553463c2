/*
 * Fills a row of sprites from a list of item ids, then from kod ids shown with a "_small_KO"
 * variant. Slots past both lists have their renderer hidden. Each shown sprite is shifted so its
 * edge meets the previous sprite's, building rightward, or leftward for items when isAllies is
 * set. getStringFrom maps ids to sprite names, using separate tables for allies and others.
 */
using UnityEngine;
using System.Collections.Generic;
public class DisplayItems : MonoBehaviour {
	public tk2dSprite[] sprites;
	public bool isAllies;
	public void UpdateMe (List<int> allItems, List<int> kod = null) {
		int i = -1;
		float beginP = 0;
		while (++i < sprites.Length) {
			bool first = i == 0;
			tk2dSprite sprite = sprites[i];
			if (i >= allItems.Count) {
				if (kod != null) {
					int koid = i - allItems.Count;
					if (koid < kod.Count) {
						string str = getStringFrom(kod[koid]);
						sprite.SetSprite(str + "_small_KO");
						sprites [i].GetComponent<Renderer> ().enabled = true;
						// KO sprites always chain rightward, putting their left edge at beginP.
						sprite.transform.Translate(beginP - sprite.GetComponent<Renderer>().bounds.min.x, 0, 0);
						beginP = sprite.GetComponent<Renderer>().bounds.max.x;
						continue;
					}
				}
				sprites [i].GetComponent<Renderer> ().enabled = false;
			} else {
				string str = getStringFrom(allItems[i]);
				// Only the first item uses the full-size sprite and keeps its position. Later
				// items use "_small" and are placed against the previous edge.
				sprite.SetSprite(str + (!first?"_small":string.Empty)); 
				sprites [i].GetComponent<Renderer> ().enabled = true;
				if (!first) {
					if (isAllies)
						sprite.transform.Translate(beginP - sprite.GetComponent<Renderer>().bounds.max.x, 0, 0);
					else
						sprite.transform.Translate(beginP - sprite.GetComponent<Renderer>().bounds.min.x, 0, 0);
				}
				if (isAllies)
					beginP = sprite.GetComponent<Renderer>().bounds.min.x;
				else
					beginP = sprite.GetComponent<Renderer>().bounds.max.x;
			}
		}
	}
	string getStringFrom (int item) {
		if (isAllies) {
			switch (item) {
			case 0:
				return "ui_hud_lifebar_burrito";
			case 1:
				return "ui_hud_lifebar_pineapple";
			case 2:
				return "ui_hud_lifebar_pollo";
			case 3:
				return "ui_hud_lifebar_beast";
			}
		} else {
			switch (item) {
			case 0:
				return "ui_hud_lifebar_announcer";
			case 1:
				return "ui_hud_lifebar_bernerds";
			case 3:
				return "ui_hud_lifebar_wizard";
			case 2:
				return "ui_hud_lifebar_bunny";
			case 4:
				return "ui_hud_lifebar_robot";
			case 5:
				return "ui_hud_lifebar_bunny";
			}
		}
		return string.Empty;
	}
	public void ShowLastBoss () {
		// With isAllies false, id 5 maps to ui_hud_lifebar_bunny.
		this.UpdateMe(new List<int> { 5 });
	}
}

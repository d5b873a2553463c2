/*
 * Shows the mission picture over its "_bg" background, clipped so that a progressPercent of 0.4
 * reveals the bottom 40 percent.
 */
using UnityEngine;

public class MissionIconWithProgress : MissionDisplayPart2
{
	private tk2dClippedSprite icon;

	private tk2dSprite bg;

	private void Awake()
	{
        icon = GetComponent<tk2dClippedSprite>();
        bg = transform.GetChild(0).GetComponent<tk2dSprite>();
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (this.icon == null) Awake();
		this.icon.clipTopRight = new Vector2(1f, mission2.progressPercent);
        icon.SetSprite(mission2.picture);
        bg.SetSprite(mission2.picture + "_bg");

    }
}

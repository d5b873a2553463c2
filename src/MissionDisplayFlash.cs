/*
 * Flashes a sprite from opaque to transparent over 0.25 seconds on a progress update that counts
 * as a change, then deactivates it; full updates just hide it.
 */
using DG.Tweening;
using UnityEngine;

public class MissionDisplayFlash : MissionDisplayPart2
{
	private tk2dSprite spr;

	private Tweener twe;

	private float lastProgress;

	private float lastUpdate;

	private void Awake()
	{
		this.spr = base.GetComponent<tk2dSprite>();
        // On the 2x platform the sprite's scale is doubled.
        if(tk2dSystem.CurrentPlatform == "2x")
        {
            spr.scale = spr.scale * 2;
        }
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (this.spr == null) Awake();
		if (!updateProgress)
		{
			this.gameObject.SetActive(false);
			return;
		}
		// Progress must be above zero. By type: aftermath flashes when progress rose, distance
		// when it fell, onUpdate when Times.now moved more than 1 since the last update, timed
		// only on failure, and curSpd never.
		bool flash = mission2.progress > 0f;
		if (flash && mission2.type == "aftermath")
		{
			flash = (this.lastProgress < mission2.progress);
			this.lastProgress = mission2.progress;
		}
		else if (flash && mission2.type == "distance")
		{
			flash = (this.lastProgress > mission2.progress);
			this.lastProgress = mission2.progress;
		}
		else if (flash && mission2.type == "onUpdate")
		{
            float now = SaveObject.Get<Times>().now;
			flash = (now - this.lastUpdate > 1f);
			this.lastUpdate = now;
        }
		else if (flash && mission2.type == "timed")
		{
			flash = mission2.failed;
		}
		else if (flash && mission2.type == "curSpd")
		{
			flash = false;
		}
		if (flash)
		{
			this.gameObject.SetActive(true);
			this.spr.color = new Color(1f, 1f, 1f, 1f);
			if (this.twe != null)
			{
				// A fade that is still running is stopped first, so only one tween drives the
				// color.
				this.twe.Kill(false);
			}
			this.twe = this.spr.DOSpriteColor(new Color(1f, 1f, 1f, 0f), 0.25f).OnComplete(this.CompleteFlash);
		}
	}

	private void CompleteFlash()
	{
		this.gameObject.SetActive(false);
		this.twe = null;
	}
}

/*
 * Shows a popup with how much of the mission is left during progress updates, holds it for 1
 * second, fades it out over 0.35 seconds and then deactivates it. Full updates and accomplished
 * missions hide it.
 */
using DG.Tweening;
using UnityEngine;

public class MissionPopLeft : MissionDisplayPart2
{
	private tk2dTextMesh text;

	private Tweener twe;

	private Color initialColor;

	private float lastProgress;

    private void Awake()
	{
		this.text = base.GetComponent<tk2dTextMesh>();
		this.initialColor = this.text.color;
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (this.text == null) Awake();
		if (!updateProgress)
		{
			this.gameObject.SetActive(false);
			return;
		}
        if(mission2.data.state == Mission2State.accomplished)
        {
            this.gameObject.SetActive(false);
            return;
        }
		// aftermath shows only when progress rose; timed always shows; onUpdate shows above 1
		// percent while active; other types show on any positive progress.
		bool show = mission2.progress > 0f;
		if (show && mission2.type == "aftermath")
		{
			show = (this.lastProgress < mission2.progress);
			this.lastProgress = mission2.progress;
		}
		else if(mission2.type == "timed")
		{
			show = true;
		}
        else if(mission2.type == "onUpdate")
        {
			show = mission2.progressPercent > .01f && mission2.active;
        }
		if (show)
		{
			// The amount left is rounded up, so 2.1 shows as 3; timed missions show their current
			// time truncated. Only counts from 1 to 99 are displayed.
			int count = Mathf.CeilToInt(mission2.amountLeft);
            if(mission2.type == "timed")
            {
                count = (int)((TimedMission2)mission2).currentTime;
            }
			if (count < 100 && count > 0)
			{
				this.gameObject.SetActive(true);
				this.text.color = this.initialColor;
				this.text.text = count.ToString();
				if (this.twe != null)
				{
					this.twe.Kill(false);
				}
				// The fade targets the initial color at zero alpha, so the hue is kept; the
				// 1-second delay is the hold time.
				this.twe = this.text.DOSpriteColor(new Color(this.initialColor.r, this.initialColor.g, this.initialColor.b, 0f), 0.35f).SetDelay(1f).OnComplete(this.CompleteFlash);
			}
		}
	}

	private void CompleteFlash()
	{
		this.gameObject.SetActive(false);
		this.twe = null;
	}
}

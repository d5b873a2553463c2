/*
 * On full updates, sets the sprite to the mission picture, or to its "_bg" variant when empty is
 * set. Progress updates are ignored, and a missing sprite logs a warning.
 */
using UnityEngine;

public class MissionDisplayPicture : MissionDisplayPart2
{
	private tk2dBaseSprite spr;

	public bool empty;

	private void Awake()
	{
        spr = GetComponent<tk2dBaseSprite>();
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (updateProgress)
		{
			return;
		}
		if (spr == null)
		{
			Awake();
		}
		try
		{
			spr.SetSprite(mission2.picture + (empty ? "_bg" : string.Empty));
		}
		catch
		{
			UnityEngine.Debug.LogWarning(mission2.picture + " sprite definition not found");
		}
	}
}

using UnityEngine;
using Xunit;

public class CameraTests {
	[Fact]
	public void TheCameraEasesInOnTheHeroLocksAndFramesHimBetweenFloorAndSkyAndShortOfABlockingDoor() {
		Engine.Reset();
		RunKit.Start();
		Cameraman cm = Cameraman.inst;
		MainChar hero = MainChar.instance;
		Transform cam = cm.transform;
		// The hero is framed at 600,400 of 1920x1080: 400 px from the left of this 1280-wide screen,
		// so the camera's spot is 360 right of him. It starts where the scene put it and eases in.
		float gap = hero.x + 360 - cam.position.x;
		Engine.Step();
		Assert.InRange(hero.x + 360 - cam.position.x, gap * 0.9f, gap);
		Assert.True(RunKit.StepUntil(() => cm.curUpdate == cm.update, 48));
		Assert.Equal(400, cm.cam.WorldToScreenPoint(hero.transform.position).x, 0);

		// A weak hero flies at the first door: the camera keeps him on screen and stops 200 short of
		// the door that blocks him.
		RunKit.Launch();
		GameHelper.instance.distance = 15000 - 1500;
		GameHelper.instance.generalSpeed = 20;
		Assert.True(RunKit.StepUntil(() => {
			Assert.InRange(cm.cam.WorldToScreenPoint(hero.transform.position).y, 50, 670);
			return hero.stuck;
		}, 300));
		Engine.Step(10);
		Assert.Equal(Door.inst.transform.position.x - 200, cam.position.x, 1);

		// On the ground the floor holds the camera up; high up the sky caps it at maxY + 700.
		hero.y = hero.floorY;
		Engine.Step(10);
		Assert.Equal(cm.calculatedLowerLimit, cam.position.y, 1);
		hero.y = 2900;
		Engine.Step(10);
		Assert.Equal(cm.maxY + 700, cam.position.y, 1);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void TheRingBackdropIsAnchoredToTheScreensLeftEdge() {
		Engine.Reset();
		RunKit.Start();
		// The scene has it at -1100; the view is 1920 wide around the camera at 0, and the offset of
		// -20 px is 30 units on this 1280-wide screen.
		Assert.Equal(-990, GameObject.Find("hill0").transform.localPosition.x, 1);
	}
}

/*
 * After the first start no loader object is left, but its loaded flag is set. One run later there
 * is exactly one audio controller, one cameraman and one Gameplay transform, and still no loader.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadAudioControllerTests
{
    [Fact]
    public void TheGameplaySceneLoadsTheAudioControllerOnceAndTheOldSceneUnloadsOnTheNextRun()
    {
        Engine.Reset();
        RunKit.Start();
        Assert.Empty(Object.FindObjectsOfType<LoadAudioController>());
        Assert.True(LoadAudioController.loaded);

        Assert.True(RunKit.PlayUntilShop());
        Engine.Step(2);
        Assert.Single(Object.FindObjectsOfType<AudioController>());
        Assert.Single(Object.FindObjectsOfType<Cameraman>());
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Gameplay");
        Assert.Empty(Object.FindObjectsOfType<LoadAudioController>());
    }
}

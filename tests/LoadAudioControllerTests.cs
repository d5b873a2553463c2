using System.Linq;
using UnityEngine;
using Xunit;

public class LoadAudioControllerTests
{
    static int AudioControllers()
    {
        return Object.FindObjectsOfType<Transform>().Count(t => t.name == "AudioController(Clone)");
    }

    [Fact]
    public void LoadAudioControllerLoadsTheAudioControllerOncePerRunOfTheProgram()
    {
        Engine.Reset();
        Engine.AddPrefab("AudioController");
        new GameObject("loader").AddComponent<LoadAudioController>();
        new GameObject("loader").AddComponent<LoadAudioController>();
        Engine.Step();
        new GameObject("loader in the next scene").AddComponent<LoadAudioController>();
        Engine.Step();

        Assert.Equal(1, AudioControllers());
        Assert.Empty(Object.FindObjectsOfType<LoadAudioController>());

        Engine.Reset(Application.persistentDataPath);
        Engine.AddPrefab("AudioController");
        new GameObject("loader").AddComponent<LoadAudioController>();
        Engine.Step();

        Assert.Equal(1, AudioControllers());
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level's timeline: each event is spawned ahead of the hero so it reaches him when the
/// run's distance reaches its time; a door gets the strength and cash of its step, a level item
/// (prefab "levelEvents/" + type) its id, unless it was already caught. The step advances at each
/// door's middle (changeStep); numDoors counts the doors broken this run.
/// </summary>
public class LevelEventMonitor
{
    public static int numDoors;
    const float spawnAhead = 3000f;

    List<LevelEvent> events;
    int next;

    public void start(List<LevelEvent> events)
    {
        this.events = events;
        next = 0;
        numDoors = 0;
    }

    internal void update()
    {
        var gh = GameHelper.instance;
        while (events != null && next < events.Count && events[next].time - gh.distance < spawnAhead)
        {
            Spawn(events[next++]);
        }
    }

    void Spawn(LevelEvent e)
    {
        var gh = GameHelper.instance;
        var pos = MainChar.instance.transform.position + new Vector3(e.time - gh.distance, 0, 0);
        if (e.type == "door")
        {
            int step = Mathf.Min(gh.currentStep, Level1.doorForce.Length - 1);
            var door = Puppet.instantiate("Doors/Door" + Mathf.Min(gh.currentStep + 1, 6), new Vector3(pos.x, 0, 0));
            door.transform.parent = gh.levelContainer;
            var d = door.GetComponent<Door>();
            d.forceToHave = Level1.doorForce[step];
            d.money = Level1.doorMoney[step];
            return;
        }
        if (SaveObject.Get<Progress>().listOfCaughtSpecials.Contains(e.id))
        {
            return;
        }
        if (e.type == "Bag" && gh.riftLevel > 0 && SaveObject.Get<Progress>().lastBossHealth > 0)
        {
            // In a rift the last boss stands at the bag until it is beaten.
            Puppet.instantiate("enemies/LastBoss", pos, gh.levelContainer);
        }
        var item = Puppet.instantiate("levelEvents/" + e.type, new Vector3(pos.x, MainChar.instance.floorY + 200, pos.z));
        item.transform.parent = gh.levelContainer;
        var lei = item.GetComponent<LevelEventItem>();
        if (lei != null)
        {
            lei.id = e.id;
        }
    }

    /// <summary>
    /// step -1 moves to the next step; the spawns of the new step begin.
    /// </summary>
    public void changeStep(int step, float distance)
    {
        var gh = GameHelper.instance;
        gh.currentStep = step < 0 ? gh.currentStep + 1 : step;
        SaveObject.Get<Progress>().lastStep = Mathf.Max(SaveObject.Get<Progress>().lastStep, gh.currentStep);
        if (gh.spawnerBasic != null)
        {
            gh.BeginSpawn(gh.currentStep, gh.spawnDistance);
        }
    }

    /// <summary>
    /// A rift replays the level's doors from distance 0, and ends at the level's bag.
    /// </summary>
    public void ChangeRift(int level)
    {
        events = GameHelper.instance.currentLevel.events.FindAll(e => e.type == "door" || e.type == "Bag");
        next = 0;
    }
}

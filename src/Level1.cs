using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The default level: doors come further apart at every step (the
/// distance bar of DistanceLine spans door to door), the level items sit within the first three doors
/// and the debrief's unlocks (UnlockSomethingLevelEvent, named after their event) between the later ones,
/// each step's gummies pay a little more and come with more flyers and cops (walker health and
/// cake share are not read, so they are left at 0), and every step has a cash bag in its
/// door, the first also a bomb and a chest piece (CakePartManager reads doorAssets per step).
/// </summary>
public class Level1 : BasicLevel
{
    /// <summary>
    /// Force needed to break the door of each step (balance: 30, 35, then 40), and the cash it pays.
    /// </summary>
    public static float[] doorForce = { 30, 35, 40, 40, 40, 40, 40, 40, 40, 40 };
    public static float[] doorMoney = { 100, 250, 500, 1000, 2000, 4000, 8000, 16000, 32000, 64000 };

    protected override void setTimeline()
    {
        events = new List<LevelEvent>();
        // Balance: the doors at 150, 400, 700, 1050, 1450, 1900, 2400, 2950, 3550 and 4200 m.
        float[] doors = { 15000, 40000, 70000, 105000, 145000, 190000, 240000, 295000, 355000, 420000 };
        for (int i = 0; i < doors.Length; i++)
        {
            events.Add(new LevelEvent("door", doors[i]));
        }
        events.Insert(2, new LevelEvent("ThirdDoorPassed", 60000, 1));
        // The other level items, ids 2 to 14, at 30, 60, 90 and 120 m before the first door and
        // every 20 m from 180 to 340 m before the second (the distance counts 100 a metre).
        string[] items = { "UnlockStrength", "UnlockCopControl", "RatingFlowBeginning", "UnlockLuck", "UnlockLuckyGummy", "GiveChest", "UnlockPinata", "Pineapple", "UnlockCakeCarver", "RewardPinata", "UnlockCorruptedCop", "UnlockLuchadorSwap", "Pollo" };
        for (int i = 0; i < items.Length; i++)
        {
            events.Add(new LevelEvent(items[i], i < 4 ? 3000 * (i + 1) : 18000 + 2000 * (i - 4), i + 2));
        }
        // The debrief's unlocks, ids 15 to 19: the rating flow at 550 and 1250 m, the recipe book at
        // 2150 m, the glitch shop at 3250 m and time travel at 3900 m, before the last door.
        string[] unlocks = { "RatingUnlock", "RatingUnlock2", "ThisIsRecipe", "UnlockGlitchShopPoint04", "Unlock2038" };
        float[] unlockAt = { 55000, 125000, 215000, 325000, 390000 };
        for (int i = 0; i < unlocks.Length; i++)
        {
            events.Add(new LevelEvent(unlocks[i], unlockAt[i], 15 + i));
        }
        events.Sort((a, b) => a.time.CompareTo(b.time));
        SpawnInfos = new SpawnInfoVO[10];
        for (int i = 0; i < 10; i++)
        {
            SpawnInfos[i] = new SpawnInfoVO(riftStage: i, BonusWalker: 10 + 5 * i, healthWalker: 0, percentFlyer: 0.15f + 0.02f * i, percentCop: 0.02f * i, percentCake: 0, overallWeight: new[] { 60f, 30f, 10f });
        }
        // The special gummies: a try every min to max of special spawn distance (33 a frame out of
        // doors, so 3300 is 100 frames), the chance of a try, the height above the ground from low to
        // high (0 is on the ground). The cash and explosive ones come as often as in the rift; a hot pepper is
        // tried every 3000 to 6000 and a honey pot every 4000 to 8000, one try in two spawning; a bonus
        // barrel (100 to 600 high) every 2000 to 4000, three tries in five spawning.
        specialSpawns = new SpecialSpawner[]
        {
            new SpecialSpawner("enemies/01_base/cashFlying", new Vector2(SpawnStats.cashFlyer.minSpawn, SpawnStats.cashFlyer.maxSpawn), new Vector2(225, 1500), SpawnStats.cashFlyer.percentSpawn, 0, -1, "bonus"),
            new SpecialSpawner("enemies/01_base/explosiveFlying", new Vector2(SpawnStats.explosiveFlyer.minSpawn, SpawnStats.explosiveFlyer.maxSpawn), new Vector2(225, 1200), SpawnStats.explosiveFlyer.percentSpawn, 0, -1, "spdBoost"),
            new SpecialSpawner("enemies/01_base/cashWalker", new Vector2(SpawnStats.cashWalker.minSpawn, SpawnStats.cashWalker.maxSpawn), new Vector2(), SpawnStats.cashWalker.percentSpawn, 0, -1, "bonus"),
            new SpecialSpawner("enemies/01_base/explosiveWalker", new Vector2(SpawnStats.explosiveWalker.minSpawn, SpawnStats.explosiveWalker.maxSpawn), new Vector2(), SpawnStats.explosiveWalker.percentSpawn, 0, -1, "spdBoost"),
            new SpecialSpawner("enemies/HotPepper", new Vector2(3000, 6000), new Vector2(), 0.5f, 0, -1, "miniGame1"),
            new SpecialSpawner("enemies/HoneyPot", new Vector2(4000, 8000), new Vector2(0, 400), 0.5f, 0, -1, "soRare"),
            new SpecialSpawner("enemies/BarrelForBonus", new Vector2(2000, 4000), new Vector2(100, 600), 0.6f, 0, -1, "spdBoost"),
        };
        // Asset 0 is "Doors/DoorBomb", 1 "Doors/DoorCash", 2 "Doors/DoorChestPiece"
        // (CakePartManager.assetLookup): each door holds a cash bag, the first shows all three.
        doorAssets = new DoorAsset[10][];
        for (int i = 0; i < 10; i++)
        {
            doorAssets[i] = i == 0
                ? new DoorAsset[] { new DoorAsset(1, new Vector2(0.2f, 0.2f), new Vector2(0.4f, 0.8f)), new DoorAsset(0, new Vector2(0.4f, 0.2f), new Vector2(0.6f, 0.8f)), new DoorAsset(2, new Vector2(0.6f, 0.2f), new Vector2(0.8f, 0.8f)) }
                : new DoorAsset[] { new DoorAsset(1, new Vector2(0.2f, 0.2f), new Vector2(0.8f, 0.8f)) };
        }
        // The level's end, right past the last door: the bag at 4220 m, then the portal it opens at 4240 m.
        events.Add(new LevelEvent("Bag", 422000));
        events.Add(new LevelEvent("Portal", 424000));
        totalTime = 0;
    }
}

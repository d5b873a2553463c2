using UnityEngine;

/// <summary>
/// Spawns the run's gummies ahead of the hero as GameHelper.spawnDistance grows: basic gummies
/// from the step's SpawnInfoVO (one, two or three by overallWeight; flyers and cops by their
/// shares) and the level's special spawns as specialSpawnDistance grows. The basic gummies come
/// one group per 250 of spawnDistance (about every 10 frames at speed 60), 2200 ahead of
/// the hero, flyers 200-1200 above the ground.
/// </summary>
public class NormalSpawner
{
    /// <summary>
    /// Chance of a basic spawn; the tutorial sets it to 0 until Begin2.
    /// </summary>
    public static float percentOne = 1f;
    const float gap = 250f;
    const float ahead = 2200f;

    SpawnInfoVO info;
    float nextSpawn;
    bool specials;

    public void beginSpawn(SpawnInfoVO info, float startDistance)
    {
        this.info = info;
        nextSpawn = startDistance;
    }

    public void BeginSpecialSpawns()
    {
        specials = true;
        var list = GameHelper.instance.currentLevel.specialSpawns;
        for (int i = 0; list != null && i < list.Length; i++)
        {
            list[i].nextSpawn = GameHelper.instance.specialSpawnDistance + Random.Range(list[i].spawnRange.x, list[i].spawnRange.y);
        }
    }

    public void Begin2()
    {
        percentOne = 1f;
        BeginSpecialSpawns();
    }

    internal void update()
    {
        var gh = GameHelper.instance;
        if (info != null && gh.spawnDistance >= nextSpawn)
        {
            nextSpawn = Mathf.Max(nextSpawn + gap, gh.spawnDistance - gap);
            if (!MainChar.instance.inDoorMode && Random.value < percentOne)
            {
                SpawnGroup();
            }
        }
        var list = gh.currentLevel.specialSpawns;
        for (int i = 0; specials && list != null && i < list.Length; i++)
        {
            var s = list[i];
            if (gh.specialSpawnDistance < s.nextSpawn || gh.distance < s.startDistance || (s.endDistance >= 0 && gh.distance > s.endDistance))
            {
                continue;
            }
            s.nextSpawn = gh.specialSpawnDistance + Random.Range(s.spawnRange.x, s.spawnRange.y);
            if (Random.value < s.percent)
            {
                Spawn(Puppet.instantiate(s.prefab), new Vector2(0, Random.Range(s.heightRange.x, s.heightRange.y)), 0);
            }
        }
    }

    void SpawnGroup()
    {
        float r = Random.value * (info.overallWeight[0] + info.overallWeight[1] + info.overallWeight[2]);
        int n = r < info.overallWeight[0] ? 1 : r < info.overallWeight[0] + info.overallWeight[1] ? 2 : 3;
        for (int i = 0; i < n; i++)
        {
            float kind = Random.value;
            string prefab = "enemies/01_base/basic1";
            float height = 0;
            if (kind < info.percentCop)
            {
                prefab = "enemies/01_base/police";
            }
            else if (kind < info.percentCop + info.percentFlyer)
            {
                prefab = "enemies/01_base/flyingBasic1";
                height = Random.Range(200f, 1200f);
            }
            var go = Puppet.instantiate(prefab);
            var enemy = go.GetComponent<BasicEnemy>();
            if (enemy != null)
            {
                enemy.isFlying = height > 0;
                enemy.isPolice = prefab.EndsWith("police");
                enemy.specialEffect = enemy.isPolice ? SpecialEnemyType.police : SpecialEnemyType.none;
                enemy.cashToGive = info.BonusWalker;
            }
            Spawn(go, new Vector2(150f * i, height), 0);
        }
    }

    /// <summary>
    /// Places a spawned object ahead of the hero, on the ground plus pos.y, in the level container
    /// so it scrolls with the world.
    /// </summary>
    public void Spawn(GameObject go, Vector2 pos, float zOffset)
    {
        var hero = MainChar.instance;
        go.transform.parent = GameHelper.instance.levelContainer;
        go.transform.position = new Vector3(hero.transform.position.x + ahead + pos.x, hero.floorY + pos.y, hero.transform.position.z + zOffset);
    }
}

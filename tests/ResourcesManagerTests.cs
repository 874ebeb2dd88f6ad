/*
 * Checks ResourcesManager's per-key caches of loaded assets. The constructor resets the engine,
 * empties Resources.Absent and destroys the manager singleton, so each test begins with a new
 * manager; Dispose empties Absent again. Paths listed in Absent load as null, which shows whether
 * the manager reads its cache or loads again.
 */
using UnityEngine;
using Xunit;

public class ResourcesManagerTests : System.IDisposable
{
    public ResourcesManagerTests()
    {
        Engine.Reset();
        Resources.Absent.Clear();
        ResourcesManager.GetInst().Destroy();
    }

    public void Dispose() { Resources.Absent.Clear(); }

    [Fact]
    public void EachLoaderLoadsOnceAndCachesPerKey()
    {
        ResourcesManager manager = ResourcesManager.GetInst();
        Object monster = manager.GetMonsterResources("3");
        Assert.NotNull(monster);
        Assert.Same(monster, manager.GetMonsterResources("3"));
        // Monster entries are keyed with the Monster_ prefix.
        Assert.True(manager.GetMonsterMap().ContainsKey("Monster_3"));
        Assert.NotSame(monster, manager.GetMonsterResources("4"));
        Assert.Same(manager.GetUIResources("Guide_1"), manager.GetUIResources("Guide_1"));
        Assert.Same(manager.GetCharacterResources("Man"), manager.GetCharacterMap()["Man"]);
        // Item and buff boxes share one map, kept apart by their prefixes.
        Assert.NotSame(manager.GetItemBoxResources("2"), manager.GetBuffBoxResources("2"));
        Assert.True(manager.GetBoxMap().ContainsKey("ItemBoxObj_2") && manager.GetBoxMap().ContainsKey("BuffBoxObj_2"));
    }

    [Fact]
    public void MissingResourceCachesNullUntilClear()
    {
        ResourcesManager manager = ResourcesManager.GetInst();
        // A null load is cached too: removing the path from Absent changes nothing until
        // ClearResourcesMap empties the maps.
        Resources.Absent.Add("UI/Guide_9");
        Assert.Null(manager.GetUIResources("Guide_9"));
        Resources.Absent.Clear();
        Assert.Null(manager.GetUIResources("Guide_9"));
        manager.ClearResourcesMap();
        Assert.NotNull(manager.GetUIResources("Guide_9"));
    }

    [Fact]
    public void MissileAndBotLoadPrefixedPaths()
    {
        ResourcesManager manager = ResourcesManager.GetInst();
        // Missiles load under Obj/Missile/Missile_ and bots under Bot/Bot_, so marking those exact
        // paths absent makes only those ids null.
        Resources.Absent.Add("Obj/Missile/Missile_5");
        Resources.Absent.Add("Bot/Bot_3");
        Assert.Null(manager.GetMissileResources("5"));
        Assert.Null(manager.GetBotResources("3"));
        Assert.NotNull(manager.GetMissileResources("6"));
    }

    [Fact]
    public void MapPieceIsCachedPerThema()
    {
        ResourcesManager manager = ResourcesManager.GetInst();
        Object piece = manager.GetMapPieceResources("Thema1", "Piece_1");
        Assert.Same(piece, manager.GetMapPieceResources("Thema1", "Piece_1"));
        // The map-piece key joins thema and piece with a slash, so the same piece in another thema
        // is a separate entry.
        Assert.NotSame(piece, manager.GetMapPieceResources("Thema2", "Piece_1"));
        Assert.True(manager.GetMapPieceMap().ContainsKey("Thema2/Piece_1"));
    }
}

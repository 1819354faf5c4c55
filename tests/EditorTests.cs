/*
 * Tests of the level-editing scripts. Each test loads a level through Play's Level, calls the
 * tile, enemy-route, locking and sorting scripts directly, and checks the objects, recorded names,
 * gizmo lines and positions they leave. The last test flips Host.editMode around one step, so that
 * only scripts marked [ExecuteInEditMode] run, then restores it because the flag is static and
 * shared by all tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : Play
{
    [Fact]
    public void SetTilesPutThingsOnTilesAndRecordThem()
    {
        Level(4);
        tileProperties tile = Get<tileProperties>("tile_2_2");
        tile.SetWallTile();
        // Host.objects lists objects in creation order, so the wall just placed is taken as the
        // last one.
        GameObject wall = (GameObject) Host.objects.Last();
        Assert.Same(tile.gameObject, ((productInfo) wall.GetComponent("productInfo")).tile);
        Assert.Equal("Wall", ((productInfo) wall.GetComponent("productInfo")).originalName);
        Get<tileProperties>("tile_2_4").SetPlayerTile();
        At("tile_2_4");
        Assert.Single(Host.objects, o => o.name == "Player");
        Get<tileProperties>("tile_6_4").SetExitHomeTile();
        Assert.Equal(Pos("tile_6_4").y + 0.3f, Pos("ExitHome").y, 4);
        foreach (string name in new[] { "tile_2_2", "tile_3_2", "tile_5_2" })
        {
            Get<tileProperties>(name).SetTeleportTile();
        }
        Assert.Equal(1, Find("AllTeleports").transform.childCount);
        Assert.NotNull(Find("AllTeleports").transform.FindChild("Teleport1"));
        Assert.Equal(3, Find("AllStars").transform.childCount);
        Get<tileProperties>("tile_3_2").SetStarTile();
        Assert.Equal(1, Find("AllStars").transform.childCount);
        Get<tileProperties>("tile_5_2").SetTrapTile();
        Assert.Equal(1, Find("AllTraps").transform.childCount);
        Get<tileProperties>("tile_5_2").SetTrapButtonTile();
        Get<tileProperties>("tile_6_2").SetTrapButtonTile();
        Assert.Single(Host.objects, o => o.name == "TrapButtonTile");
        Get<tileProperties>("tile_3_2").SetEnemy01Tile();
        Assert.Equal("tile_3_2", Get<enemyProp>("Enemy01").movingLog);
        // Send and Advance log lines starting with Error when a message or coroutine throws, so
        // this checks that one frame ran without exceptions.
        Host.step();
        Assert.DoesNotContain(log, line => line.StartsWith("Error"));
    }

    [Fact]
    public void EnemyRouteEditingAndGuideLines()
    {
        Level(3);
        enemyProp enemy = Get<enemyProp>("Enemy01");
        Assert.Equal("tile_7_2:tile_7_4", enemy.movingLog);
        enemy.AddObjectMoveList(Find("tile_1_2"));
        Assert.Equal("tile_7_2:tile_7_4:tile_1_2", enemy.movingLog);
        Host.drawGizmos();
        // Three route tiles give three lines, the last one closing the loop from tile_1_2 back to
        // the first tile.
        Assert.Equal(3, Host.gizmoLines.Count);
        Assert.Equal(Pos("tile_1_2"), (Vector2) Host.gizmoLines[2].from);
        Assert.Equal(Pos("tile_7_2"), (Vector2) Host.gizmoLines[2].to);
        enemy.RemoveObjectMoveList(Find("tile_7_4"));
        Assert.Equal("tile_7_2:tile_1_2", enemy.movingLog);
        enemy.AddObjectMoveList(Find("tile_1_2"));
        enemy.AddObjectMoveList(Find("tile_7_4"));
        // The assert below shows that no tile_1_2 entry is left after this single removal.
        enemy.RemoveObjectMoveList(Find("tile_1_2"));
        Assert.Equal("tile_7_2:tile_7_4", enemy.movingLog);
        // The first entry survives clearing.
        enemy.clearMoveList();
        Assert.Equal("tile_7_2", enemy.movingLog);
        enemy.movingLog = "";
        enemy.AddObjectMoveList(Find("tile_7_4"));
        Assert.Equal("tile_7_4", enemy.movingLog);
    }

    [Fact]
    public void LockTransformsPinsWhileEditingAndSortingOrderMeshSetsOrder()
    {
        Level(4);
        GameObject pinned = Scenes.Obj("pinned", null, 1, 1, "lockTransforms", "Renderer", "SortingOrderMesh");
        ((lockTransforms) pinned.GetComponent("lockTransforms")).lockPos = new Vector2(2, 3);
        // Outside edit mode lockPos is not applied, so the object stays where it was made.
        Host.step();
        Assert.Equal(new Vector2(1, 1), Pos("pinned"));
        Assert.Equal(250, pinned.renderer.sortingOrder);
        Host.editMode = true;
        Host.step();
        Host.editMode = false;
        Assert.Equal(new Vector2(2, 3), Pos("pinned"));
    }
}

/*
 * Checks tile painting and movement over chunked tilemaps, once by running the TileMap scene and
 * printing its grid, and otherwise in this process. StartTileMap points the loader at a fresh data
 * copy, registers and loads the scene, and comes first in each in-process test. Painted builds a
 * standalone region with two tilemap layers and fills one unit over an area. Cells print as
 * (x,y)=tile.
 */
using System.Linq;
using General;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class TileMapTests
{
    static void StartTileMap()
    {
        FileLoader.GData.mainPath = new Game().Data + "/";
        Program.Register();
        Game.InProcess(() => { Engine.Load("TileMap"); Engine.Update(); });
    }

    static string Show(string path) => Game.InProcess(() => Engine.Command("show " + path)).Trim();

    [Fact]
    public void StartLoadsTheTileUnitsAndPaintsTheTestRegion()
    {
        string output = new Game().Run("TileMap", "show Grid");
        Assert.Contains("Grid/Layer0 cells=12 (5,5)=water (5,6)=water (6,5)=water (6,6)=water (7,5)=water (7,6)=water " +
            "(16,19)=stone_floor (17,19)=stone_floor (18,19)=stone_floor (19,19)=stone_floor (20,19)=stone_floor (20,20)=well\n", output);
        Assert.Contains("Grid/Layer1 cells=0\n", output);

        StartTileMap();
        TileUnit unit = GameDataSpace.GetUnit("StoneFloor");
        Assert.Same(unit, GameDataSpace.GetUnit(unit.Id));
        Assert.Equal("Stone floor", unit.NamePublic);
        Assert.Equal("stone_floor", unit.tile.name);
        Assert.Equal(1.2f, unit.Speed);
    }

    [Fact]
    public void SetUnitPaintsAcrossChunkBordersAndTakesCellsOver()
    {
        StartTileMap();
        // The corners come in reversed order yet cover x 19 to 21 and y 19 to 20, across the chunk
        // border at x 20; six water cells replace three old ones, so 12 cells become 15.
        GeneralSys.SetUnit("Water", new Vector3Int(21, 20, 0), new Vector3Int(19, 19, 0));
        Assert.Equal("Grid/Layer0 cells=15 (5,5)=water (5,6)=water (6,5)=water (6,6)=water (7,5)=water (7,6)=water " +
            "(16,19)=stone_floor (17,19)=stone_floor (18,19)=stone_floor (19,19)=water (19,20)=water (20,19)=water (20,20)=water (21,19)=water (21,20)=water",
            Show("Grid/Layer0"));
    }

    static Region Painted(string name, string unit, int[] area)
    {
        // Layers 0 and 1 are tilemaps named name and name plus 1, which is what Show reads for
        // each layer.
        var region = new Region(name, null, GeneralSys.ChunkSize) { Map = new[] { new GameObject(name).AddComponent<Tilemap>(), new GameObject(name + "1").AddComponent<Tilemap>() } };
        region.Chanker(unit, area, 0, 0);
        return region;
    }

    [Fact]
    public void ClearTileEmptiesCellsAndDropsUnitsLeftWithNone()
    {
        StartTileMap();
        // Well fills the single cell (20,2); the water area then covers x 18 to 21 and y 2 to 3,
        // leaving Well with no cells.
        Region region = Painted("Cleared", "Well", new[] { 20, 2, 20, 2 });
        region.Chanker("Water", new[] { 18, 2, 21, 3 }, 0, 0);
        Chunk chunk = region.chunks[region.GetChunk(new Vector3Int(1, 0, 0))];
        chunk.SetTile(new TileUnit { Id = 9, Name = "Bridge", Layer = 1, tile = GameDataSpace.GetUnit("Well").tile }, new[] { 2 }, 0);
        // Cell indices within a chunk are local x times 20 plus local y, so in chunk (1,0) index 2
        // is (20,2) and index 23 is (21,3); the water left there sits at 3 and 22.
        chunk.ClearTile(0, new[] { 23 });
        chunk.ClearTile(0, new[] { 2 });
        Assert.Equal(new[] { "Water", "Bridge" }, chunk.GetUnits().Select(u => u.Unit.Name));
        Assert.Equal(new[] { 3, 22 }, chunk.GetUnits()[0].GetPosition());
        Assert.Equal("Cleared cells=6 (18,2)=water (18,3)=water (19,2)=water (19,3)=water (20,3)=water (21,2)=water", Show("Cleared"));
        chunk.ClearTile(1, new[] { 2 });
        Assert.Equal(new[] { "Water" }, chunk.GetUnits().Select(u => u.Unit.Name));
        Assert.Equal("Cleared1 cells=0", Show("Cleared1"));
    }

    [Fact]
    public void MainCharterStepsWithinAChunkIntoItsNeighbourAndThroughATeleportLink()
    {
        StartTileMap();
        Region region = Painted("Walk", "Water", new[] { 0, 0, 20, 0 });
        Region cave = Painted("Cave2", "Water", new[] { 60, 60, 60, 60 });
        var charter = new MainCharter { region = region, chunk = region.chunks[0], Body = new GameObject("Body").transform };
        charter.Start();
        // Direction 3 adds one to y, 2 steps right into the next chunk at local x 0, and 0 steps
        // back; the body sits at chunk times 20 plus point.
        charter.simpleUpDate(3);
        Assert.Equal((0f, 1f), (charter.Body.position.x, charter.Body.position.y));
        charter.point = new Vector3Int(19, 1, 0);
        charter.simpleUpDate(2);
        Assert.Equal((new Vector3Int(0, 1, 0), new Vector3Int(1, 0, 0)), (charter.point, charter.chunk.Position));
        Assert.Equal((20f, 1f), (charter.Body.position.x, charter.Body.position.y));
        charter.simpleUpDate(0);
        Assert.Equal((new Vector3Int(19, 1, 0), new Vector3Int(0, 0, 0)), (charter.point, charter.chunk.Position));

        // Direction 1 from (19,0) takes the link into the cave's chunk (3,3), placing the body at
        // 3*20+19=79; a further step right leaves the point at (19,19).
        charter.chunk.AddTP(cave, 1, new Vector3Int(3, 3, 0));
        charter.point = new Vector3Int(19, 0, 0);
        charter.simpleUpDate(1);
        Assert.Same(cave, charter.region);
        Assert.Equal((new Vector3Int(19, 19, 0), new Vector3Int(3, 3, 0)), (charter.point, charter.chunk.Position));
        Assert.Equal((79f, 79f), (charter.Body.position.x, charter.Body.position.y));
        charter.simpleUpDate(2);
        Assert.Equal(new Vector3Int(19, 19, 0), charter.point);
    }
}

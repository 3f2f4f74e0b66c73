/*
 * Sets up the game data and builds a test region. Start creates the global storage, passes the
 * sprite data to the loader and loads the tile units into GameDataSpace. It then calls TestRegion,
 * which needs those units because it looks up "CaveFloor" and paints areas through Region.Chanker.
 * The region it builds is kept in gRegion, and SetUnit paints rectangles onto it, so SetUnit has
 * to run after Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace General
{
    public static class GeneralSys
    {
        /// <summary>
        /// TestRegion passes this value to the Region constructor.
        /// </summary>
        public static int ChunkSize = 20;
        private static Storage GlobalStorage;
        private static List<Region> listRegion;
        private static Region gRegion;
        private static UnityEngine.Tilemaps.Tilemap[] Map;
        /// <summary>
        /// Builds a TileUnit and takes its tile from the sprite entry whose Name equals sprite.
        /// </summary>
        static TileUnit CreateTileUnit(string name, string sprite, string tayp, int layer, ref SpriteData a)
        {
            TileUnit TU = new TileUnit();
            TU.Name = name;
            TU.Layer = layer;
            TU.TileName = sprite;
            TU.Tayp = tayp;
            TU.tile = a.units.Find(x => x.Name == sprite).TileU;
            return TU;
        }
        /// <summary>
        /// Creates an a by b grid of chunks offset from Pos, with j varying fastest; for example,
        /// a=2 and b=2 give offsets (0,0), (0,1), (1,0), (1,1).
        /// </summary>
        internal static List<Chunk> CreateChunk(int a, int b, Vector3Int Pos, Region region)
        {
            List<Chunk> list = new List<Chunk>();
            for (int i = 0; i < a; i++)
            {
                for (int j = 0; j < b; j++)
                {
                    list.Add(new Chunk(Pos + new Vector3Int(i, j, 0), region));
                }
            }
            return list;
        }
        public static void Start(SpriteData imageList)
        {
            GlobalStorage = new Storage();
            Map = imageList.Map;
            FileLoader.Loader.ConnectImage(imageList);
            GameDataSpace.SetUnits(FileLoader.Loader.LoadUnits());
            TestRegion();
        }
        /// <summary>
        /// Sorts the two corners into b as {minX, minY, maxX, maxY}; for example, (7,2) and (3,5)
        /// give {3,2,7,5}.
        /// </summary>
        public static void SetUnit(string name, Vector3Int vector1, Vector3Int vector2)
        {
            int[] b = new int[4];
            if (vector1[0] < vector2[0])
            {
                b[0] = vector1[0];
                b[2] = vector2[0];
            }
            else
            {
                b[2] = vector1[0];
                b[0] = vector2[0];
            }
            if (vector1[1] < vector2[1])
            {
                b[1] = vector1[1];
                b[3] = vector2[1];
            }
            else
            {
                b[3] = vector1[1];
                b[1] = vector2[1];
            }
            gRegion.Chanker(name, b, 0, 0);
        }
        public static void TestRegion()
        {
            Region r1 = new Region("Cave",GameDataSpace.GetUnit().Find(x=>x.Name== "CaveFloor"), ChunkSize);
            r1.Map = Map;
            // Uses the same {minX, minY, maxX, maxY} layout that SetUnit produces; water spans the
            // corners (5,5) and (7,6).
            int[] a1 = new int[] { 5,5,7,6 };
            r1.Chanker("Water", a1, 0, 0);
            // Both corners are (20,20), so this rectangle is a single tile.
            a1 = new int[] { 20, 20, 20, 20 };
            r1.Chanker("Well", a1, 0, 0);
            a1 = new int[] { 16, 19, 20, 19 };
            r1.Chanker("StoneFloor", a1, 0, 0);
            gRegion= r1;
        }
    }
}

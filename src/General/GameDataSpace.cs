/*
 * Holds the shared game tables as static state and moves the player one tile at a time.
 * GameDataSpace keeps the tile unit list, which is set once through SetUnits and then read by
 * index, by name or as a whole; recipe groups and workbenches are public lists. MainCharter's
 * Start must run before simpleUpDate because it fills the four step offsets. A step that leaves
 * the chunk's square asks the region for the neighbouring chunk, and if there is none it follows a
 * teleport link on that side.
 */
using System.Collections.Generic;
using UnityEngine;
namespace General
{
    public static class GameDataSpace
    {
        public static List<RecipiesGroup> Recipes;
        public static List<WorkBeanch> WorkBeanches;
        private static List<TileUnit> Units;
        public static void SetUnits(List<TileUnit> units)
        {
            Units = units;
        }
        /// <summary>
        /// The id must be a valid index into the list given to SetUnits; Units stays null until
        /// SetUnits is called.
        /// </summary>
        public static TileUnit GetUnit(int id)
        {
            return Units[id];
        }
        /// <summary>
        /// Returns the first unit whose Name matches exactly, or null when none does.
        /// </summary>
        public static TileUnit GetUnit(string str)
        {
            return Units.Find(x => x.Name == str);
        }
        public static List<TileUnit> GetUnit()
        {
            return Units;
        }
        public class RecipiesGroup
        {
            public string Name;
            public List<int> ItemId;
        }
    }
    public class MainCharter
    {
        public Vector3 GlobalVector;
        public Vector3Int point;
        Vector3Int[] steps;
        public Region region;
        public Chunk chunk;
        int speed;
        public Transform Body;
        public void Start()
        {
            point = new Vector3Int(0, 0, 0);
            // The index passed to simpleUpDate picks the step: 0 is -x, 1 is -y, 2 is +x and 3 is
            // +y.
            steps = new Vector3Int[4];
            steps[0] = new Vector3Int(-1, 0, 0);
            steps[1] = new Vector3Int(0, -1, 0);
            steps[2] = new Vector3Int(1, 0, 0);
            steps[3] = new Vector3Int(0, 1, 0);
        }
        public void simpleUpDate(int num)
        {
            int b = 0;
            Vector3Int v = point + steps[num];
            // Checks x and y against region.LocalSize; for example, with LocalSize 20 and point
            // (19,4), step 2 gives v (20,4), which fails the test.
            if (!(v[1] >= 0 && v[1] < region.LocalSize && v[0] >= 0 && v[0] < region.LocalSize))
            {
                // GetChunk returns -1 when no chunk lies at the neighbouring position, and the
                // code then tries teleport links instead.
                b = region.GetChunk(chunk.Position + steps[num]);
                if (b == -1)
                {
                    if (chunk.TpLinks.Count > 0)
                    {
                        // Only a link whose Side equals the step direction is used; without one,
                        // the move is dropped.
                        b = chunk.TpLinks.FindIndex(x => x.Side == num);
                        if (b == -1) return;
                        point = ToFarSide(v);
                        region = chunk.TpLinks[b].Name;
                        chunk = chunk.TpLinks[b].Chunks;
                    }
                    else return;
                }
                else
                {
                    point = ToFarSide(v);
                    chunk = region.chunks[b];
                }
            }
            else
            {
                point = v;
            }
            // Takes the coordinate that the step crossed to the far side: 0 and 2 set x to
            // LocalSize-1 and 0, while 1 and 3 set y to LocalSize-1 and 0.
            Vector3Int ToFarSide(Vector3Int v)
            {
                switch (num)
                {
                    case 0:
                        v[0] = region.LocalSize - 1;
                        break;
                    case 1:
                        v[1] = region.LocalSize - 1;
                        break;
                    case 2:
                        v[0] = 0;
                        break;
                    case 3:
                        v[1] = 0;
                        break;
                }
                return v;

            }
            // Every call that does not return early moves Body to point, placed in the region.
            Body.position = point + chunk.Position * region.LocalSize;

        }
    }
}

/*
 * Groups a region's chunks, its per-layer tilemaps, its staff and its storage. Chanker splits a
 * tile rectangle across the chunks it touches and turns each piece into cell ids with
 * ConverterVol. AddChunker then creates a chunk on first use and writes the tiles through
 * Chunk.SetTile. The worker cap grows with the chefs assigned.
 */
using System.Collections.Generic;
using UnityEngine;
namespace General 
{

    public class Region
    {
        public string NamePublic;
        public string Name;
        public Vector3Int Position;
        public TileUnit BaseTile;
        public int LocalSize;
        public List<Chunk> chunks = new List<Chunk>();
        public UnityEngine.Tilemaps.Tilemap[] Map;
        public int ChefMax=1;
        public int WorkerMax = 3;
        public List<Charter> Chefs = new List<Charter>();
        public List<Charter> Worker = new List<Charter>(); 
        public Storage RStorage;
        public List<WorkBeanch> WorkBeanchs; 
        public List<WorkBeanch> AutoWorkBeanchs;
        public float[] Modyficators;
        public List<WorkBeanch> workBeanches;

        /// <summary>
        /// Sets only the public name and position. LocalSize, BaseTile and RStorage stay unset;
        /// Chunk reads BaseTile and GetVector reads LocalSize.
        /// </summary>
        public Region(string name, Vector3Int v)
        {
          NamePublic = name;
          Position = v;
        }
        public Region(string name, TileUnit baseTile, int size)
        {
          Name = name;
          BaseTile = baseTile;
          LocalSize = size;
          RStorage = new Storage();
        }
        /// <summary>
        /// Adding fails once WorkerMax is reached. Removing matches by Id. Both return false when
        /// nothing changed.
        /// </summary>
        public bool AddWorker(Charter chart, bool add)
        {
           if(add)
            {

                if(Worker.Count<WorkerMax)
                {
                    Worker.Add(chart);
                    return true;
                }
                Debug.Log("Not add "+chart.Name+". MaxWorker");
            }
            else
            {
                int index = Worker.FindIndex(x => x.Id == chart.Id);
                if(index!=-1)
                {
                    Worker.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Each chef raises WorkerMax by its LeaderShip. On removal the cap is rebuilt from the
        /// initial 3 plus the remaining chefs.
        /// </summary>
        public bool AddChef(Charter chart, bool add)
        {
           if(add)
            {

                // With ChefMax 1, a second chef is refused and the method returns false.
                if(Chefs.Count<ChefMax)
                {
                    Chefs.Add(chart);
                    WorkerMax+=(chart.LeaderShip);
                    return true;
                }
            }
            else
            {
                int index = Chefs.FindIndex(x => x.Id == chart.Id);
                if(index!=-1)
                {
                    Chefs.RemoveAt(index);
                    WorkerMax = 3;
                    foreach(Charter chef in Chefs)
                    WorkerMax+=(chef.LeaderShip);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// v holds two corner tiles, both included, as (x0, y0, x1, y1), rounded down to chunk
        /// indices. With LocalSize 16, v = {5, 5, 40, 40} gives chunks {0, 0, 2, 2}; each chunk gets
        /// its part as chunk-local {x0, y0, x1, y1} with the end excluded, as ConverterVol reads it.
        /// </summary>
        public void Chanker(string str, int[] v, int level, int stage)
        {
            TileUnit unit = GameDataSpace.GetUnit(str);
            
            int[] chunks = new int[4];
            // Multiplying by 1f makes the division floating-point, so FloorToInt sends negative
            // tiles to the lower chunk: -1 with LocalSize 16 gives -1, not 0.
            for(int i = 0; i < v.Length;i++)
                chunks[i] = Mathf.FloorToInt(1f*v[i]/LocalSize);
            int[] part = new int[4];
            for(int x = chunks[0]; x<= chunks[2];x++)
            for(int y = chunks[1];y<=chunks[3];y++)
            {
                // For v = {5, 5, 40, 40} and LocalSize 16, chunk x = 0 gets columns 5 to 16, and x
                // = 2 gets 0 to 40 - 32 + 1 = 9. Middle chunks span the full 0 to LocalSize range.
                part[0] = x==chunks[0]?v[0]-x*LocalSize:0;
                part[2] = x==chunks[2]?v[2]-x*LocalSize+1:LocalSize;
                part[1] = y==chunks[1]?v[1]-y*LocalSize:0;
                part[3] = y==chunks[3]?v[3]-y*LocalSize+1:LocalSize;
                AddChunker(ConverterVol(part),new Vector3Int(x,y,0),unit,stage);

            }
        }
        /// <summary>
        /// Returns -1 when no chunk has that position.
        /// </summary>
        public int GetChunk(Vector3Int v)
        {
            return chunks.FindIndex(x=>x.Position==v);
        }
        /// <summary>
        /// Row index i advances by ChunkSize and column index e by one, so a column's cells are
        /// consecutive. With ChunkSize 16, {0, 0, 2, 2} gives 0, 1, 16, 17; an empty range gives no
        /// ids.
        /// </summary>
        internal static int[] ConverterVol(int[] num)
        {
            List<int> id = new List<int>();
            for(int i = num[0]; i< num[2];i++)
            for(int e = num[1]; e<num[3];e++)
            id.Add(e+i*GeneralSys.ChunkSize);    
            return id.ToArray();
        }
        /// <summary>
        /// The chunk is created with this region, so its drawing goes to this region's Map.
        /// </summary>
        private void AddChunker(int[] num, Vector3Int vec, TileUnit tileUnit, int stage)
        {
            Chunk chunk = chunks.Find(x => x.Position == vec);
            if(chunk == null)
            {
                
                chunk =  new Chunk(vec,this);
                chunks.Add(chunk);
            }
            chunk.SetTile(tileUnit,num,stage);
        }
    }
}

/*
 * Keeps one chunk of a region's tiles in two layers, mapping each cell index to the tile unit on
 * it and that cell's stage. Each layer's Position array holds, per cell, an index into Units or
 * -1. Each ChunkCase lists the cells its unit holds, with their stages. SetTile writes a unit into
 * cells, evicts whatever held them, and draws the tile on the region's Tilemap for that layer.
 * ClearTile erases cells and prunes units left with no cells, then shifts the stored indices so
 * they still point at the same units.
 */
using System.Collections.Generic;
using UnityEngine;
namespace General 
{
public class Chunk
{
    /// <summary>
    /// Position and StagesId are parallel lists, so entry k says cell Position[k] has stage
    /// StagesId[k]. Stages regroups the same cells by stage id.
    /// </summary>
    public class ChunkCase
    {
        public class Stage
        {
            public int Id;
            public List<int> Position;
            public Stage(int Id, List<int> Position)
            {
                this.Id = Id;
                this.Position = Position;
            }
        }

        public TileUnit Unit;
        private List<int> Position;
        private List<int> StagesId;
        private List<Stage> Stages; 

        public ChunkCase(TileUnit Unit)
        {
            this.Unit = Unit;
            Position = new List<int>();
            StagesId = new List<int>();
            Stages = new List<Stage>();
        }

        public int[] GetPosition()
        {
            return Position.ToArray();
        }
        
        /// <summary>
        /// The first cell of a new stage starts a one-element group, and later cells are appended
        /// to that group.
        /// </summary>
        private void AddStage(int pos, int stage)
        {
            int index = Stages.FindIndex(x => x.Id == stage);
            if(index == -1)
            Stages.Add(new Stage(stage,new List<int>(new int[]{pos})));
            else
            {
                Stages[index].Position.Add(pos);
            }
        }    

        /// <summary>
        /// Drops a group once its last cell leaves, so Stages keeps only non-empty groups.
        /// </summary>
        private void RemoveStage(int pos, int stage)
        {
            int index = Stages.FindIndex(x => x.Id == stage);
            Stages[index].Position.Remove(pos);
            if(Stages[index].Position.Count==0)
              Stages.RemoveAt(index);
        }
        /// <summary>
        /// Nothing here checks for an existing entry. SetTile calls this only for a cell not
        /// already held by this unit.
        /// </summary>
        public void Add(int pos, int stage)
        {
            Position.Add(pos);
            StagesId.Add(stage);
            AddStage(pos, stage);
        }
        /// <summary>
        /// An unknown cell is ignored. Both parallel entries are removed at the same index, which
        /// keeps them aligned.
        /// </summary>
        public void Remove(int pos)
        {
            int index = Position.FindIndex(x => x == pos);
            if(index == -1)
                return;
            int stage = StagesId[index];
            Position.RemoveAt(index);
            StagesId.RemoveAt(index);
            RemoveStage(pos,stage);
        }
        /// <summary>
        /// Moves the cell from its old stage group to the new one, and updates the recorded stage.
        /// </summary>
        public void SwitchStage(int pos, int stage)
        {
            int index = Position.FindIndex(x => x == pos);
            RemoveStage(pos,StagesId[index]);
            StagesId[index] = stage;
            AddStage(pos,stage);

        }
        public bool CallStage(int pos, int stage)
        {
            int index = Position.FindIndex(x => x == pos);
            return StagesId[index] == stage;
        }




    } 
    /// <summary>
    /// Parallel arrays indexed by cell id, each ChunkSize squared long. Position holds an index
    /// into Chunk.Units, and StagesId holds that cell's stage.
    /// </summary>
    public class Layers
    {
        public Vector3Int[] Vectors;
        public int[] Position;
        public int[] StagesId;
        public int[] VariantId;
        public Layers(int size)
        {
            Vectors = new Vector3Int[size];
            Position = new int[size];
            StagesId = new int[size];
            ClearLayer();
        }

        /// <summary>
        /// Marks each vector unused by setting x to -1, and each cell empty with -1. VariantId is
        /// never allocated here.
        /// </summary>
        public void ClearLayer()
        {
            for(int i = 0; i < Vectors.Length;i++)
            {
                Vectors[i][0] = -1;
                Position[i] = -1;
                StagesId[i] = -1;
            }
        }
    }
    /// <summary>
    /// Chunks holds the chunk found in the target region at the given position, or null when none
    /// matches.
    /// </summary>
    public class TpLink
    {
        public Region Name;
        public int Side;
        public Chunk Chunks;
        public TpLink(Region name, int side, Chunk chunk)
        {
            this.Name = name;
            this.Side = side;
            this.Chunks = chunk;
        }
    }
    /// <summary>
    /// The values in each Layers.Position are indices into this list, so its order must match them.
    /// </summary>
    private List<ChunkCase> Units;
    public void SetUnits(List<ChunkCase> un)
    {
        Units = un;
    }
    public List<ChunkCase> GetUnits()
    {
        return Units;
    }
    Region region;
    public Vector3Int Position;
    public TileUnit BaseTile;
    public Layers[] Layer;
    public List<TpLink> TpLinks;
    public int[] Speed;
    public bool[] Border;

    public Chunk(Vector3Int position, Region region)
    {

        TpLinks = new List<TpLink>();
        Units = new List<ChunkCase>();
        this.region = region;
        BaseTile = region.BaseTile;
        Position = position;
        int layer = 2;
        Layer = new Layers[layer];
        int lay = GeneralSys.ChunkSize*GeneralSys.ChunkSize;
         for(int i = 0; i< layer; i++)
         {  
            Layer[i] = new Layers(lay);
         }
        // Border is one cell wider each way than the tile grid: ChunkSize 16 gives 17 × 17 = 289
        // flags.
        lay = GeneralSys.ChunkSize+1;
        Border = new bool[lay*lay];
    }
    public void AddTP(Region name, int side, Vector3Int v)
    {
        TpLinks.Add(new TpLink(name,side,name.chunks.Find(x => x.Position==v)));
    }
    public void ClearTile(int layer, int[] cell)
   {
    // Each occupied cell is marked empty, dropped from its unit and erased from the region's map
    // for that layer.
    foreach(int i in cell)
    {
        int j = Layer[layer].Position[i];
        if(j==-1) continue;
        Layer[layer].Position[i] = -1;
        Units[j].Remove(i);
        region.Map[layer].SetTile(GetVector(i),null);
    }
    for(int i = 0; i<Units.Count;i++)
    {
        if(Units[i].GetPosition().Length==0)
        {
            Units.RemoveAt(i);
            // Removing unit i moves later units down one, so each index above i, in every layer
            // since the layers share Units, is decremented to keep pointing at the same unit.
            foreach(Layers l in Layer)
            for(int j = 0; j<l.Position.Length;j++)
            if(l.Position[j] > i)
            l.Position[j]--;
            i--;
        }
    }
   } 
    /// <summary>
    /// The unit is matched by Id and appended to Units on first use. Its Layer picks both the layer
    /// array and the Tilemap. Example: cell 5 is held by unit 0, and SetTile is called for unit 1
    /// with stage 2. Units[0] drops cell 5, Units[1] adds (5, 2), and Position[5] becomes 1. A cell
    /// already held by unit 1 only has its stage changed when that stage differs.
    /// </summary>
    public void SetTile(TileUnit tileUnit, int[] cell, int stage)
    {
        if(tileUnit == null)
         return;

        int unitIndex = Units.FindIndex(x => x.Unit.Id == tileUnit.Id);
        if(unitIndex==-1)
        {
            unitIndex = Units.Count;
            Units.Add(new ChunkCase(tileUnit));
        }
             
        int layer = tileUnit.Layer;
        ChunkCase ch = Units[unitIndex];
        foreach(int j in cell)
        {
            int held = Layer[layer].Position[j];
            if(held!=unitIndex)
            {
                if(held!=-1)
                Units[held].Remove(j);
                ch.Add(j,stage);
                Layer[layer].Position[j] = unitIndex;
            }
            else
            {
                if(!ch.CallStage(j,stage))
                ch.SwitchStage(j,stage);
            }
            Layer[layer].StagesId[j] = stage;
        }       
        // Only the cells passed in are redrawn.
        ReDraw(layer,cell,tileUnit.tile);


    }
    /// <summary>
    /// Unpacks a cell id written column by column, as ConverterVol writes it, and adds the chunk's
    /// place in the region; id 35 with LocalSize 16 in chunk (1, 0) gives (18, 3).
    /// </summary>
    private Vector3Int GetVector(int id)
    {
            return new Vector3Int(id/region.LocalSize+Position.x*region.LocalSize,id%region.LocalSize+Position.y*region.LocalSize,0);
            
    }
    private void ReDraw(int layer, UnityEngine.Tilemaps.Tile tile)
    {
        ReDraw(layer,Layer[layer].Position,tile);
    }
    /// <summary>
    /// Each entry of pos is treated as a cell id and converted through GetVector.
    /// </summary>
    private void ReDraw(int layer, int[] pos, UnityEngine.Tilemaps.Tile tile)
    {
        for(int i = 0; i<pos.Length;i++)
        region.Map[layer].SetTile(GetVector(pos[i]), tile);
        Debug.Log("Метод отрисовки тайлов");
    }

}
}

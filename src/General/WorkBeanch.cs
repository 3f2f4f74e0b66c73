/*
 * A workbench with input and output storage, a level, a type index and a list of production lines.
 * AddWorkPower spends the given power on the first line only and turns it into a count of
 * products.
 */
using System.Collections.Generic;
using UnityEngine;

namespace General
{
    public class WorkBeanch
    {
        public string Name;
        public Storage StorageIn;
        public Storage StorageOut;
        public float Level;
        public Vector3Int Position;
        public int Tayp;
        public List<ProbuctLine> Lines;
        public class ProbuctLine
        {
            public int ItemId;
            public int ItemSize;
            public int ProductionSize;
            public float PowerSize;
            public float PowerSizeOne;
            public float PowerSizeLast;
            public int[] Items;
            public int[] ItemsSize;
            public int[] Tools;
            public int[] ToolsSize;
        }
        public WorkBeanch(string Name, string tayp, float Level)
        {
            this.Name = Name;
            this.Level = Level;
            // Uses the same name lookup as Recipe.WorkBench, giving -1 when no group matches.
            Tayp = GameDataSpace.Recipes.FindIndex(x => x.Name == tayp);
        }
        public void AddWorkPower(float power)
        {
            if (Lines.Count > 0)
            {
                ProbuctLine l = Lines[0];
                // Example: power 5 and PowerSizeOne 2 give size floor(2.5)=2 and t = 5-4 = 1, which
                // is carried in PowerSizeLast; once that reaches PowerSizeOne it makes one more.
                int size= Mathf.FloorToInt(power / l.PowerSizeOne);
                float t = power - l.PowerSizeOne * size;
                t = l.PowerSizeLast += t;
                if(t>=l.PowerSizeOne) { size++; l.PowerSizeLast -= l.PowerSizeOne; }
                // The count made is capped at the line's remaining ProductionSize, which the count
                // lowers, down to 0 when the line is done.
                if(size>=l.ProductionSize)
                {
                    CreateProduct(l.ProductionSize);                    
                    l.ProductionSize = 0;
                }
                else
                {
                    CreateProduct(size);
                    
                    l.ProductionSize -= size;
                }
            }
        }
        private void CreateProduct(int size)
        {
            
        }
    }
}

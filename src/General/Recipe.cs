/*
 * A crafting recipe that stores its inputs and amounts, tools, time, result and the workbench
 * types that can make it.
 */
using UnityEngine;

namespace General
{
    public class Recipe
    {
        public int[] Item;
        public int[] Size;
        public int[] Tools;
        public int Time;
        public float Level;
        public int FinalSize;
        public int[] WorkBench;
        public int FinalItem;
        public int Id;
        public Recipe(int final, int id, string[] str, int size, float level)
        {
            FinalItem = final;
            Id = id;
            FinalSize = size;
            Level = level;
            WorkBench = new int[str.Length];
            // Each workbench name maps to its index in GameDataSpace.Recipes, or to -1 when it is
            // missing, so that list must be filled first.
            for (int i = 0; i < str.Length; i++)
                WorkBench[i] = GameDataSpace.Recipes.FindIndex(x => x.Name == str[i]);
        }
    }
}

/*
 * An item with a name, an id, a sprite, group ids and a list of recipes. SetGroup gets the group
 * ids from Craft. AddRecipe resolves tool, item and group names through Craft into the recipe's
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace General
{
    public class Item
    {
        public string Name;
        public int Id;
        public Sprite Image;
        public List<Recipe> Recipes;
        public int[] Groups;
        public Item(string name, int id)
        {
            Name = name; Id = id;
            Recipes = new List<Recipe>();

        }
        public void SetGroup(string[] com)
        {
            Groups = Craft.GetGroupId(com, Id);
        }
        /// <summary>
        /// Item and Size are parallel arrays. Named items fill them first, in order, and groups
        /// follow at index l; for example, two items and one group fill slots 0, 1 and then 2.
        /// nameItem must be at least as long as sizeItem, and sizeGroup at least as long as
        /// nameGroup.
        /// </summary>
        public void AddRecipe(string[] nameItem, int[] sizeItem, string[] nameGroup, int[] sizeGroup, string[] tool, int finalSize, int time, int id, int itemId)
        {
            Recipe rec = new Recipe(itemId, id, new string[0], finalSize, 0);
            rec.Time = time;
            rec.FinalSize = finalSize;
            rec.Size = new int[sizeItem.Length + sizeGroup.Length];
            rec.Item = new int[sizeItem.Length + sizeGroup.Length];
            rec.Tools = new int[tool.Length];
            for (int i = 0; i < tool.Length; i++)
                rec.Tools[i] = Craft.GetItemId(tool[i]);
            int l;
            for (l = 0; l < sizeItem.Length; l++)
            {
                rec.Item[l] = Craft.GetItemId(nameItem[l]);
                rec.Size[l] = sizeItem[l];
            }
            for (int i = 0; i < nameGroup.Length; i++)
            {
                rec.Item[l + i] = Craft.GetGroupId(nameGroup[i]);
                rec.Size[l + i] = sizeGroup[i];
            }
            Recipes.Add(rec);
        }
    }
}

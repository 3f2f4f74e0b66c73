/*
 * Keeps the crafting tables in static lists: items, and named groups of item ids. Start stores six
 * work benches, each with a type and a level, in GameDataSpace. OpenWorkBeanch looks up the recipe
 * group for a bench's type. It gathers the ids of items that have a recipe whose level is at or
 * below the bench's level.
 */
using System.Collections.Generic;
using UnityEngine;
namespace General 
{
public static class Craft
{
    private static List<ItemGroup> ItemGroups = new List<ItemGroup>();
    private static List<Item> Items = new List<Item>();
    public static void Start(Region reg)
    {
        List<WorkBeanch> workBeanches = new List<WorkBeanch>();
        workBeanches.Add(new WorkBeanch("Camp fire","Stove",0.5f));
        workBeanches.Add(new WorkBeanch("Old stove","Stove",1f));
        workBeanches.Add(new WorkBeanch("Stove","Stove",1.5f));
        workBeanches.Add(new WorkBeanch("BasicFarm","Farm",0.5f));
        workBeanches.Add(new WorkBeanch("BasicMine","Mine",0.5f));
        workBeanches.Add(new WorkBeanch("WaterPump","Pump",0.5f));
        GameDataSpace.WorkBeanches = workBeanches;
    }
    
        public static void Call(Region region, Recipe recipe, int size)
    {

    }

    public class ItemGroup
    {
        public string Name;
        public List<int> Items;

        public ItemGroup(string name, int id)
        {
            this.Name = name;
            this.Items = new List<int>();
            this.Items.Add(id);
        }
    }
    /// <summary>
    /// An item is added once for each qualifying recipe, so an item with two such recipes appears
    /// twice.
    /// </summary>
    public static void OpenWorkBeanch(WorkBeanch workBeanch)
    {
        GameDataSpace.RecipiesGroup recipes = GameDataSpace.Recipes[workBeanch.Tayp];
        List<int> usedRecipes = new List<int>();
        foreach(int a in recipes.ItemId)
        {
             foreach(Recipe recipe in Items[a].Recipes)
             {
                if(recipe.Level<=workBeanch.Level)
                {
                    usedRecipes.Add(a);
                }
             }
        }
    }
    
    
    
    
        
    /// <summary>
    /// Group indices come back negated and shifted by one: index 0 gives -1 and index 2 gives -3.
    /// An unknown name gives -(1 + -1) = 0.
    /// </summary>
    public static int GetGroupId(string str)
    {
        return -(1+ItemGroups.FindIndex(x => x.Name==str));
    }
    public static void SetItem(List<Item> list)
    {
        Items = list;
    }
    /// <summary>
    /// Unlike the single-name overload, this returns plain non-negative indices. It also records
    /// item id in every named group, creating any group that is new. A repeated name adds the item
    /// twice to the same group.
    /// </summary>
    public static int[] GetGroupId(string[] com, int id)
    {
        int[] id0 = new int[com.Length];
        for(int i = 0; i <id0.Length;i++)
            id0[i] =  AddGroup(com[i],id);
        return id0;
    } 

    private static int AddGroup(string name, int item)
    {
        int index = ItemGroups.FindIndex(x => x.Name == name);
        if(index==-1)
        {
         index = ItemGroups.Count;
         ItemGroups.Add(new ItemGroup(name,item));
        }
        else
        ItemGroups[index].Items.Add(item);
        return index;
    }
    /// <summary>
    /// Returns -1 when no item has that name.
    /// </summary>
    public static int GetItemId(string str)
    {
        return Items.FindIndex(x => x.Name == str);
    }
    public static void TestItem()
    {
        Item item;
        // The id is Items.Count, which is the position the item takes after the Add below.
        item = new Item("Fried Potato",Items.Count);
        string[] ideaItem = new string[] {"Potato","Salt"};
        int[] idectity = new int[] {4,1};
        string[] usept = new string[0];
        int[] usepc = new int[0];
        string[] prefer = new string[]{"Frying pan"};
        string[] IdGroup = new string[] {"Cooked vegetables"};
        item.SetGroup(IdGroup);    
        Items.Add(item);
    }
    public static void UseRecipe(Item item, int recipes, Storage storage)
    {
        Recipe rec = item.Recipes[recipes];
        int i = 0;
        while(i< rec.Item.Length)
        {
            i++;
        }
    }

    public static void Cooked(Storage storage)
    {

    }
}

/// <summary>
/// Layer selects both Chunk.Layer and the Region.Map entry used for drawing.
/// </summary>
public class TileUnit
{
    public int Id;
    public string NamePublic;
    public string Name;
    public string TileName;
    public UnityEngine.Tilemaps.Tile tile;
    public int Layer;
    public float Speed;
    public string Tayp;
}
public class Storage
{
    List<Item> Items;
    List<int> Size;

    private void UseCraft(int item, int recipes)
    {
        Craft.UseRecipe(Items[item],recipes,this);
    }
}
}

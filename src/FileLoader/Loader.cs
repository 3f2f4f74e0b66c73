/*
 * Reads the game's data folder under GData.mainPath into runtime objects: tile units from
 * Data/TileUnit XML, regions with their chunk files, palettes from one-row PNG strips, and avatar
 * models with their presets and portraits. Display names come from per-language files under
 * Localization/<lang>, opened by OpenLocalization and read by LoadLocalization as "Word"+key
 * elements. The calls have an order: ConnectImage must supply the sprite table before LoadUnits
 * runs. LoadUnits in turn fills the shared tiles list that LoadRegion and LoadChunk look tile
 * names up in. The private DataL groups names by type, so LoadUnits opens each type's localization
 * file once.
 */
using General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FileLoader
{
    static class Loader
    {
        /// <summary>
        /// Sprites is set by ConnectImage, and LoadUnits reads sprite entries from its units list.
        /// </summary>
        private static string lastKey; private static SpriteData Sprites;
        /// <summary>
        /// Filled by LoadUnits. LoadChunk and LoadRegion resolve tile names against it with Find,
        /// which gives null for a name that is not present.
        /// </summary>
        private static List<TileUnit> tiles;
        public static void ConnectImage(SpriteData data)
        {
            Sprites = data;
        }

        /// <summary>
        /// Parses the "x_y_z" form written by Saver.SaveVector3. For example, "3_-1_0" gives (3,
        /// -1, 0). Fewer than three parts throws, and extra parts are ignored.
        /// </summary>
        static Vector3Int ConvertVector3(string str)
        {
            var com = str.Split('_').Select(int.Parse).ToList();
            return new Vector3Int(com[0], com[1], com[2]);
        }
        /// <summary>
        /// Parses pairs joined by '_' with '|' inside each pair, so "1|2_3|4" gives [(1, 2), (3,
        /// 4)].
        /// </summary>
        static Vector2Int[] SplitLayer(string str)
        {
            var com = str.Split('_');
            Vector2Int[] vec = new Vector2Int[com.Length];
            for (int i = 0; i < vec.Length; i++)
            {
                var s = com[i].Split('|');
                vec[i] = new Vector2Int(int.Parse(s[0]), int.Parse(s[1]));
            }
            return vec;
        }

        /// <summary>
        /// Groups the names that share one Tayp, with Id[k] the index of the object whose name is
        /// Names[k]. Although DataL is a struct, its two lists are references. So list[ind].AddData
        /// on a copy still reaches the stored lists, and LoadLocalizationData can rewrite Names
        /// while iterating over copies.
        /// </summary>
        private struct DataL
        {
            public string Tayp;
            public List<int> Id;
            public List<string> Names;
            public DataL(string tayp, int id, string name)
            {
                Tayp = tayp;
                Id = new List<int>();
                Names = new List<string>();
                AddData(id, name);
            }
            public void AddData(int id, string name)
            {
                Id.Add(id);
                Names.Add(name);
            }
        }

        // Юниты
        public static List<General.TileUnit> LoadUnits()
        {
            List<DataL> list = new List<DataL>();
            List<General.TileUnit> tileUnits = new List<General.TileUnit>();


            string path = GData.mainPath + "Data/TileUnit/"; 
            string[] files = Directory.GetFiles(path, "*.xml");
            // Each file's index o becomes the unit's Id, and NamePublic is later written back
            // through that same index into tileUnits.
            for (int o = 0; o < files.Length; o++)
            {
                Debug.Log(files[o]);
                XElement rootNode = XDocument.Parse(File.ReadAllText(files[o])).Element("root");
                TileUnit tile = new TileUnit();
                tile.Id = o;
                tile.Name = rootNode.Element("Name").Value;

                string str = rootNode.Element("Sprite").Value;
                // A sprite name missing from Sprites.units gives -1 here, and the next line then
                // throws.
                int ind = Sprites.units.FindIndex(x => x.Name == str);
                tile.tile = Sprites.units[ind].TileU;

                tile.Speed = float.Parse(rootNode.Element("Speed").Value);
                tile.Tayp = rootNode.Element("Tayp").Value;


                // Units of the same Tayp share one DataL, so their names are later looked up in
                // one file, Localization/<lang>/TileUnit/<Tayp>.xml.
                ind = list.FindIndex(x => x.Tayp == tile.Tayp);
                if (ind == -1) list.Add(new DataL(tile.Tayp, o, tile.Name));
                else list[ind].AddData(o, tile.Name);


                tileUnits.Add(tile);
            }



            // Swaps each stored name in the groups for its localized word. The loop below copies
            // those words to NamePublic, which leaves Name itself as the file key.
            LoadLocalizationData(list, "TileUnit");
            foreach (var os in list)
                for (int i = 0; i < os.Names.Count; i++)
                    tileUnits[os.Id[i]].NamePublic = os.Names[i];



            // Kept for LoadChunk and LoadRegion, which must run after this.
            tiles = tileUnits;
            return tileUnits;
        }
        /// <summary>
        /// Builds a chunk from one chunk file. Tile lists unit names joined by '_', and position k
        /// in that list becomes chunkUnits[k], holding the tile found by that name (null if none).
        /// Each LayerN/LayerSN pair gives, for each cell i, an index into that list and a stage id,
        /// and the cell is added to that unit. For example, Layer0 "2_0" with LayerS0 "5_1" adds
        /// cell 0 with stage 5 to unit 2 and cell 1 with stage 1 to unit 0.
        /// </summary>
        static Chunk LoadChunk(string str, Region region)
        {
            var RootChunk = XDocument.Parse(str).Element("root");

            Chunk chunk = new Chunk(ConvertVector3(RootChunk.Element("Position").Value), region);
            str = RootChunk.Element("BaseTile").Value;
            // The literal "null" means the chunk uses its region's base tile.
            chunk.BaseTile = str == "null" ? region.BaseTile : tiles.Find(x => x.Name == str);

            int i = 0;
            var t = RootChunk.Element("Tile").Value.Split('_');
            List<Chunk.ChunkCase> chunkUnits = new List<Chunk.ChunkCase>(new Chunk.ChunkCase[t.Length]);
            for (i = 0; i < t.Length; i++) chunkUnits[i] = new Chunk.ChunkCase(tiles.Find(x => x.Name == t[i]));


            // Four layers always exist. A layer missing from the file stays as freshly
            // constructed, with LocalSize squared cells.
            chunk.Layer = new Chunk.Layers[4];
            for (int i2 = 0; i2 < chunk.Layer.Length; i2++)
            {
                Chunk.Layers LayerC = new Chunk.Layers(region.LocalSize * region.LocalSize);
                if (RootChunk.Element($"Layer{i2}") != null)
                {
                    t = RootChunk.Element($"Layer{i2}").Value.Split('_');
                    var c = RootChunk.Element($"LayerS{i2}").Value.Split('_');
                    // The cell count follows LayerS. Each Layer value must be a valid index into
                    // the Tile list, or chunkUnits throws.
                    for (i = 0; i < c.Length; i++)
                    {
                        LayerC.Position[i] = int.Parse(t[i]);
                        LayerC.StagesId[i] = int.Parse(c[i]);
                        chunkUnits[LayerC.Position[i]].Add(i, LayerC.StagesId[i]);
                    }
                }
                chunk.Layer[i2] = LayerC;
            }
            chunk.SetUnits(chunkUnits);
            return chunk;
        }
        /// <summary>
        /// Reads Data/Region/&lt;name&gt;.xml for the base tile, localizes the name from
        /// Localization/&lt;lang&gt;/Region/Region.xml, then loads every chunk file in the region's
        /// Chunk folder. LoadUnits must have run first, since chunk and base tile names resolve
        /// through tiles.
        /// </summary>
        public static Region LoadRegion(string str)
        {
            string path = GData.mainPath + "Data/Region/" + str + ".xml";
            var node = XDocument.Parse(File.ReadAllText(path)).Element("root");
            // The region takes the chunk size as its size. An unknown BaseTile name gives a null
            // base tile.
            Region region = new Region(str, tiles.Find(x => x.Name == node.Element("BaseTile").Value), GeneralSys.ChunkSize);

            path = GData.mainPath + "Region/" + str;
            // OpenLocalization adds the data root itself, so it takes the folder under Localization.
            var RootLocalization = OpenLocalization("Region", "Region");
            region.NamePublic = LoadLocalization(str, RootLocalization);
            string[] files = Directory.GetFiles(path + "/Chunk/", "*.xml");
            Chunk[] chunks = new Chunk[files.Length];
            // Chunks keep the order of the file listing.
            for (int i = 0; i < files.Length; i++) chunks[i] = LoadChunk(File.ReadAllText(files[i]), region);
            region.chunks = new List<Chunk>(chunks);
            return region;
        }


        /// <summary>
        /// Files named by a number, such as 10.png, in the order of that number rather than of the
        /// listing, which would put 10.png before 2.png.
        /// </summary>
        static string[] NumberedFiles(string path, string pattern) =>
            Directory.GetFiles(path, pattern).OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).ToArray();

        /// <summary>
        /// Each PNG in Data/Pallete is one palette, and the pixels of its bottom row, left to
        /// right, become its colours. Types then come from Pallete.xml and names from
        /// Localization/&lt;lang&gt;/Pallete/Pallete.xml, both matched to palettes by position.
        /// </summary>
        public static List<PaletteManager.PaletteCase> LoadPalletes()
        {
            List<DataL> words = new List<DataL>();
            List<PaletteManager.PaletteCase> palletes = new List<PaletteManager.PaletteCase>();

            OpenLocalization("Pallete", "Pallete");
            string path = GData.mainPath + "Data/Pallete/";
            // Files are named by GlobalId, so they are taken in the order of that number.
            string[] files = NumberedFiles(path, "*.png");
            for (int i = 0; i < files.Length; i++)
            {
                byte[] fileData = File.ReadAllBytes(files[i]);
                // LoadImage resizes the 1x1 placeholder to the image's size, and point filtering
                // keeps neighbouring colour cells unblended.
                Texture2D tex2D = new Texture2D(1, 1);
                tex2D.filterMode = FilterMode.Point;
                tex2D.LoadImage(fileData);

                // The Tayp count in Pallete.xml must cover every PNG, or tayps[i] throws.
                var pall = new PaletteManager.PaletteCase("Text" + i.ToString(), palletes.Count);
                Color[] colors = new Color[tex2D.width];
                for (int c = 0; c < tex2D.width; c++) colors[c] = tex2D.GetPixel(c, 0);
                pall.Colors = new List<Color>(colors);
                pall.TileList();
                // Each palette gets its own DataL keyed by its index, so its name is the element
                // Word<i>.
                words.Add(new DataL("Pallete", i, i.ToString()));
                palletes.Add(pall);
            }

            path = GData.mainPath + "Data/Pallete.xml";
            // Data holds one type number per palette in file order. For example, "2_0_1" gives the
            // first three palettes Tayp 2, 0 and 1, and extra numbers are ignored.
            var tayps = XDocument.Parse(File.ReadAllText(path)).Element("root").Element("Data").Value.Split("_");
            for (int i = 0; i < palletes.Count; i++) palletes[i].Tayp = int.Parse(tayps[i]);

            LoadLocalizationData(words, "Pallete");
            for (int i = 0; i < palletes.Count; i++)
            {
                // words[i] belongs to palette i, since both lists grew together in the loop above.
                palletes[i].Name = words[i].Names[0];
            }
            return palletes;
        }

        /// <summary>
        /// Opens the file named by each group's Tayp under Localization/&lt;lang&gt;/&lt;path&gt;/
        /// and replaces every name in the group, in place, with its Word&lt;name&gt; text. The same
        /// list is returned.
        /// </summary>
        private static List<DataL> LoadLocalizationData(List<DataL> list, string path)
        {
            XElement node;
            foreach (var p in list)
            {
                node = OpenLocalization(path, p.Tayp);
                for (int i = 0; i < p.Names.Count; i++) p.Names[i] = LoadLocalization(p.Names[i], node);
            }
            return list;
        }


        /// <summary>
        /// A missing file gives an empty root rather than an error. LoadLocalization on such a root
        /// then throws, because the element it asks for is absent.
        /// </summary>
        public static XElement OpenLocalization(string path, string key)
        {
            string fullPath = GData.mainPath + "Localization/" + GData.GetLang() + "/" + path + "/";
            if (!File.Exists(fullPath + key + ".xml"))  return new XElement("root");

            return XDocument.Parse(File.ReadAllText(fullPath + key + ".xml")).Element("root");
        }
        /// <summary>
        /// Keys are stored as elements named Word&lt;key&gt;, so the key "Grass" reads
        /// &lt;WordGrass&gt;. A missing element makes .Value throw a NullReferenceException.
        /// </summary>
        public static string LoadLocalization(string key, XElement rootNode)
        {
            return rootNode.Element("Word" + key).Value;
        }





        /// <summary>
        /// Builds one AvatarData per body object. Bodies with a saved Data/GModel/&lt;name&gt;.xml
        /// are read by LoadModelGlobal. Others get their object name and a single preset,
        /// "Deffaut", whose palette ids are 0 to n-1 for n layers; for example, three layers give
        /// [0, 1, 2].
        /// </summary>
        public static AvatarController.AvatarData[] LoadModelGlobals(GameObject[] body)
        {
            var data = new AvatarController.AvatarData[body.Length];
            // Model names are looked up in Localization/<lang>/GData/GModel.xml, which is shared
            // by all bodies.
            var rootNode = OpenLocalization("GData", "GModel");
            for (int i = 0; i < body.Length; i++)
            {
                var model = new AvatarController.AvatarData();
                if (!LoadModelGlobal(model, body[i].name, rootNode))
                {
                    model.Name = body[i].name;
                    var avatarBody = new AvatarController.AvatarBody(body[i], i, model);
                    model.Presets = new List<AvatarController.AvatarData.PresetModel>();
                    var preset = new AvatarController.AvatarData.PresetModel("Deffaut", new int[avatarBody.GetLayers().Count]);
                    for (int o = 0; o < preset.PaletteIds.Length; o++) preset.PaletteIds[o] = o;
                    model.Presets.Add(preset);
                }
                data[i] = model;
            }
            return data;
        }
        /// <summary>
        /// Returns false, leaving data untouched, when the model has no saved file. Otherwise it
        /// names the model and loads every preset from Data/GModel/&lt;key&gt;/&lt;index&gt;.xml in
        /// numeric order. Each preset is named from
        /// Localization/&lt;lang&gt;/GData/&lt;key&gt;Preset.xml.
        /// </summary>
        public static bool LoadModelGlobal(AvatarController.AvatarData data, string key, XElement rootNode)
        {
            string path = GData.mainPath + "Data/GModel/" + key + ".xml";
            if (!File.Exists(path)) return false;
            var RootNode = XDocument.Parse(File.ReadAllText(path)).Element("root");

            // A model or preset that was never renamed keeps its key, or "Def", as its name.
            data.Name = rootNode.Element("Word" + key)?.Value ?? key;

            // From here on, rootNode is the preset name file, not the model name file.
            rootNode = OpenLocalization("GData", key + "Preset");
            var files = NumberedFiles(GData.mainPath + "Data/GModel/" + key + "/", "*.xml");

            // Each preset <index>.xml is paired with its portrait <index>.png, when one was taken.
            AvatarController.AvatarData.PresetModel[] presets = new AvatarController.AvatarData.PresetModel[files.Length];


            for (int i = 0; i < files.Length; i++)
            {
                var presetNode = XDocument.Parse(File.ReadAllText(files[i])).Element("root");
                // Data holds palette ids joined by '_', so "4_0_2" gives [4, 0, 2].
                presets[i] = new AvatarController.AvatarData.PresetModel(rootNode.Element("Word" + Path.GetFileNameWithoutExtension(files[i]))?.Value ?? "Def", presetNode.Element("Data").Value.Split('_').Select(int.Parse).ToArray());

                string portrait = Path.ChangeExtension(files[i], "png");
                if (!File.Exists(portrait)) continue;
                var fileData = File.ReadAllBytes(portrait);
                Texture2D tex2D = new Texture2D(1, 1); tex2D.filterMode = FilterMode.Point;
                tex2D.LoadImage(fileData);
                // The sprite uses a centre pivot and 100 pixels per unit.
                presets[i].Avatar = Sprite.Create(tex2D, new Rect(0.0f, 0.0f, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f), 100.0f);
            }
            data.Presets = new List<AvatarController.AvatarData.PresetModel>(presets);
            return true;
        }
    }
}

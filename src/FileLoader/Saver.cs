/*
 * Writes the game's data back to disk under GData.mainPath as XML and PNG files: palettes as
 * one-row PNGs plus a type list in Pallete.xml, tile units, avatar models and presets, regions
 * with their chunks, and screenshots. Localization editing keeps one open root node in a static
 * field. So OpenLocalization must be called before AddLocalization and SaveLocalization, and all
 * three act on whichever file was opened last. LoadOrCreate creates a missing localization file
 * before reading it.
 */
using General;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace FileLoader
{
    static class Saver
    {
        /// <summary>
        /// The localization root currently being edited, shared by the three localization methods.
        /// </summary>
        private static XElement rootNode;
        private static string lastKey;

        /// <summary>
        /// Opens Localization/&lt;lang&gt;/&lt;path&gt;/&lt;key&gt;.xml for editing and creates the
        /// file if it is missing.
        /// </summary>
        public static void OpenLocalization(string path, string key)
        {
            string fullPath = GData.mainPath + "Localization/" + GData.GetLang() + "/" + path + "/";
            rootNode = LoadOrCreate(fullPath, key);
        }
        public static void AddLocalization(string key, string text)
        {
            // Adds or overwrites the "Word" element.
            if (rootNode.Element("Word" + key) == null) rootNode.Add(new XElement("Word" + key, text));
            else rootNode.Element("Word" + key).Value = text;
        }
        /// <summary>
        /// The target file is given by path and key here, independent of the ones passed to
        /// OpenLocalization. The directory is created if needed.
        /// </summary>
        public static void SaveLocalization(string path, string key)
        {
            XDocument doc = new XDocument(rootNode);
            path = GData.mainPath + "Localization/" + GData.GetLang() + "/" + path + '/';
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            File.WriteAllText(path + key + ".xml", doc.ToString());
        }


        /// <summary>
        /// Both paths share rootPath and endPath and differ only in the middle folder. For example,
        /// rootPath "Region", endPath "Chunk", oldPath "A" and path "B" move Region/A/Chunk to
        /// Region/B/Chunk.
        /// </summary>
        public static void MoveDirctory(string rootPath, string endPath, string path, string oldPath)
        {
            path = GData.mainPath + rootPath + '/' + path + '/' + endPath; oldPath = GData.mainPath + rootPath + '/' + oldPath + '/' + endPath;
            Directory.Move(oldPath, path);
        }
        /// <summary>
        /// Builds its paths the same way as MoveDirctory, but for one file. File.Move throws if the
        /// destination already exists.
        /// </summary>
        public static void MoveFile(string rootPath, string endPath, string path, string oldPath)
        {
            path = GData.mainPath + rootPath + '/' + path + '/' + endPath; oldPath = GData.mainPath + rootPath + '/' + oldPath + '/' + endPath;
            File.Move(oldPath, path);
        }





        /// <summary>
        /// Joins the components with '_', so (3, 4) gives "3_4".
        /// </summary>
        private static string SaveVector2(Vector2Int v)
        {
            return string.Format("{0}_{1}", v[0], v[1]);
        }
        /// <summary>
        /// Writes "x_y_z", the form that Loader.ConvertVector3 parses.
        /// </summary>
        private static string SaveVector3(Vector3Int v)
        {
            return string.Format("{0}_{1}_{2}", v[0], v[1], v[2]);
        }
        /// <summary>
        /// Writes every palette's Tayp, joined by '_' in list order, into the Data element of the
        /// existing Pallete.xml. The list must hold at least one palette, since the first entry is
        /// read unguarded. The order must match the numeric file order the loader pairs the values
        /// with.
        /// </summary>
        public static void SavePalleteTayp(List<PaletteManager.PaletteCase> paletteCases)
        {
            string path = GData.mainPath + "Data/Pallete.xml";
            string text = paletteCases[0].Tayp.ToString();
            for (int i = 1; i < paletteCases.Count; i++)
            {
                text += '_' + paletteCases[i].Tayp.ToString();
            }
            var rootNode = XDocument.Parse(File.ReadAllText(path)).Element("root");

            rootNode.Element("Data").Value = text;
            File.WriteAllText(path, rootNode.ToString());
        }


        /// <summary>
        /// Encodes the colours as a PNG n pixels wide and one pixel high. RGB24 has no alpha
        /// channel, so the colours are stored opaque.
        /// </summary>
        public static void SavePallete(PaletteManager.PaletteCase paletteCase)
        {
            string path = GData.mainPath + "Data/Pallete/";

            var texture = new Texture2D(paletteCase.Colors.Count, 1, TextureFormat.RGB24, false);
            texture.SetPixel(0, 0, new Color(0, 0, paletteCase.Tayp));
            for (int i = 0; i < paletteCase.Colors.Count; i++) texture.SetPixel(i, 0, paletteCase.Colors[i]);

            texture.Apply();

            byte[] bytes = texture.EncodeToPNG();
            // The texture is only needed for encoding, so it is destroyed right away.
            Object.Destroy(texture);

            // The file is named by GlobalId, and loading orders palettes by that number.
            File.WriteAllBytes(path + $"{paletteCase.GlobalId}.png", bytes);
        }

        public static void SavePhoto(Texture2D tex)
        {
            // Application.dataPath has no trailing slash, so "_Photo/" makes a sibling folder such
            // as .../Assets_Photo/. Files are named by a timestamp to the second, so two shots in
            // the same second overwrite each other.
            string newPath = Application.dataPath + "_Photo/";
            if (!Directory.Exists(newPath))
                Directory.CreateDirectory(newPath);
            byte[] bytes = tex.EncodeToPNG();
            System.DateTime date = System.DateTime.Now;
            string name = date.ToString("yyyy_MM_dd_HH_mm_ss");
            File.WriteAllBytes(newPath + name + ".png", bytes);
        }
        public static void SavePhoto(Texture2D tex, string localPath, string key)
        {
            // localPath must end with a separator, since key is appended directly. For example,
            // "Data/GModel/Hero/" with key "0" writes Data/GModel/Hero/0.png, the portrait that
            // LoadModelGlobal pairs with preset 0.xml.
            string newPath = GData.mainPath + localPath;
            if (!Directory.Exists(newPath)) Directory.CreateDirectory(newPath);
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(newPath + key + ".png", bytes);
        }
        /// <summary>
        /// Records each layer's IdColor.x, joined by '_', as the Data that the loader reads back as
        /// palette ids. At least one layer is needed.
        /// </summary>
        public static void SaveGModel(AvatarController.AvatarBody avatarB)
        {
            XElement rootNode = new XElement("root");
            var fragments = avatarB.GetLayers();
            string text = fragments[0].IdColor.x.ToString();
            for (int i = 1; i < fragments.Count; i++)
            {
                text += '_' + fragments[i].IdColor.x.ToString();
            }
            rootNode.Add(new XElement("Data", text));
            XDocument doc = new XDocument(rootNode);
            // The model's file marks it as saved; its current preset goes to <model>/<preset>.xml.
            string path = GData.mainPath + "Data/GModel/";
            File.WriteAllText(path + avatarB.Body.name + ".xml", doc.ToString());
            Directory.CreateDirectory(path + avatarB.Body.name);
            File.WriteAllText(path + avatarB.Body.name + "/" + avatarB.Data.GetKey() + ".xml", doc.ToString());
        }

        /// <summary>
        /// Writes Data/TileUnit/&lt;Name&gt;.xml with the four elements LoadUnits reads. Units are
        /// stored by name, so saving under a new Name adds a file rather than replacing the old
        /// one.
        /// </summary>
        public static void SaveUnits(TileUnit tile)
        {
            XElement rootNode = new XElement("root");
            rootNode.Add(new XElement("Name", tile.Name));
            rootNode.Add(new XElement("Sprite", tile.TileName));
            rootNode.Add(new XElement("Speed", tile.Speed));
            rootNode.Add(new XElement("Tayp", tile.Tayp));
            XDocument doc = new XDocument(rootNode);

            string path = GData.mainPath + "Data/TileUnit/";
            File.WriteAllText(path + tile.Name + ".xml", doc.ToString());
        }
        /// <summary>
        /// Serializes a chunk as an Action element. Tile lists its units' names joined by '_', or
        /// holds a single space when there are none. Only layers that some unit sits on get their
        /// Layer&lt;i&gt; and LayerS&lt;i&gt; elements.
        /// </summary>
        static XElement SaveChunk(Chunk chunk)
        {
            XElement rootNode = new XElement("Action");
            rootNode.Add(new XElement("Position", SaveVector3(chunk.Position)));
            string text = " ";


            // used[k] marks the layers referenced by some unit's Layer field.
            bool[] used = new bool[chunk.Layer.Length];


            var units = chunk.GetUnits();
            if (units.Count > 0)
            {
                text = units[0].Unit.Name; used[units[0].Unit.Layer] = true;
                for (int i = 1; i < units.Count; i++) { text += '_' + units[i].Unit.Name; used[units[i].Unit.Layer] = true; }
            }
            rootNode.Add(new XElement("Tile", text));
            for (int i = 0; i < chunk.Layer.Length; i++)
            {
                if (!used[i]) continue;

                var l = chunk.Layer[i];
                // Positions and stage ids are written as numbers joined by '_', so [2, 0] gives
                // "2_0".
                text = l.Position[0].ToString();
                for (int y = 1; y < l.Position.Length; y++) text += $"_{l.Position[y]}";
                rootNode.Add(new XElement("Layer" + i, text));
                text = l.StagesId[0].ToString();
                for (int y = 1; y < l.StagesId.Length; y++) text += $"_{l.StagesId[y]}";
                rootNode.Add(new XElement("LayerS" + i, text));
            }
            return rootNode;
        }
        /// <summary>
        /// Writes Region/&lt;Name&gt;.xml with the name, the position and one Action element per
        /// chunk. A null region writes nothing.
        /// </summary>
        public static void SaveRegion(Region region)
        {
            if (region == null) return;

            XElement rootNode = new XElement("root");
            rootNode.Add(new XElement("Name", region.Name));
            rootNode.Add(new XElement("Position", SaveVector3(region.Position)));
            for (int i = 0; i < region.chunks.Count; i++) rootNode.Add(SaveChunk(region.chunks[i]));
            XDocument doc = new XDocument(rootNode);
            File.WriteAllText(GData.mainPath + "Region/" + region.Name + ".xml", doc.ToString());
        }
        /// <summary>
        /// Returns the root of &lt;fullPath&gt;&lt;key&gt;.xml. When the file is missing, it first
        /// creates the folder and a file holding only a Version element.
        /// </summary>
        internal static XElement LoadOrCreate(string fullPath, string key)
        {
            if (lastKey == key) return rootNode;
            if (!File.Exists(fullPath + key + ".xml"))
            {
                Directory.CreateDirectory(fullPath);
                XElement node = new XElement("root");
                node.Add(new XElement("Version", "0.0.1"));
                XDocument doc = new XDocument(node);
                File.WriteAllText(fullPath + key + ".xml", doc.ToString());
            }
            XDocument com = XDocument.Parse(File.ReadAllText(fullPath + key + ".xml"));
            XElement root = com.Element("root");
            return root;
        }



    }
}

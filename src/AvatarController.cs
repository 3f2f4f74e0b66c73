/*
 * Pools Live2D character bodies by prefab index: GetAvatar reuses an inactive body with the
 * requested id or clones a new one, and ClearAvatar returns every body in use to the pool. Each
 * AvatarBody sorts the renderers under its model into numbered fragments per layer, using child
 * names such as "Hair_2", and finds the "Fat" parameter that SetWeight drives. A newly cloned body
 * gets its palette ids from the current preset of its AvatarData, then a random colour index for
 * each distinct palette. avatarDataModel, which PreLoad fills from Bodys, must have an entry for
 * every id passed to GetAvatar.
 */
using System.Collections.Generic;
using UnityEngine;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Core;
using Live2D.Cubism.Rendering;

public class AvatarController : MonoBehaviour
{
    /// <summary>
    /// Prefab templates indexed by avatar id; each clone takes its template's name.
    /// </summary>
    public GameObject[] Bodys;
    public AvatarData[] avatarDataModel;
    /// <summary>
    /// Inactive bodies that are ready for reuse; useAvatars holds the bodies currently handed out,
    /// and GetAvatar and ClearAvatar move bodies between the two lists.
    /// </summary>
    private List<AvatarBody> Avatars = new List<AvatarBody>();
    private List<AvatarBody> useAvatars = new List<AvatarBody>();
    private AvatarBody CreateAvatar(int id)
    {
        GameObject go = Instantiate(Bodys[id]);
        go.name = Bodys[id].name;
        go.transform.position = new Vector3(0, 0, 0);
        AvatarBody body = new AvatarBody(go, id, avatarDataModel[id]);
        // The clone starts inactive; GetAvatar activates it only after any palette setup.
        go.SetActive(false);
        return body;
    }
    public void ClearAvatar()
    {
        // Every handed-out body is deactivated and pooled; the list is replaced only after the
        // loop, so each body is pooled once.
        foreach (AvatarBody body in useAvatars)
        {
            body.Body.SetActive(false);
            Avatars.Add(body);
        }
        useAvatars = new List<AvatarBody>();
    }
    public AvatarBody GetAvatar(int id, Charter chart)
    {
        AvatarBody body = null;
        // Takes the first pooled body with this id, or -1 when none is pooled.
        int num = Avatars.FindIndex(x => x.Id == id);
        
        if (num == -1)
        {
            
            body = CreateAvatar(id);
            // Only newly cloned bodies with a null chart get preset palettes and random colours; a
            // pooled body keeps the IdColor values it had before, whatever chart is passed.
            if (chart == null)
            {
                // SetLayers maps preset entries to fragments in GetLayers order: with three hair
                // fragments and two cloth fragments, preset entry 3 (zero-based) becomes the first
                // cloth fragment's palette id.
                List<AvatarBody.BodyFragment> bodyFragments = body.GetLayers();
                body.Data.SetLayers(bodyFragments);
                body.Rand(bodyFragments);
            }
        }
        else
        {
            body = Avatars[num];
            Avatars.RemoveAt(num);

        }
        // The same instance stays in useAvatars until ClearAvatar reclaims it.
        body.Body.SetActive(true);
        useAvatars.Add(body);
        
        return body;
    }
    public void PreLoad()
    {
        avatarDataModel = FileLoader.Loader.LoadModelGlobals(Bodys);
    }
    /// <summary>
    /// Wraps one cloned body: its Live2D model, its parameter store and its renderers grouped by
    /// layer.
    /// </summary>
    public class AvatarBody
    {
        public class BodyFragment
        {
            /// <summary>
            /// x is a palette id and y a colour index within that palette, chosen by Rand; color is
            /// the last colour applied through ViewColor.
            /// </summary>
            public Vector2Int IdColor;
            public Color color;
            public List<CubismRenderer> Render = new List<CubismRenderer>();
        }

        private CubismParameterStore store;
        private CubismModel model;
        public GameObject Body;
        public AvatarData Data;
        public string Name;
        private List<BodyFragment> Hair = new List<BodyFragment>();
        private List<BodyFragment> Cloth = new List<BodyFragment>();
        private List<BodyFragment> Skin = new List<BodyFragment>();
        private List<BodyFragment> Accessories = new List<BodyFragment>();
        private List<BodyFragment> Fur = new List<BodyFragment>();
        private List<BodyFragment> Eye = new List<BodyFragment>();
        private List<BodyFragment> Lip = new List<BodyFragment>();
        private int stage;
        public int Id;
        private Color SkinColor;
        private Color HairColor;
        private Color ClothColor;
        /// <summary>
        /// Stays 0 when no parameter is named "Fat", so SetWeight then writes to the first
        /// parameter.
        /// </summary>
        private int fatId = 0;
        public int PresetNum = 0;
        public AvatarBody(GameObject go, int id, AvatarData data)
        {
            Data = data;
            Body = go;
            Name = go.name;
            Id = id;
            // From here go is the first child, which holds the model and the store; Body still
            // refers to the root.
            go = go.transform.GetChild(0).gameObject;
            model = go.GetComponent<CubismModel>();
            store = go.GetComponent<CubismParameterStore>();
            for (int i = 0; i < model.Parameters.Length; i++)
            {
                if (model.Parameters[i].name == "Fat")
                {
                    fatId = i;
                    break;
                }
            }
            // Drawables sit under the model's third child; each name is split on '_', the first
            // part choosing the layer and the second giving a 1-based fragment number. Names with
            // other prefixes are ignored, and names with a known prefix need a numeric part after
            // '_'.
            for (int i = 0; i < go.transform.GetChild(2).childCount; i++)
            {
                Transform t = go.transform.GetChild(2).GetChild(i);
                CubismRenderer r = t.gameObject.GetComponent<CubismRenderer>();
                string[] layerStr = t.name.Split('_');
                switch (layerStr[0])
                {
                    case "Hair":
                        AddRenderer(Hair, layerStr[1], r);
                        break;
                    case "Cloth":
                        AddRenderer(Cloth, layerStr[1], r);
                        break;
                    case "Skin":
                        AddRenderer(Skin, layerStr[1], r);
                        break;
                    case "Fur":
                        AddRenderer(Fur, layerStr[1], r);
                        break;
                    // Child names use the prefix "Accs", while SelectLayer and GetLayers look this
                    // list up as "Accessories".
                    case "Accs":
                        AddRenderer(Accessories, layerStr[1], r);
                        break;
                    case "Eye":
                        AddRenderer(Eye, layerStr[1], r);
                        break;
                    case "Lip":
                        AddRenderer(Lip, layerStr[1], r);
                        break;
                }
            }
        }
        /// <summary>
        /// Gives one random colour index to each distinct palette id: for fragments with x = 4, 4,
        /// 7, the first gets y from palette 4, the second keeps its old y, and the third gets y
        /// from palette 7. Range excludes its upper bound, so y runs from 0 to Count - 1.
        /// </summary>
        public void Rand(List<BodyFragment> bodies)
        {
            List<int> used = new List<int>();


            for (int i = 0; i < bodies.Count; i++)
            {
                int rand = 0;
                int founded = used.FindIndex(x => x == bodies[i].IdColor.x);
                

                if (founded == -1)
                {
                    used.Add(bodies[i].IdColor.x);
                    PaletteManager.PaletteCase colors = PaletteManager.GetPallete(bodies[i].IdColor.x);

                    rand = UnityEngine.Random.Range(0, colors.Colors.Count);
                    bodies[i].IdColor.y = rand;
                }
            }
        }
        /// <summary>
        /// Returns null for any name other than the seven listed here, so callers of GetLayerName
        /// and GetLayer must pass one of them.
        /// </summary>
        private List<BodyFragment> SelectLayer(string str)
        {
            List<BodyFragment> bodies = null;
            switch (str)
            {
                case "Hair":
                    bodies = Hair;
                    break;
                case "Cloth":
                    bodies = Cloth;
                    break;
                case "Skin":
                    bodies = Skin;
                    break;
                case "Accessories":
                    bodies = Accessories;
                    break;
                case "Fur":
                    bodies = Fur;
                    break;
                case "Eye":
                    bodies = Eye;
                    break;
                case "Lip":
                    bodies = Lip;
                    break;
            }
            return bodies;
        }
        /// <summary>
        /// Labels follow fragment positions, so the gaps left by empty fragments keep their
        /// numbers: with fragments 1 and 3 filled, the result is "Hair1" and "Hair3".
        /// </summary>
        public List<string> GetLayerName(string str)
        {
            List<BodyFragment> bodies = SelectLayer(str);

            List<string> bodyNames = new List<string>();
            for (int i = 0; i < bodies.Count; i++)
            {
                if(bodies[i].Render.Count > 0)
                bodyNames.Add(str + (i + 1));
            }
            return bodyNames;
        }
        /// <summary>
        /// Joins the non-empty fragments of all layers in a fixed order, and that order decides
        /// which preset entry each fragment receives in SetLayers.
        /// </summary>
        public List<BodyFragment> GetLayers()
        {
            string[] layerNames = { "Hair", "Cloth", "Skin", "Accessories", "Fur", "Eye", "Lip"};
            List<BodyFragment> all = new List<BodyFragment>();
            List<BodyFragment> bodies = null;
            for (int j = 0; j < layerNames.Length; j++)
            {
                bodies = GetLayer(layerNames[j]);
                foreach(BodyFragment bf in bodies) all.Add(bf);
            }
            return all;
        }

        /// <summary>
        /// Drops fragments with no renderers; AddRenderer creates such fragments when it pads gaps in
        /// the numbering.
        /// </summary>
        public List<BodyFragment> GetLayer(string str)
        {
		List<BodyFragment> bodies = SelectLayer(str);
		List<BodyFragment> results = new List<BodyFragment>();
            for (int i = 0; i < bodies.Count; i++)
            {
                if (bodies[i].Render.Count > 0) 
                results.Add(bodies[i]);
            }
            
            return results;
        }

        /// <summary>
        /// Stores the colour on the fragment and applies it to every renderer in it.
        /// </summary>
        public void ViewColor(BodyFragment body, Color col)
        {
            body.color = col;
            for (int i = 0; i < body.Render.Count; i++)
                body.Render[i].Color = body.color;
        }
        /// <summary>
        /// The weight is 0.5 times the step, so fat = 2 gives 1.0; it is written both to the live
        /// parameter and to the parameter store.
        /// </summary>
        public void SetWeight(int fat)
        {
            stage = fat;
            float newWeight = 0.5f * stage;
            model.Parameters[fatId].Value = newWeight;
            store.Set(fatId, newWeight);
        }
        /// <summary>
        /// Pads the list with empty fragments up to the parsed number, then adds the renderer to
        /// that 1-based slot: "Hair_3" on an empty list adds three fragments and puts r at index 2.
        /// The number must be at least 1.
        /// </summary>
        internal static void AddRenderer(List<BodyFragment> body, string str, CubismRenderer r)
        {
            int num = int.Parse(str);

            if (num > body.Count)
            {
                for (int i = body.Count; i < num; i++)
                {
                    body.Add(new BodyFragment());
                }
            }
            body[num - 1].Render.Add(r);
        }
    }
    /// <summary>
    /// Presets for one body type; every accessor reads or writes the preset at index preset.
    /// </summary>
    public class AvatarData
    {
        public string Name;
        public List<PresetModel> Presets;
        private int preset = 0;
        public class PresetModel
        {
            public string Name;
            /// <summary>
            /// Palette ids, one per fragment in GetLayers order.
            /// </summary>
            public int[] PaletteIds;
            public Sprite Avatar;
            public Sprite Pallete;
            public PresetModel(string name, int[] data)
            {
                Name = name;
                PaletteIds = data;
            }
            /// <summary>
            /// The copy shares the source's PaletteIds array, and Avatar and Pallete are left unset.
            /// </summary>
            public PresetModel(PresetModel data)
            {
                Name = data.Name;
                PaletteIds = data.PaletteIds;
            }
        }

        public void SetName(string str)
        {
            Presets[preset].Name = str;
        }
        public string GetName()
        {
            return Presets[preset].Name;
        }
        /// <summary>
        /// The index is not checked here; every later access indexes Presets with it.
        /// </summary>
        public void SetKey(int id)
        {
            preset = id;
        }
        public int GetKey() => preset;
        /// <summary>
        /// The preset must have no more entries than there are fragments; each one it covers starts
        /// at colour 0 of its palette, and fragments beyond its length keep their current IdColor.
        /// </summary>
        public void SetLayers(List<AvatarBody.BodyFragment> bodyFragments)
        {
            for (int i = 0; i < Presets[preset].PaletteIds.Length; i ++)
            {
                bodyFragments[i].IdColor = new Vector2Int(Presets[preset].PaletteIds[i], 0);
            }
        }
        public Sprite GetAvatar()
        {
            return Presets[preset].Avatar;
        }
        /// <summary>
        /// The portrait is saved under Data/GModel/{key}/, with the preset index as the file name.
        /// </summary>
        public void SetAvatar(Sprite sprite, string key)
        {
            Presets[preset].Avatar = sprite;

            FileLoader.Saver.SavePhoto(sprite.texture, $"Data/GModel/{key}/", preset.ToString());
        }
    }
}

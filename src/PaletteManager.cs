/*
 * Drives an avatar palette editor. Each body fragment of the open model gets a UI row showing its
 * palette strip, its current color and its position in the palette. Edits to colors, palettes,
 * groups and names are saved through FileLoader.Saver and shown on the avatar with ViewColor. A
 * fragment's IdColor holds a palette index (x) and a color index within that palette (y), and
 * rows, selection lists and palette buttons are all worked out from that pair. Start must run
 * first: it builds the palette buttons and group tabs, loads the palettes, opens model 0 and fills
 * the first page. Static state links the parts: selectLayer picks the row, the select lists gather
 * rows sharing its palette or color, and sortPalettes, palletTayp, palletPage and selectPallet
 * describe the palette list being browsed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public static class PaletteManager
{
    /// <summary>
    /// A named, ordered list of colors with a strip sprite in Map. Tayp is its group, read as an
    /// index into layers, and GlobalId is used as its index in palettes.
    /// </summary>
    public class PaletteCase
    {
        public List<Color> Colors = new List<Color>();
        public string Name;
        public Sprite Map;
        public int Tayp;
        public int GlobalId;

        /// <summary>
        /// Copies the colors into a new list, so editing the copy's colors leaves the source alone;
        /// Map is the same sprite object until TileList runs on the copy.
        /// </summary>
        public PaletteCase(PaletteCase paletteCase, string name, int globalId)
        {
            Name = name;
            Colors = new List<Color>(paletteCase.Colors.ToArray());
            Map = paletteCase.Map;
            Tayp = paletteCase.Tayp;
            GlobalId = globalId;
        }

        public PaletteCase(string name, int globalId)
        {
            Name = name;
            GlobalId = globalId;
        }

        /// <summary>
        /// Rebuilds Map from Colors, one pixel per color from left to right: three colors give a 3
        /// by 1 texture. Map does not follow changes to Colors until this runs again.
        /// </summary>
        public void TileList()
        {
            int size = 1;

            Texture2D texture = new Texture2D(Colors.Count * size, 1, TextureFormat.ARGB32, false);

            for (var i = 0; i < Colors.Count; i++)
            {
                for(int j = 0; j < size; j++)
                texture.SetPixel(i * size + j, 0, Colors[i]);
            }

            // SetPixel only changes the CPU copy of the texture; Apply uploads it so the sprite
            // shows the new colors.
            texture.Apply();

            // Point filtering keeps neighbouring colors from blending when the small strip is
            // stretched in the UI.
            texture.filterMode = FilterMode.Point;
            Map = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        }
    }

    private static PaletteManagerUI ui;

    /// <summary>
    /// All loaded palettes. The code treats an entry's index here and its GlobalId as the same
    /// number: IdColor.x, GetPallete and SwitchPallete look palettes up by index, while Edit and
    /// SetPalleteData match or store GlobalId.
    /// </summary>
    private static List<PaletteCase> palettes;
    /// <summary>
    /// Palettes of the group being browsed. Under All it is the same list object as palettes, not a
    /// copy.
    /// </summary>
    private static List<PaletteCase> sortPalettes;
    private static PalleteUnit palleteUnit;
    /// <summary>
    /// One entry per row in ui.AvatarLayerList, in the same order; OpenModel rebuilds it.
    /// </summary>
    private static List<AvatarController.AvatarBody.BodyFragment> bodyFragments = new List<AvatarController.AvatarBody.BodyFragment>();
    /// <summary>
    /// Swatch images of the rows whose IdColor equals the selected row's, parallel to
    /// selectColorsId; SelectPalleteColors rebuilds both.
    /// </summary>
    private static List<Image> selectColors = new List<Image>();
    /// <summary>
    /// Palette strip images of every row sharing the selected row's palette; SelectPallete rebuilds
    /// it.
    /// </summary>
    private static List<Image> selectPalletes = new List<Image>();
    private static List<int> selectColorsId = new List<int>();
    /// <summary>
    /// Index into sortPalettes, not a GlobalId, or -1 when the list shown lacks the selected palette.
    /// </summary>
    private static int selectPallet = 0;
    /// <summary>
    /// Group shown in the palette list: -1 is All, and 0 and up index layers.
    /// </summary>
    private static int palletTayp = 0;
    /// <summary>
    /// Buttons per page of the palette list; Start creates this many.
    /// </summary>
    private static int palletMaxSize = 40;

    private static AvatarController.AvatarBody avatarBody;

    private static Color color;

    private static int selectModel = 0;

    /// <summary>
    /// Body weight step, kept between 0 and 2 by SwitchSize.
    /// </summary>
    private static int weight = 0;
    /// <summary>
    /// Index of the selected row in bodyFragments and ui.AvatarLayerList.
    /// </summary>
    private static int selectLayer = 0;
    private static int palletMode = 0;
    private static int palletPage = 0;

    /// <summary>
    /// This order sets the row order in OpenModel and the group numbers. A palette with Tayp 2 is
    /// listed under the Skin tab, and the tabs are made in this order.
    /// </summary>
    private static string[] layers = new string[]
    {
        "Hair",
        "Cloth",
        "Skin",
        "Accessories",
        "Fur",
        "Eye",
        "Lip"
    };

    /// <summary>
    /// id is a list index into palettes.
    /// </summary>
    public static PaletteCase GetPallete(int id) => palettes[id];

    /// <summary>
    /// Reads the selected row's color from its palette and applies it to every swatch and body
    /// fragment gathered by SelectPalleteColors, so all rows on that palette entry match the stored
    /// value. Entry i of selectColors and of selectColorsId refers to the same row.
    /// </summary>
    public static void ReloadColor()
    {
        Vector2Int idColorLayer = bodyFragments[selectLayer].IdColor;

        Color colorLayer = palettes[idColorLayer.x].Colors[idColorLayer.y];

        for (int i = 0; i < selectColors.Count; i++)
        {
            selectColors[i].color = colorLayer;
            avatarBody.ViewColor(bodyFragments[selectColorsId[i]], colorLayer);
        }
    }

    /// <summary>
    /// Steps through ui.avatarC.Bodys with wrap-around: with 3 bodies, going forward from 2 gives 0
    /// and going back from 0 gives 2.
    /// </summary>
    public static void NextModel(bool add)
    {
        if (add)
        {
            if (ui.avatarC.Bodys.Length <= selectModel + 1) selectModel = 0;
            else
            {
                selectModel++;
            }
        }
        else
        {
            if (selectModel <= 0) selectModel = ui.avatarC.Bodys.Length - 1;
            else
            {
                selectModel--;
            }
        }

        // The weight step restarts at 0 for the new model; SetWeight is not called here.
        weight = 0;

        OpenModel(selectModel);

        // SwitchLayerUI(0) does nothing when row 0 is already selected, because OpenModel has
        // already highlighted and gathered the selected row.
        SwitchLayerUI(0);
    }

    /// <summary>
    /// Gathers the palette strip image (child 1) of each row whose palette matches the selected
    /// row's, so SetColor can refresh all of them after the strip is rebuilt.
    /// </summary>
    private static void SelectPallete()
    {
        selectPalletes = new List<Image>();

        int idPal = bodyFragments[selectLayer].IdColor.x;

        for (int i = 0; i < bodyFragments.Count; i++)
        {
            if (bodyFragments[i].IdColor.x == idPal)
            {
                selectPalletes.Add(ui.AvatarLayerList.GetChild(i).GetChild(1).GetComponent<Image>());
            }
        }
    }

    /// <summary>
    /// Gathers the rows on exactly the same palette entry as the selected row, meaning the same
    /// palette and the same color index, the selected row included. A color edit changes these rows
    /// together.
    /// </summary>
    private static void SelectPalleteColors()
    {
        selectColorsId = new List<int>();
        selectColors = new List<Image>();

        int idPal = bodyFragments[selectLayer].IdColor.x;
        int idCol = bodyFragments[selectLayer].IdColor.y;

        for (int i = 0; i < bodyFragments.Count; i++)
        {
            if (bodyFragments[i].IdColor.x == idPal)
            {
                if(bodyFragments[i].IdColor.y == idCol)
                {
                    selectColorsId.Add(i);
                    selectColors.Add(ui.AvatarLayerList.GetChild(i).GetChild(2).GetComponent<Image>());
                }
            }
        }
    }

    /// <summary>
    /// Shows a color on the gathered fragments only. The palette entry and the row swatches stay
    /// unchanged; storing the color is SetColor's job.
    /// </summary>
    public static void ReloadAvatarColor(Color color)
    {
        foreach (int i in selectColorsId) avatarBody.ViewColor(bodyFragments[i], color);
    }

    /// <summary>
    /// Moves the row highlight and rebuilds the selection lists for the new row. It returns false
    /// when the row is already selected.
    /// </summary>
    private static bool SwitchLayerUI(int id)
    {
        if (id == selectLayer) return false;

        // The old row loses its highlight before selectLayer changes, since both lines find the
        // row through selectLayer.
        ui.AvatarLayerList.GetChild(selectLayer).GetComponent<Image>().color = ui.Colors[0];

        selectLayer = id;

        ui.AvatarLayerList.GetChild(selectLayer).GetComponent<Image>().color = ui.Colors[1];

        SelectPallete();

        SelectPalleteColors();

        return true;
    }

    /// <summary>
    /// Moves weight one step within 0 to 2 and applies it to the body. At either end the value
    /// stays the same and is applied again.
    /// </summary>
    public static void SwitchSize(bool add)
    {
        if (add)
        {
            if (weight < 2) weight++;
        }
        else
        {
            if (weight > 0) weight--;
        }

        avatarBody.SetWeight(weight);
        Debug.Log("Use2");
    }

    /// <summary>
    /// Selects the next or previous row with wrap-around: with 5 rows, forward from 4 goes to 0 and
    /// back from 0 goes to 4.
    /// </summary>
    public static void SwitchLayer(bool add)
    {
        int id = selectLayer;

        ui.AvatarLayerList.GetChild(selectLayer).GetComponent<Image>().color = ui.Colors[0];

        if (add)
        {
            id++;
            if (id >= bodyFragments.Count) id = 0;
        }
        else
        {
            id--;
            if (id < 0) id = bodyFragments.Count - 1;
        }

        SwitchLayerUI(id);
    }

    /// <summary>
    /// Steps a row's color index through its palette with wrap-around and shows the result. A layer
    /// of -1 keeps the current row; any other value selects that row first.
    /// </summary>
    public static void SwitchLayerSize(bool add, int layer)
    {
        if (layer != selectLayer)
        {
            if(layer != -1)
            SwitchLayerUI(layer);
        }

        AvatarController.AvatarBody.BodyFragment bodyFragment = bodyFragments[selectLayer];

        int id = bodyFragment.IdColor.y;

        PaletteCase paletteCase = palettes[bodyFragment.IdColor.x];

        if (add)
        {
            id++;

            // With 4 colors, forward from 3 gives 0. With a single color both directions come back
            // to 0, so the update block below is skipped.
            if (paletteCase.Colors.Count <= id) id = 0;
        }
        else
        {
            id--;

            if (id < 0) id = paletteCase.Colors.Count - 1;
        }

        if (id != bodyFragment.IdColor.y)
        {
            Transform t = ui.AvatarLayerList.GetChild(selectLayer);

            t.GetChild(2).GetComponent<Image>().color = paletteCase.Colors[id];

            t.GetChild(3).GetComponent<TextMeshProUGUI>().text = $"{id + 1}/ {paletteCase.Colors.Count}";

            // This writes into the BodyFragment object itself, the same one stored in
            // bodyFragments.
            bodyFragment.IdColor.y = id;

            avatarBody.ViewColor(bodyFragment, paletteCase.Colors[id]);

            // The row now sits on a different palette entry, so the rows sharing its color are
            // gathered again.
            SelectPalleteColors();
        }
    }

    /// <summary>
    /// Takes the name typed in the warning window's input field and shows it. It stores the name in
    /// the model data and saves it as localized text keyed by the body object's name, under path
    /// GData and key GModel. Then it saves the model.
    /// </summary>
    private static void ReNameModel()
    {
        string str = ui.WarningWindow.transform.GetChild(4).GetComponent<TMP_InputField>().text;

        ui.modelName.text = str;

        avatarBody.Data.Name = str;

        SaveLocalization(str, avatarBody.Body.name, "GData", "GModel");

        FileLoader.Saver.SaveGModel(avatarBody);
    }

    /// <summary>
    /// The preset's localized text is stored under its index, in the file named by the model key
    /// plus "Preset", where the loader reads it.
    /// </summary>
    private static void ReNamePreset()
    {
        string str = ui.WarningWindow.transform.GetChild(4).GetComponent<TMP_InputField>().text;

        ui.modelPresetName.text = str;

        avatarBody.Data.SetName(str);

        SaveLocalization(avatarBody.Data.GetName(), avatarBody.Data.GetKey().ToString(), "GData", avatarBody.Body.name + "Preset");

        FileLoader.Saver.SaveGModel(avatarBody);
    }

    /// <summary>
    /// Rebuilds the layer rows for the model. Row i always matches bodyFragments[i], and the button
    /// handlers rely on that index.
    /// </summary>
    private static void OpenModel(int model)
    {
        // The previous avatar is cleared before the new one is fetched.
        ui.avatarC.ClearAvatar();

        AvatarController.AvatarBody avatar = ui.avatarC.GetAvatar(model, null);

        ui.modelName.text = avatar.Data.Name;

        ui.modelPresetName.text = avatar.Data.GetName();

        int layer = ui.GetLayer("AvatarLayer");

        // Rows are removed from the last child down, so the indexes still to visit stay valid
        // while children are taken out.
        for (int i = ui.AvatarLayerList.childCount - 1; i >= 0; i--)
        {
            ui.RemoveObject(ui.AvatarLayerList.GetChild(i), layer);
        }

        bodyFragments = new List<AvatarController.AvatarBody.BodyFragment>();

        for (int j = 0; j < layers.Length; j++)
        {
            List<string> name = avatar.GetLayerName(layers[j]);

            List<AvatarController.AvatarBody.BodyFragment> list = avatar.GetLayer(layers[j]);

            for (int i = 0; i < list.Count; i++)
            {
                GameObject g = ui.CreateObject(layer, ui.AvatarLayerList);

                g.GetComponent<Image>().color = ui.Colors[0];

                g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = name[i];

                // Read before the Add below, so id equals this row's index, which the button
                // handlers capture.
                int id = bodyFragments.Count;

                Vector2Int idColor = list[i].IdColor;

                PaletteCase paletteCase = palettes[idColor.x];

                // Row children are: 0 name, 1 palette strip button, 2 color swatch, 3 color
                // counter, 4 and 5 add and remove color, 6 palette window button with the palette
                // name, 7 and 8 next and previous color.
                BindColorSelector(g.transform.GetChild(1).GetComponent<Button>(), id, g.transform.GetChild(2).GetComponent<Image>());

                g.transform.GetChild(1).GetComponent<Image>().sprite = paletteCase.Map;

                g.transform.GetChild(2).GetComponent<Image>().color = paletteCase.Colors[idColor.y];

                // The counter is 1-based: color index 0 of a 5-color palette reads 1/ 5.
                g.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = $"{idColor.y + 1}/ {paletteCase.Colors.Count}";

                BindColorEdit(g.transform.GetChild(4).GetComponent<Button>(), id, true);

                BindColorEdit(g.transform.GetChild(5).GetComponent<Button>(), id, false);

                BindPaletteWindow(g.transform.GetChild(6).GetComponent<Button>(), id);

                g.transform.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = palettes[list[i].IdColor.x].Name;

                BindColorSwitch(g.transform.GetChild(7).GetComponent<Button>(), id, true);

                BindColorSwitch(g.transform.GetChild(8).GetComponent<Button>(), id, false);

                avatar.ViewColor(list[i], palettes[idColor.x].Colors[idColor.y]);

                bodyFragments.Add(list[i]);
            }
        }

        // A model with fewer rows than the selected row's number starts on its first row.
        if (selectLayer >= bodyFragments.Count) selectLayer = 0;

        ui.AvatarLayerList.GetChild(selectLayer).GetComponent<Image>().color = ui.Colors[1];

        // avatarBody is set only after the rows exist and before ReloadPresetPallete, which reads
        // its presets.
        avatarBody = avatar;

        SelectPallete();

        SelectPalleteColors();

        ReloadPresetPallete();
    }

    /// <summary>
    /// Gives each preset of the open model a preview sprite with one pixel column per palette in
    /// the preset, as tall as the longest of those palettes. Pixel row 0 is at the bottom of a
    /// Unity texture, so each column runs from the first color upward. A shorter palette repeats
    /// its last color to fill its column: palettes of 3 and 5 colors give a 2 by 5 texture, and
    /// rows 3 and 4 of the first column use its color 2.
    /// </summary>
    private static void ReloadPresetPallete()
    {
        foreach (AvatarController.AvatarData.PresetModel preset in avatarBody.Data.Presets)
        {
            int mSize = 0;

            foreach(int i in preset.PaletteIds)
                if (palettes[i].Colors.Count > mSize)
                    mSize = palettes[i].Colors.Count;

            Texture2D texture = new Texture2D(preset.PaletteIds.Length, mSize);

            texture.filterMode = FilterMode.Point;

            for (int i = 0; i < preset.PaletteIds.Length; i++)
            {
                PaletteCase paletteCase = palettes[preset.PaletteIds[i]];

                for (int j = 0; j < mSize; j++)
                {
                    Color colorL = j >= paletteCase.Colors.Count ? paletteCase.Colors[paletteCase.Colors.Count - 1] : paletteCase.Colors[j];

                    texture.SetPixel(i, j, colorL);
                }
            }

            texture.Apply();

            preset.Pallete = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        }
    }

    /// <summary>
    /// Maps action keys to the English prompt shown in the warning window. Any other string is
    /// logged and returned unchanged, including full sentences such as the ones Edit passes.
    /// </summary>
    private static string UIText(string str)
    {
        switch (str)
        {
            case "RemoveColor":
                str = "Are you sure you want to remove this color?";
                break;
            case "CopyPallete":
                str = "Are you sure you want to create a copy of the palette? Enter a new palette name in the field below";
                break;
            case "CreatePallete":
                str = "Are you sure you want to create a new palette? Enter a new palette name in the field below";
                break;
            case "ReNamePallete":
                str = "Are you sure you want to change the name of the palette? Enter a new palette name in the field below";
                break;
            case "ErrorNewPallete":
                str = "\nThis palette has already been created, please choose another name";
                break;
            case "SwitchPalleteGroup":
                str = "Select the group to which the palette will belong";
                break;
            case "DeletePallete":
                str = "Are you sure you want to delete the palette";
                break;
            case "Exit":
                str = "Are you sure you want to exit?";
                break;
            default:
                Debug.Log(str);
                break;
        }

        return str;
    }

    /// <summary>
    /// Opens the warning window for an action and wires its confirm button (child 2). Old confirm
    /// listeners are cleared, then two listeners close the window, so an action added by a case
    /// below runs after the window is already hidden. The input field (child 4) keeps its text, so
    /// the action can still read it. Some cases act at once and close the window without waiting
    /// for confirmation.
    /// </summary>
    public static void PreEdit(string str, int id)
    {
        ui.WarningWindow.SetActive(true);

        ui.UiLook = true;

        Transform trans = ui.WarningWindow.transform;
        trans.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ui.WarningWindow.SetActive(false));
        trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ui.UiLook = false);
        trans.GetChild(1).GetComponent<TextMeshProUGUI>().text = UIText(str);
        // The name field and the group list are hidden by default; only the cases that need them
        // show them again.
        trans.GetChild(4).gameObject.SetActive(false);
        trans.GetChild(5).gameObject.SetActive(false);
        switch (str)
        {
            case "Exit":
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => Application.Quit());
                break;
            // Start calls this key to give button child 3 its close listeners. Unlike child 2's
            // listeners, child 3's are not cleared anywhere in this class.
            case "Start":
                trans.GetChild(3).GetComponent<Button>().onClick.AddListener(() => ui.WarningWindow.SetActive(false));
                trans.GetChild(3).GetComponent<Button>().onClick.AddListener(() => ui.UiLook = false);
                ui.WarningWindow.SetActive(false);
                ui.UiLook = false;
                break;
            case "RemoveColor":
                Vector2Int idColor = bodyFragments[id].IdColor;
                // A palette with a single color cannot lose it, so the window closes at once with
                // no action. AddColor repeats this check.
                if (palettes[idColor.x].Colors.Count == 1) { ui.WarningWindow.SetActive(false); ui.UiLook = false; return; }
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => AddColor(id, false));
                break;

            case "SelectPallete":
                // Choosing a palette applies it right away, with no confirmation.
                SetPalleteData();
                ui.WarningWindow.SetActive(false);
                ui.UiLook = false;
                break;

            case "CopyPallete":
                // The lambda reads selectPallet when confirm is clicked, and a value of 0 or more
                // sends Edit down its copy branch. ButtonPallete opens this case only while a
                // palette is selected.
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => Edit(selectPallet));
                trans.GetChild(4).gameObject.SetActive(true);
                // A string plus an int concatenates, so a palette named Warm is offered as Warm1.
                trans.GetChild(4).GetComponent<TMP_InputField>().text = sortPalettes[selectPallet].Name + 1;
                break;

            case "CreatePallete":
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => Edit(-1));
                trans.GetChild(4).gameObject.SetActive(true);
                trans.GetChild(4).GetComponent<TMP_InputField>().text = "NewPallete" + 1;
                break;

            case "ReNamePallete":
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => Edit(-2));
                trans.GetChild(4).gameObject.SetActive(true);
                trans.GetChild(4).GetComponent<TMP_InputField>().text = sortPalettes[selectPallet].Name;
                break;

            case "ReNameModel":
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ReNameModel());
                trans.GetChild(4).gameObject.SetActive(true);
                trans.GetChild(4).GetComponent<TMP_InputField>().text = avatarBody.Data.Name;
                break;

            case "ReNameModelPreset":
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ReNamePreset());
                trans.GetChild(4).gameObject.SetActive(true);
                trans.GetChild(4).GetComponent<TMP_InputField>().text = avatarBody.Data.GetName();
                break;

            case "SwitchPalleteGroup":
                // Group buttons in child 5 are added in layers order, so a child's index equals
                // its group number; the current group is then highlighted.
                trans.GetChild(5).gameObject.SetActive(true);
                for (int i = 0; i < trans.GetChild(5).childCount; i++)
                    trans.GetChild(5).GetChild(i).GetComponent<Image>().color = ui.Colors[1];
                trans.GetChild(5).GetChild(sortPalettes[selectPallet].Tayp).GetComponent<Image>().color = ui.Colors[2];
                // Confirm only closes the window until SelectGroup adds a SwitchTaypPal listener
                // for the chosen group.
                trans.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ui.WarningWindow.SetActive(false));
                break;

            // Runs from SelectGroup's listener with id as the new group. Groups are saved for all
            // palettes, and the list jumps to the palette inside its new group.
            case "SwitchTaypPal":
                PaletteCase paletteCase = sortPalettes[selectPallet];
                paletteCase.Tayp = id;
                FileLoader.Saver.SavePalleteTayp(palettes);
                SwitchPallete(paletteCase.GlobalId);
                ui.WarningWindow.SetActive(false);
                ui.UiLook = false;
                break;
            default:
                Debug.Log(str);
                break;
        }
    }

    /// <summary>
    /// Adds or removes a color in row id's palette. Then it rebuilds the strip, saves the palette,
    /// refreshes the avatar picture, and updates the counter and strip of every row on that
    /// palette. The row is selected first, so selectLayer equals id from then on.
    /// </summary>
    private static void AddColor(int id, bool add)
    {
        SwitchLayerUI(id);

        Vector2Int idColorLayer = bodyFragments[selectLayer].IdColor;

        PaletteCase paletteCase = palettes[idColorLayer.x];

        if (add)
        {
            int size = paletteCase.Colors.Count;

            // Adding copies the row's current color to the end and moves only this row onto it:
            // with 4 colors and the row on 2, color 2 is copied to index 4 and the row shows 5/ 5.
            paletteCase.Colors.Add(paletteCase.Colors[bodyFragments[selectLayer].IdColor.y]);

            ui.AvatarLayerList.GetChild(selectLayer).GetChild(2).GetComponent<Image>().color = paletteCase.Colors[size];

            bodyFragments[selectLayer].IdColor.y = size;
        }
        else
        {
            if (paletteCase.Colors.Count == 1) return;

            // id is reused as the index of the color to remove.
            id = idColorLayer.y;

            paletteCase.Colors.RemoveAt(id);

            // Rows of this palette whose index is after the removed color are moved down by one; rows
            // on it take the color that moved into its place, or the new last one.
            for (int i = 0; i < bodyFragments.Count; i++)
                if(bodyFragments[i].IdColor.x == idColorLayer.x)
                    if (bodyFragments[i].IdColor.y >= id)
                    {
                    // With 5 colors, removing 2 leaves rows on 2 where they are, now showing the
                    // old color 3, and moves rows on 3 and 4 to 2 and 3. Removing 4 makes the
                    // count 4, so rows on 4 move to 3.
                    if (bodyFragments[i].IdColor.y > id || id == paletteCase.Colors.Count)
                        bodyFragments[i].IdColor.y--;

                    ui.AvatarLayerList.GetChild(i).GetChild(2).GetComponent<Image>().color = paletteCase.Colors[bodyFragments[i].IdColor.y];

                    avatarBody.ViewColor(bodyFragments[i], paletteCase.Colors[bodyFragments[i].IdColor.y]);
                }
            
        }

        SelectPalleteColors();

        paletteCase.TileList();

        FileLoader.Saver.SavePallete(paletteCase);

        // The model data receives a new ui.PhotoAvatar() picture under the avatar's name.
        avatarBody.Data.SetAvatar(ui.PhotoAvatar(), avatarBody.Name);

        for (int i = 0; i < bodyFragments.Count; i++)
            if (bodyFragments[i].IdColor.x == idColorLayer.x)
            {
                ui.AvatarLayerList.GetChild(i).GetChild(3).GetComponent<TextMeshProUGUI>().text = $"{bodyFragments[i].IdColor.y + 1}/ {paletteCase.Colors.Count}";

                ui.AvatarLayerList.GetChild(i).GetChild(1).GetComponent<Image>().sprite = paletteCase.Map;
            }
    }

    /// <summary>
    /// Stores a color in the selected row's palette entry, rebuilds and saves the strip, and
    /// refreshes the avatar picture. Swatches and the body are not updated here: ReloadColor reads
    /// the stored color back onto them, and ReloadAvatarColor previews a color without storing it.
    /// </summary>
    public static void SetColor(Color color)
    {
        Vector2Int idColorLayer = bodyFragments[selectLayer].IdColor;

        PaletteCase paletteCase = palettes[idColorLayer.x];

        paletteCase.Colors[idColorLayer.y] = color;

        paletteCase.TileList();

        FileLoader.Saver.SavePallete(paletteCase);

        avatarBody.Data.SetAvatar(ui.PhotoAvatar(), avatarBody.Name);

        // Every row on this palette shows the same Map; SelectPallete gathered their strip images.
        foreach(Image i in selectPalletes)
        {
            i.sprite = paletteCase.Map;
        }
    }

    /// <summary>
    /// Old listeners are removed before the row's own is added, leaving exactly one.
    /// </summary>
    private static void BindColorSelector(Button button, int i, Image image)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => OpenColorSelector(i, image));
    }

    /// <summary>
    /// Selecting row i first makes selectColors hold the rows on its palette entry. The picker then
    /// receives that list together with the swatch's RectTransform.
    /// </summary>
    private static void OpenColorSelector(int i, Image image)
    {
        SwitchLayerUI(i);

        palleteUnit.OpenCase(selectColors, image.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Sets up the whole editor, and it must run before any other public method. The palette list
    /// stays empty until FileLoader loads it, after the buttons are made.
    /// </summary>
    public static void Start(PaletteManagerUI _ui)
    {
        ui = _ui;

        palettes = new List<PaletteCase>();

        palleteUnit = ui.palleteUnit.GetComponent<PalleteUnit>();

        PreEdit("Start", 0);

        // Creates palletMaxSize palette buttons once; LoadPalletes fills them or hides them for
        // each page.
        int l = ui.GetLayer("PaletteButton");

        for (int i = 0; i < palletMaxSize; i++)
        {
            GameObject g = ui.CreateObject(l, ui.PalletList);

            BindPaletteSelect(g.GetComponent<Button>(), i);
        }

        l = ui.GetLayer("IconButton");

        // Group tabs start at -1 for All, so head child n + 1 is group n.
        for (int i = -1; i < layers.Length; i++) CreateGroupButtons(i, ref l);

        // Buttons 0 and 1 page the palette list forward and back, passing -1 and -2 to
        // SwitchPallete.
        ui.Buttons[0].onClick.AddListener(() => SwitchPallete(-1));
        ui.Buttons[1].onClick.AddListener(() => SwitchPallete(-2));
        ui.Buttons[2].onClick.AddListener(() => ui.PalletWindow.SetActive(false));
        ui.Buttons[3].onClick.AddListener(() => PreEdit("ReNameModel", 0));
        ui.Buttons[4].onClick.AddListener(() => PreEdit("ReNameModelPreset", 0));
        ui.Buttons[5].onClick.AddListener(() => SelectModel("Model"));
        ui.Buttons[6].onClick.AddListener(() => SelectModel("Preset"));
        ui.Buttons[7].onClick.AddListener(() => ui.ModelWindow.SetActive(false));

        // Each key is both a button label and the PreEdit action that button opens.
        string[] strings = new string[]
        {
            "CreatePallete",
            "CopyPallete",
            "SelectPallete",
            "ReNamePallete",
            "SwitchPalleteGroup",
        };

        for (int i = 0; i < strings.Length; i++)
        {
            GameObject g = ui.CreateObject(l, ui.PalletListButton);

            ButtonPallete(g.GetComponent<Button>(), strings[i]);

            g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = strings[i];
        }

        // Palettes must be loaded before OpenModel, which looks them up through each fragment's
        // IdColor.
        palettes = FileLoader.Loader.LoadPalletes();

        OpenModel(selectModel);

        // -2 applies the current group, which is 0 at first. sortPalettes is still null here, so
        // no palette is selected afterwards and selectPallet becomes -1.
        SortPallet(-2);

        LoadPalletes();

        ui.PalletWindow.SetActive(false);

        ui.ModelWindow.SetActive(false);
    }

    /// <summary>
    /// Fills the model window with one icon per model, or per preset of the open model, and binds
    /// each icon. Model icons use each model's first preset picture and have no palette sprite.
    /// Preset icons also show the sprite that ReloadPresetPallete built.
    /// </summary>
    private static void SelectModel(string mode)
    {
        ui.SelectModelText.text = $"Select {mode}";

        Debug.Log(avatarBody.Name);

        Debug.Log(avatarBody.Name);

        ui.ModelWindow.SetActive(true);

        List<Sprite> sprites = new List<Sprite>();
        List<string> strings = new List<string>();
        List<Sprite> sprites2 = new List<Sprite>();

        switch (mode)
        {
            case "Model":
                // The loop bound comes from Bodys but the data comes from avatarDataModel, so both
                // need an entry for each model.
                for (int i = 0; i < ui.avatarC.Bodys.Length; i++)
                {
                    sprites.Add(ui.avatarC.avatarDataModel[i].Presets[0].Avatar);
                    strings.Add(ui.avatarC.avatarDataModel[i].Name);
                    sprites2.Add(null);
                }
                break;

            case "Preset":
                for (int i = 0; i < avatarBody.Data.Presets.Count; i++)
                {
                    sprites.Add(ui.avatarC.avatarDataModel[selectModel].Presets[i].Avatar);
                    strings.Add(ui.avatarC.avatarDataModel[selectModel].Presets[i].Name);
                    sprites2.Add(ui.avatarC.avatarDataModel[selectModel].Presets[i].Pallete);
                }

                break;
        }


        int layer = ui.GetLayer("AvatarModelIcon");

        // Old icons are removed from the last child down.
        for (int i = ui.ModelList.childCount - 1; i >= 0; i--)
        {
            ui.RemoveObject(ui.ModelList.GetChild(i), layer);
        }

        for (int i = 0; i < sprites.Count; i++)
        {
            GameObject g = ui.CreateObject(layer, ui.ModelList);

            Transform t = g.transform;

            t.GetChild(0).GetComponent<TextMeshProUGUI>().text = strings[i];

            t.GetChild(1).GetComponent<Image>().sprite = sprites[i];

            t.GetChild(2).GetComponent<Image>().sprite = sprites2[i];

            g.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        // Binding runs after all icons exist, so icon i matches entry i of the lists above.
        switch (mode)
        {
            case "Model":
                for (int i = 0; i < sprites.Count; i++)
                    BindModelSelect(ui.ModelList.GetChild(i).GetComponent<Button>(), i);
                break;

            case "Preset":
                for (int i = 0; i < sprites.Count; i++)
                    BindPresetSelect(ui.ModelList.GetChild(i).GetComponent<Button>(), i);
                break;

        }

    }

    private static void SaveLocalization(string str, string id, string path, string key)
    {
        SaveLocalization(new[] { str }, new[] { id }, path, key);
    }

    /// <summary>
    /// Opens the localization file for path and key, adds each id and text pair, then saves the
    /// file; id must have at least as many entries as str. The single-pair overload wraps its
    /// arguments in one-element arrays.
    /// </summary>
    private static void SaveLocalization(string[] str, string[] id, string path, string key)
    {
        FileLoader.Saver.OpenLocalization(path, key);

        for (int i = 0; i < str.Length; i++)
            FileLoader.Saver.AddLocalization(id[i], str[i]);

        FileLoader.Saver.SaveLocalization(path, key);
    }

    /// <summary>
    /// Makes a copy called name, or returns null when a palette already has exactly that name. Its
    /// GlobalId is palettes.Count, the index it takes once Edit appends it. This method saves the
    /// copy but does not add it to palettes.
    /// </summary>
    private static PaletteCase CreatePalette(PaletteCase paletteCase, string name)
    {
        Debug.Log(name);

        int id = palettes.FindIndex(p => p.Name == name);

        if (id != -1) return null;

        PaletteCase palc = new PaletteCase(paletteCase, name, palettes.Count);

        SaveLocalization(name, palc.GlobalId.ToString(), "Pallete", "Pallete");

        FileLoader.Saver.SavePallete(palc);

        return palc;
    }

    /// <summary>
    /// Makes a one-color palette in group tayp with ui.Colors[1] as its color, using the same name
    /// check and GlobalId rule as the copy.
    /// </summary>
    private static PaletteCase CreatePalette(string name, int tayp)
    {
        int id = palettes.FindIndex(p => p.Name == name);

        if (id != -1) return null;

        PaletteCase palc = new PaletteCase(name, palettes.Count);

        palc.Tayp = tayp;

        palc.Colors.Add(ui.Colors[1]);

        palc.TileList();

        SaveLocalization(name, palc.GlobalId.ToString(), "Pallete", "Pallete");

        FileLoader.Saver.SavePallete(palc);

        return palc;
    }

    /// <summary>
    /// mode -2 goes back a page, -1 goes forward, and -3 goes to the first page. Any other value is
    /// a GlobalId to open inside its group.
    /// </summary>
    private static void SwitchPallete(int mode)
    {

        switch (mode)
        {
            case -2:
                if (palletPage > 0)
                {
                    palletPage--;
                }

                break;

            case -1:
                // Moves on only when the next page starts at an existing palette.
                if ((palletPage + 1) * palletMaxSize < sortPalettes.Count)
                {
                    palletPage++;
                }
                break;

            case -3:
                palletPage = 0;

                break;

            default:

                Debug.Log(mode);

                // Shows the palette's group first, so opening a palette from All switches to its
                // group. SortPallet does nothing when that group is already shown.
                SortPallet(palettes[mode].Tayp);

                int id = sortPalettes.FindIndex(x => x.GlobalId == mode);

                // Index 85 in the group lands on page 85 / 40 = 2, the third page, in slot 5.
                palletPage = id / palletMaxSize;

                selectPallet = id;

                break;
        }

        // Page count rounds up, and an empty list still has one page: 40 palettes show 1 page, 41
        // show 2, and 0 give (0 - 1) / 40 + 1 = 1, since integer division rounds toward zero.
        ui.pageText.text = $"{1 + palletPage}/{(sortPalettes.Count - 1) / palletMaxSize + 1}";

        LoadPalletes();
    }

    /// <summary>
    /// Rebuilds sortPalettes for group tayp (-1 is All, -2 re-applies the current group),
    /// highlights its tab and returns to page 0. A request for the group already shown returns at
    /// once; the tab buttons make up for this by calling LoadPalletes afterwards.
    /// </summary>
    private static void SortPallet(int tayp)
    {
        if (tayp == palletTayp) return;

        if (tayp == -2)
        {
            tayp = palletTayp;
        }
        else palletTayp = tayp;

        for (int i = 0; i < ui.PalletListHead.childCount; i++)
            ui.PalletListHead.GetChild(i).GetComponent<Image>().color = ui.Colors[1];

        // Tab 0 is All, so group n is tab n + 1.
        ui.PalletListHead.GetChild(tayp + 1).GetComponent<Image>().color = ui.Colors[2];

        // The selection follows its palette into the new list.
        PaletteCase selected = selectPallet == -1 ? null : sortPalettes?[selectPallet];

        if (tayp == -1)
        {
            // All uses the palettes list itself, so palettes appended to palettes also appear
            // here. Edit checks for this before adding to sortPalettes.
            sortPalettes = palettes;
        }
        else
        {
            sortPalettes = new List<PaletteCase>();

            foreach (PaletteCase paletteCase in palettes)
                if (paletteCase.Tayp == tayp)
                    sortPalettes.Add(paletteCase);
        }

        // Matched by reference; the result is -1 when the selected palette is not in this group.
        selectPallet = sortPalettes.IndexOf(selected);

        SwitchPallete(-3);
    }

    /// <summary>
    /// Shows up to palletMaxSize palettes starting at palletPage * palletMaxSize and hides unused
    /// buttons. The selected palette is highlighted only when it is on this page.
    /// </summary>
    private static void LoadPalletes()
    {
        // With 50 palettes on page 1, id is 40 and size is 10, so buttons 0 to 9 show palettes 40
        // to 49 and the rest are hidden.
        int id = palletPage * palletMaxSize;

        int size = sortPalettes.Count - id;

        if (size > palletMaxSize) size = palletMaxSize;

        for (int i = 0; i < ui.PalletList.childCount; i++)
        {
            if (i < size)
            {
                ui.PalletList.GetChild(i).gameObject.SetActive(true);

                int idL = id + i;

                ui.PalletList.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = sortPalettes[idL].Name;

                ui.PalletList.GetChild(i).GetChild(1).GetComponent<Image>().sprite = sortPalettes[idL].Map;

                // Every shown button is reset to the normal color before the selected one is
                // highlighted.
                ui.PalletList.GetChild(i).GetComponent<Image>().color = ui.Colors[1];
            }
            else
            {
                ui.PalletList.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (selectPallet - id > -1 && selectPallet - id < size)
        {
            ui.PalletList.GetChild(selectPallet - id).GetComponent<Image>().color = ui.Colors[2];
        }
    }

    /// <summary>
    /// num is a button slot on the current page, and the selection becomes a list index: slot 3 on
    /// page 2 is 83. Inactive buttons get no clicks, so the index exists.
    /// </summary>
    private static void SelectPallet(int num)
    {
        int id = palletPage * palletMaxSize;

        int size = sortPalettes.Count - id;

        if (selectPallet - id > -1 && selectPallet - id < size)
        {
            ui.PalletList.GetChild(selectPallet - id).GetComponent<Image>().color = ui.Colors[1];
        }

        selectPallet = id + num;

        ui.PalletList.GetChild(num).GetComponent<Image>().color = ui.Colors[2];
    }

    /// <summary>
    /// Puts the selected palette on the selected row at its first color, saves the model and
    /// updates the row. IdColor changes before the selection lists are rebuilt, so the lists gather
    /// rows by the new palette.
    /// </summary>
    private static void SetPalleteData()
    {
        AvatarController.AvatarBody.BodyFragment bodyFragment = bodyFragments[selectLayer];

        PaletteCase paletteCase = sortPalettes[selectPallet];

        // The GlobalId is stored as the palette index in IdColor.x.
        bodyFragment.IdColor.x = paletteCase.GlobalId;
        bodyFragment.IdColor.y = 0;

        ui.PalletWindow.SetActive(false);

        FileLoader.Saver.SaveGModel(avatarBody);

        SelectPallete();

        SelectPalleteColors();

        Transform t = ui.AvatarLayerList.GetChild(selectLayer);

        t.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = paletteCase.Name;

        t.GetChild(3).GetComponent<TextMeshProUGUI>().text = $"{1}/ {paletteCase.Colors.Count}";

        t.GetChild(1).GetComponent<Image>().sprite = paletteCase.Map;

        t.GetChild(2).GetComponent<Image>().color = paletteCase.Colors[0];

        avatarBody.ViewColor(bodyFragment, paletteCase.Colors[0]);
    }

    /// <summary>
    /// Adding a color acts at once; removing one goes through the confirmation window.
    /// </summary>
    private static void BindColorEdit(Button button, int id, bool add)
    {
        button.onClick.RemoveAllListeners();

        if (add)
            button.onClick.AddListener(() => AddColor(id, add));
        else
            button.onClick.AddListener(() => PreEdit("RemoveColor", id));
    }

    /// <summary>
    /// Opens the palette window on the row's palette: the row is selected, then the list jumps to
    /// the group and page that hold IdColor.x.
    /// </summary>
    private static void BindPaletteWindow(Button button, int id)
    {
        button.onClick.RemoveAllListeners();

        button.onClick.AddListener(() =>
        {
            ui.PalletWindow.SetActive(true);

            SwitchLayerUI(id);

            SwitchPallete(bodyFragments[id].IdColor.x);
        });
    }

    /// <summary>
    /// Passing the row id makes SwitchLayerSize select that row before stepping its color.
    /// </summary>
    private static void BindColorSwitch(Button button, int id, bool add)
    {
        button.onClick.RemoveAllListeners();

        button.onClick.AddListener(() => SwitchLayerSize(add, id));
    }

    /// <summary>
    /// Listeners are not cleared here; Start binds each button once.
    /// </summary>
    private static void BindPaletteSelect(Button button, int num)
    {
        button.onClick.AddListener(() => SelectPallet(num));
    }

    /// <summary>
    /// num -1 adds only the All tab. Each group 0 and up also gets a button in the warning window's
    /// group list (child 5), added in the same order, so its child index equals num.
    /// </summary>
    private static void CreateGroupButtons(int num, ref int l)
    {
        GameObject g = ui.CreateObject(l, ui.PalletListHead);

        string str = num == -1 ? "All" : layers[num];

        g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = str;

        g.GetComponent<Button>().onClick.AddListener(() => SortPallet(num));

        // LoadPalletes redraws the list even when SortPallet returned early because the group was
        // already shown.
        g.GetComponent<Button>().onClick.AddListener(() => LoadPalletes());

        if (num == -1) return;

        g = ui.CreateObject(l, ui.WarningWindow.transform.GetChild(5));

        g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = str;

        g.GetComponent<Button>().onClick.AddListener(() => SelectGroup(num));
    }

    /// <summary>
    /// Highlights group id in the warning window and adds a confirm listener that moves the
    /// selected palette to that group. Each click adds one more listener without removing earlier
    /// ones.
    /// </summary>
    private static void SelectGroup(int id)
    {
        for (int i = 0; i < ui.WarningWindow.transform.GetChild(5).childCount; i++)
        {
            ui.WarningWindow.transform.GetChild(5).GetChild(i).GetComponent<Image>().color = ui.Colors[1];
        }

        ui.WarningWindow.transform.GetChild(5).GetChild(id).GetComponent<Image>().color = ui.Colors[2];

        Debug.Log(id);

        ui.WarningWindow.transform.GetChild(2).GetComponent<Button>().onClick.
            AddListener(() => PreEdit("SwitchTaypPal", id));
    }

    /// <summary>
    /// Every action but CreatePallete works on the selected palette, so it waits for one.
    /// </summary>
    private static void ButtonPallete(Button button, string str)
    {
        button.onClick.AddListener(() => { if (selectPallet != -1 || str == "CreatePallete") PreEdit(str, -1); });
    }

    /// <summary>
    /// Completes a create (-1), a rename (-2) or a copy (any other id) using the name typed in the
    /// window. PreEdit's close listeners have already hidden the window when this runs. A rejected
    /// name reopens it with the prompt plus an error, and the confirm listeners stay in place for
    /// another try.
    /// </summary>
    private static void Edit(int id)
    {
        string name = ui.WarningWindow.transform.GetChild(4).GetComponent<TMP_InputField>().text;

        Debug.Log(name);

        PaletteCase paletteCase = null;

        // A palette made under All (-1) joins the first group, since every palette has one.
        if (id == -1)
            paletteCase = CreatePalette(name, palletTayp == -1 ? 0 : palletTayp);
        else if (id == -2)
        {
            // A rename needs a name that no palette has, the renamed one included, so keeping the
            // current name also fails.
            int exitsId = palettes.FindIndex(p => p.Name == name);

            if (exitsId == -1)
            {
                paletteCase = sortPalettes[selectPallet];

                paletteCase.Name = name;

                // A rename keeps the GlobalId, so the localized text is rewritten under the same
                // id.
                SaveLocalization(paletteCase.Name, paletteCase.GlobalId.ToString(), "Pallete", "Pallete");

                for (int i = 0; i < bodyFragments.Count; i++)
                    if (bodyFragments[i].IdColor.x == paletteCase.GlobalId)
                    {
                        ui.AvatarLayerList.GetChild(i).GetChild(6).GetChild(0).
                            GetComponent<TextMeshProUGUI>().text = name;
                    }

                // Only the selected palette's button text changes, and only when that button is on
                // the current page.
                int idP = palletPage * palletMaxSize;

                int size = sortPalettes.Count - idP;

                if (selectPallet - idP > -1 && selectPallet - idP < size)
                {
                    ui.PalletList.GetChild(selectPallet - idP).GetChild(0).GetComponent<TextMeshProUGUI>().text = name;
                }

                // A rename ends here; the row's palette and the selection lists stay unchanged.
                return;
            }
            else
            {
                Debug.Log(exitsId);
            }
        }
        else paletteCase = CreatePalette(sortPalettes[selectPallet], name);

        if (paletteCase == null)
        {
            switch (id)
            {
                case -1:
                    name = "Are you sure you want to create a new palette? Enter a new palette name in the field below";
                    break;
                case -2:
                    name = "Are you sure you want to change the name of the palette? Enter a new palette name in the field below";
                    break;
                default:
                    name = "Are you sure you want to create a copy of the palette? Enter a new palette name in the field below";
                    break;
            }
            // UIText returns these sentences unchanged, so the shown text is the prompt followed
            // by the error line.
            ui.WarningWindow.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = 
                UIText(name) + UIText("ErrorNewPallete");
            ui.WarningWindow.SetActive(true);
        }
        else
        {
            // Appended at index GlobalId, so list index and GlobalId stay equal.
            palettes.Add(paletteCase);

            FileLoader.Saver.SavePalleteTayp(palettes);

            // Under All, sortPalettes is palettes itself, so adding it here as well would list the
            // palette twice.
            if (sortPalettes != palettes)
                sortPalettes.Add(paletteCase);

            Transform t = ui.AvatarLayerList.GetChild(selectLayer);

            t.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = paletteCase.Name;

            t.GetChild(3).GetComponent<TextMeshProUGUI>().text = $"{1}/ {paletteCase.Colors.Count}";

            // The row starts at the new palette's first color.
            bodyFragments[selectLayer].IdColor = new Vector2Int(paletteCase.GlobalId, 0);

            t.GetChild(1).GetComponent<Image>().sprite = paletteCase.Map;

            t.GetChild(2).GetComponent<Image>().color = paletteCase.Colors[0];

            avatarBody.ViewColor(bodyFragments[selectLayer], paletteCase.Colors[0]);

            FileLoader.Saver.SaveGModel(avatarBody);

            // Jumps to the new palette's group and page and selects it. The selection lists are
            // rebuilt afterwards for the new IdColor.
            SwitchPallete(paletteCase.GlobalId);

            LoadPalletes();

            SelectPallete();

            SelectPalleteColors();

            ui.WarningWindow.SetActive(false);
            ui.UiLook = false;
        }
    }

    /// <summary>
    /// selectModel is set before OpenModel, so later NextModel and preset calls start from the
    /// chosen model.
    /// </summary>
    private static void BindModelSelect(Button button, int id)
    {
        button.onClick.AddListener(() => selectModel = id);
        button.onClick.AddListener(() => OpenModel(id));
        button.onClick.AddListener(() => ui.ModelWindow.SetActive(false));
    }

    private static void BindPresetSelect(Button button, int id)
    {
        // The preset key is set first and its palettes put on the body, so the reopened model shows
        // that preset.
        button.onClick.AddListener(() => avatarBody.Data.SetKey(id));
        button.onClick.AddListener(() => { var fragments = avatarBody.GetLayers(); avatarBody.Data.SetLayers(fragments); avatarBody.Rand(fragments); });
        // OpenModel rebuilds every row from the fragments' IdColor values as they are after the
        // preset is applied.
        button.onClick.AddListener(() => OpenModel(selectModel));
        button.onClick.AddListener(() => ui.ModelWindow.SetActive(false));
    }
}

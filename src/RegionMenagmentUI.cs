/*
 * Drives the region screen. RegionMenagmentUI holds the scene references and a prefab factory, and
 * on Start hands itself to the static RegionMenagment, which keeps all screen state in static
 * fields. Start builds the region rows and the chef and worker portrait slots, adds the sample
 * regions, fills the first page, places name labels on the map and wires the buttons. Clicking a
 * row calls OpenRegion, which swaps the map window for the region window and fills the slots;
 * ClosedRegion swaps them back. Region paging steps by RegionList.childCount and worker paging by
 * WorkerList.childCount.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal class RegionMenagmentUI : MonoBehaviour
{
    public GameObject MainWindow;
    public GameObject RegionWindow;
    public GameObject StorageWindow;
    public GameObject MapWindow;
    public Transform MapScrean;
    public Transform ChefList;
    public Transform WorkerList;
    public Transform RegionList;
    public Button[] Buttons;

    public TextMeshProUGUI RegionText;
    public TextMeshProUGUI RegionWorkerText;
    public TextMeshProUGUI WorkerText;
    public TextMeshProUGUI ChefWorkerText;
    public TextMeshProUGUI MapNameText;
    public TextMeshProUGUI RegionSheetText;

    public GameObject OrigPotret;
    public GameObject OrigRegion;
    public GameObject OrigText;


    /// <param name="str">Potret, Region, Text</param>
    public GameObject CreateObject(string str, Transform trans)
    {
        // The new object is placed under trans. str must be one of the three names, because no
        // other case creates an object.
        GameObject go = null;
        switch (str)
        {
            case "Potret":
                go = Instantiate(OrigPotret);
                break;
            case "Region":
                go = Instantiate(OrigRegion);
                break;
            case "Text":
                go = Instantiate(OrigText);
                break;
        }
        go.transform.SetParent(trans);
        return go;
    }

    public void Start()
    {
        RegionMenagment.Start(this);
    }
}

internal static class RegionMenagment
{
    static RegionMenagmentUI ui;
    static bool[] openList;
    /// <summary>
    /// Zero-based page indices: pageNum is for the region list and pageWorker for the open region's
    /// workers.
    /// </summary>
    static int pageNum;
    static int pageWorker;

    static int Day;
    static int Hour;
    static int Minuts;

    /// <summary>
    /// Index into regions of the open region; it is -1 after ClosedRegion.
    /// </summary>
    static int selectRegion;

    static List<General.Region> regions;
    public static void Start(RegionMenagmentUI _ui)
    {
        ui = _ui;
        openList = new bool[2];

        ui.MapWindow.SetActive(true);
        ui.RegionWindow.SetActive(false);

        regions = new List<General.Region>();
        // The child counts of these lists set the page sizes, so these 12 rows, 4 chef slots and
        // 12 worker slots, plus any children the lists already had, decide how many entries one
        // page shows.
        for (int i = 0; i < 12; i++) ui.CreateObject("Region", ui.RegionList);
        for (int i = 0; i < 4; i++)
        {
            GameObject go = ui.CreateObject("Potret", ui.ChefList);
            Button b = go.GetComponent<Button>();
            // Going through SetButton copies i into a parameter, so each listener keeps its own
            // slot index instead of sharing the loop variable.
            SetButton(b, i, true);
        }
        for (int i = 0; i < 12; i++)
        {
            GameObject go = ui.CreateObject("Potret", ui.WorkerList);
            Button b = go.GetComponent<Button>();
            SetButton(b, i, false);
        }

        regions.Add(new General.Region("Восточная шахта", new Vector3Int(0, 50, 0)));
        regions.Add(new General.Region("Северная шахтаа", new Vector3Int(50, 0, 0)));
        regions.Add(new General.Region("Западные равнины", new Vector3Int(0, 70, 0)));
        regions.Add(new General.Region("Поместье", new Vector3Int(10, 40, 0)));
        regions.Add(new General.Region("Восточная окраина города", new Vector3Int(0, 60, 0)));
        regions.Add(new General.Region("Изумрудный пруд", new Vector3Int(-40, -10, 0)));
        regions.Add(new General.Region("Северный пригород", new Vector3Int(-5, 20, 0)));

        // Only the first region gets limits and staff; the others keep what the Region constructor
        // gives them.
        regions[0].ChefMax = 2;
        regions[0].WorkerMax = 4;
        regions[0].AddChef(new Charter("Gloria"),true);
        regions[0].AddWorker(new Charter("Chole"), true);
        regions[0].AddWorker(new Charter("Ashly"), true);
        regions[0].AddWorker(new Charter("Trish"), true);

        // OpenPage and CreateWorldMap read regions, so they run after the list is filled.
        OpenPage();

        CreateWorldMap();
        // Button layout: 0 and 1 page the regions back and forward, 2 closes the region, 3 and 4
        // page the workers.
        ui.Buttons[0].onClick.AddListener(() => NextPage(false));
        ui.Buttons[1].onClick.AddListener(() => NextPage(true));
        ui.Buttons[2].onClick.AddListener(() => ClosedRegion());
        ui.Buttons[3].onClick.AddListener(() => NextWorker(false));
        ui.Buttons[4].onClick.AddListener(() => NextWorker(true));
    }

    static void OpenCharter(int id, bool chef)
    {
        // id is the slot index; a worker slot adds the first index of the worker page shown.
        if (!chef) id += pageWorker * ui.WorkerList.childCount;
        List<Charter> list = chef ? regions[selectRegion].Chefs : regions[selectRegion].Worker;
        Debug.Log($"{id} {list.Count}");
        Charter charter = list[id];
    }

    public static void CreateWorldMap()
    {
        for (int i = 0; i < regions.Count; i++)
        {
            General.Region region = regions[i];
            GameObject go = ui.CreateObject("Text", ui.MapScrean);
            // Map units are scaled by 5 and offset from the map's position, so (0,50,0) lands 250
            // units above MapScrean.
            go.transform.position = region.Position * 5 + ui.MapScrean.position;
            go.GetComponent<TextMeshProUGUI>().text = region.NamePublic;
        }
    }

    static void OpenPage()
    {
        // The total rounds up, with at least one page: 7 or 12 regions over 12 rows give
        // (7 - 1) / 12 + 1 = 1, so the text reads "1/1", and 13 regions read "1/2".
        ui.RegionSheetText.text = $"{pageNum + 1}/{(regions.Count - 1) / ui.RegionList.childCount + 1}";
        // i is the index of the first region on this page and j walks the rows. regionId is a new
        // local on each pass, so each listener opens its own region.
        for (int i = pageNum * ui.RegionList.childCount, j = 0; j < ui.RegionList.childCount; j++)
        {
            int regionId = j + i;
            Button button = ui.RegionList.GetChild(j).gameObject.GetComponent<Button>();
            // Rows are reused on every page change; clearing keeps listeners from earlier pages
            // from also firing.
            button.onClick.RemoveAllListeners();
            TextMeshProUGUI Text = ui.RegionList.GetChild(j).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
            if (regions.Count > regionId)
            {
                General.Region region = regions[regionId];
                button.onClick.AddListener(() => OpenRegion(regionId));
                // The row shows the name followed by chefs/max and workers/max, so the first
                // region reads "... 1/2 3/4".
                Text.text = region.NamePublic+$" {region.Chefs.Count}/{region.ChefMax} {region.Worker.Count}/{region.WorkerMax}";
            }
            else Text.text = "";
        }
    }

    static void NextPage(bool next)
    {
        if (next)
        {
            // The page only advances if the next one would start at an existing region: with 7
            // regions, (0+1)*12 = 12 is not below 7, so the page stays.
            if ((pageNum + 1) * ui.RegionList.childCount < regions.Count)
            {
                pageNum++;
                OpenPage();
            }
        }
        else
        {
            if (pageNum > 0)
            {
                pageNum--;
                OpenPage();
            }
        }
    }

    static void NextWorker(bool next)
    {
        if (next)
        {
            // Reads the workers of regions[selectRegion], so a region must be open.
            if ((pageWorker + 1) * ui.WorkerList.childCount < regions[selectRegion].Worker.Count)
            {
                pageWorker++;
                OpenWorkPage();
            }
        }
        else
        {
            if (pageWorker > 0)
            {
                pageWorker--;
                OpenWorkPage();
            }
        }
    }

    /// <summary>
    /// Slot i shows charters[i]. Child 0 of each slot is the avatar image and child 1 the name
    /// text. Slots past the end of the list hide the image, clear the name and stop taking clicks,
    /// so OpenCharter only fires for filled slots.
    /// </summary>
    static void SetCharterInfo(List<Charter> charters, Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            bool active = i < charters.Count;
            if (active)
            {
                child.GetChild(0).gameObject.SetActive(true);
                child.GetChild(0).gameObject.GetComponent<Image>().sprite = charters[i].Avatar;
                child.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = charters[i].NamePublic;
            }
            else
            {
                child.GetChild(0).gameObject.SetActive(false);
                child.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = "";
            }
            child.gameObject.GetComponent<Button>().interactable = active;
        }
    }
    static void ClosedRegion()
    {
        // -1 means no region is open; worker paging and OpenCharter index regions[selectRegion],
        // so they belong to the open-region state only.
        selectRegion = -1;
        ui.RegionWindow.SetActive(false);
        ui.MapWindow.SetActive(true);
    }
    static void OpenRegion(int id)
    {
        ui.MapWindow.SetActive(false);
        ui.RegionWindow.SetActive(true);

        selectRegion = id;
        pageWorker = 0;
        General.Region region = regions[id];
        ui.RegionWorkerText.text = $"Region: {region.NamePublic}";
        ui.ChefWorkerText.text = $"Chef:{region.Chefs.Count}/{region.ChefMax}";
        ui.WorkerText.text = $"Worker:{region.Worker.Count}/{region.WorkerMax}";
        SetCharterInfo(region.Chefs, ui.ChefList);
        SetCharterInfo(region.Worker, ui.WorkerList);
    }

    public static void WorkTurn()
    {

    }

    internal static void SetButton(Button button, int id, bool chef)
    {
        // The lambda captures the parameters, so every button keeps its own id and chef flag.
        button.onClick.AddListener(() => OpenCharter(id, chef));
    }

    internal static void OpenWorkPage()
    {
        List<Charter> list = new List<Charter>();
        // Collects the workers from the first one on the current page to the end; SetCharterInfo
        // shows only as many as there are slots.
        for (int i = pageWorker * ui.WorkerList.childCount; i < regions[selectRegion].Worker.Count; i++) list.Add(regions[selectRegion].Worker[i]);
        SetCharterInfo(list, ui.WorkerList);
    }
}

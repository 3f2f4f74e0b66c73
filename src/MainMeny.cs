/*
 * Builds the start menu only when FileLoader.GData.Start() returns true: it makes one button per
 * item, wires each button to Mark with its item name, makes the language button open the language
 * window and show the current language's flag, and then calls Mark("ActorView") at once. Mark
 * loads the character room scene or quits the application.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
internal static class MainMeny
{
    static MainMenyUI ui;
    public static void Start(MainMenyUI _ui)
    {
        string[] itemName = new string[] { "ActorView", "Exit"};
        ui = _ui;
        if (FileLoader.GData.Start())
        {
            for (int i = 0; i < itemName.Length; i++)
            {
                GameObject go = ui.CreateObject("Button", ui.MainList);
                TMP_Text t = go.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
                // A per-iteration copy, so each delegate captures its own item name and not the
                // shared loop counter.
                string str = itemName[i];
                t.text = str;
                go.GetComponent<Button>().onClick.AddListener(delegate
                {
                    Mark(str);
                }
                );
            }
            ui.LangButton.GetComponent<Button>().onClick.AddListener(
                delegate
                {
                    ui.LangWindow.SetActive(true);
                }
            );
            ui.LangButton.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = FileLoader.GData.GetFlag(FileLoader.GData.GetLang());
            // The character room scene replaces the menu as soon as the menu has been built.
            Mark("ActorView");
        }
    }
    public static void SelectList(Transform[] trans)
    {

    }
    internal static void Mark(string com)
    {
        Debug.Log(com);
        switch (com)
        {
            case "ActorView":
                SceneManager.LoadScene("TestCarterRoom", LoadSceneMode.Single);
                break;
            case "Exit":
                Application.Quit();
                break;
        }
    }
}

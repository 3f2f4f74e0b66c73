/*
 * Holds the menu's prefabs, containers and colours. On Start it sets a 1366×768 windowed
 * resolution at 60 Hz and hands itself to MainMeny.Start; pressing Escape quits.
 */
using FileLoader;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainMenyUI : MonoBehaviour
{
    public GameObject OrigButton;
    public GameObject OrigIconButton;
    public GameObject LangWindow;
    public GameObject LangButton;
    public Transform MainList;
    public Transform LangList;
    public Color[] Colors;
    void Start()
    {
        Screen.SetResolution(1366, 768, false, 60);
        MainMeny.Start(this);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
    }
    /// <summary>
    /// Only "Button" creates an object, so callers must pass that name.
    /// </summary>
    public GameObject CreateObject(string name, Transform trans)
    {
        GameObject go = null;
        switch (name)
        {
            case "Button":
                go = Instantiate(OrigButton);
                break;
        }
        // SetParent keeps the clone's world position, because its default keeps world position.
        go.transform.SetParent(trans);
        return go;
    }
}

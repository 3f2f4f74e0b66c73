using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
namespace FileLoader 
{
internal static class GData
{
    /// <summary>
    /// Game data is read from a folder beside the data path, named with the _GameData suffix.
    /// </summary>
    public static string mainPath = Application.dataPath+"_GameData/";
    private static string sysLang = "Eng";
    private static List<string> langs;
    private static Sprite[] langsFlag;

    public static bool Start()
    {
        LoadLangs();

        return true;
    }

    public static void LoadLangs()
    {
        // Flag files are named with a hyphen, and the text of the file's own name after the first
        // hyphen, less the extension, is taken as the language key: Flag-Eng.png gives Eng. A name
        // with no hyphen throws on parts[1].
        string[] usedLangs = Directory.GetFiles(mainPath+"Localization/","*.png");
        langsFlag = new Sprite[usedLangs.Length];
        string[] str = new string[usedLangs.Length];
        for(int i = 0;i<usedLangs.Length;i++)
        {
            Debug.Log(usedLangs[i]);
            string[] parts = Path.GetFileNameWithoutExtension(usedLangs[i]).Split('-');
            str[i] = parts[1];
            byte[] fileData = File.ReadAllBytes(usedLangs[i]);
            // LoadImage resizes the 1x1 placeholder to the image size. Point filtering keeps small
            // flags sharp when scaled.
            Texture2D tex2D = new Texture2D(1, 1);
            tex2D.filterMode = FilterMode.Point;
            tex2D.LoadImage(fileData);
            tex2D.Apply();  
            langsFlag[i] = Sprite.Create(tex2D, new Rect(0.0f, 0.0f, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f), 100.0f);
        }
        langs = new List<string>(str);
    }
    

    public static Sprite[] GetFlags()
    {
     return langsFlag;
    }
    public static Sprite GetFlag(int id)
    {
     return langsFlag[id];
    }
    /// <summary>
    /// An unknown language gives index -1, so the lookup throws.
    /// </summary>
    public static Sprite GetFlag(string str)
    {
     return langsFlag[langs.FindIndex(x => x == str)];
    }
 
    public static void Setlang(string str)
    {
     sysLang = str;
    }
    public static string GetLang()
    {
     return sysLang;
    }
}
}

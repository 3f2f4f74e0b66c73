/*
 * Hosts the dress-up editor's scene references and passes keyboard shortcuts to the static
 * PaletteManager. Start creates one empty pool parent per layer name, preloads the avatar, and
 * only then hands itself to PaletteManager.Start, so the pools exist before the manager asks for
 * objects. CreateObject and RemoveObject share those pools: a removed object is parked under
 * storage[i], and the next CreateObject for that index reuses it before it instantiates a prefab.
 * Photo renders the capture camera to a 600x600 picture, makes background pixels transparent and
 * saves it through FileLoader.Saver. PhotoAvatar renders a 100x100 icon from the mini camera.
 */
using Live2D.Cubism.Core;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PaletteManagerUI : MonoBehaviour
{
    /// <summary>
    /// The position of each name is its pool index, used by GetLayer, CreateObject and
    /// RemoveObject; storage gets its entries in this same order.
    /// </summary>
    private string[] layers = { "IconButton", "PaletteButton", "PaletteColor", "AvatarLayer", "AvatarModelIcon" };

    public Camera captureCamera;
    public Camera captureCameraMini;

    /// <summary>
    /// One empty parent per entry in layers; its children are parked objects waiting to be reused.
    /// </summary>
    public List<Transform> storage;
    
    public AvatarController avatarC;
    public PalleteUnit palleteUnit;

    public GameObject OrigIconButton;
    public GameObject OrigPaletteButton;
    public GameObject OrigPaletteColor;
    public GameObject OrigAvatarLayer;
    public GameObject OrigAvatarIcon;
    public GameObject EmptyObject;

    public Transform PalletList;
    public Transform PalletListButton;
    public Transform PalletListHead;
    public Transform AvatarLayerList;
    public Transform ModelList;

    public GameObject ColorSelector;
    public GameObject WarningWindow;
    public GameObject PalletWindow;
    public GameObject ModelWindow;

    public Button[] Buttons;

    public Color[] Colors;

    public TextMeshProUGUI modelName;
    public TextMeshProUGUI modelPresetName;
    public TextMeshProUGUI pageText;
    public TextMeshProUGUI SelectModelText;

    /// <summary>
    /// While true, Update ignores every shortcut key.
    /// </summary>
    public bool UiLook = false;

    public void Start()
    {
        // storage must be filled before PaletteManager.Start runs, because CreateObject indexes
        // storage[id].
        storage = new List<Transform>();
        for (int i = 0; i < layers.Length; i++)
        {
            storage.Add(Instantiate(EmptyObject).transform);
        }
        avatarC.PreLoad();
        PaletteManager.Start(this);
    }

    public void Update()
    {
        // The keys come in forward/back pairs: E/Q change model, C/Z size, S/W layer, D/A layer
        // size. Escape sends "Exit" through PreEdit and P takes a snapshot. Several keys pressed
        // in the same frame all fire, in this order.
        if (!UiLook)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                PaletteManager.NextModel(true);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                PaletteManager.NextModel(false);
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                PaletteManager.SwitchSize(true);
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                PaletteManager.SwitchSize(false);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                PaletteManager.SwitchLayer(true);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                PaletteManager.SwitchLayer(false);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                PaletteManager.SwitchLayerSize(true, -1);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                PaletteManager.SwitchLayerSize(false, -1);
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PaletteManager.PreEdit("Exit", 0);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                Photo();
            }
        }
    }

    /// <summary>
    /// Linear search by exact name, so GetLayer("PaletteColor") gives 2. An unknown name is logged
    /// and gives -1, which callers must check before using it as a pool index.
    /// </summary>
    public int GetLayer(string str)
    {
        for (int i = 0; i < layers.Length; i++) if (layers[i] == str) return i;
        Debug.Log(str);
        return -1;
    }

    public GameObject CreateObject(int id, Transform trans)
    {
        // Moving the first parked child under trans also takes it out of the pool, so the next
        // call sees the next child.
        if (storage[id].childCount > 0)
        {
            GameObject go2 = storage[id].GetChild(0).gameObject;
            go2.transform.SetParent(trans);
            return go2;
        }
        GameObject go = null;
        switch (layers[id])
        {
            case "IconButton":
            go = Instantiate(OrigIconButton);
            break;
            case "PaletteButton":
            go = Instantiate(OrigPaletteButton);
            break;
            case "PaletteColor":
            go = Instantiate(OrigPaletteColor);
            break;
            case "AvatarLayer":
            go = Instantiate(OrigAvatarLayer);
            break;
            case "AvatarModelIcon":
            go = Instantiate(OrigAvatarIcon);
            break;
            default:
            Debug.Log(name);
            break;
        }
        go.transform.SetParent(trans);
        return go;
    }

    /// <summary>
    /// The object keeps its state while parked. i must be the layer index of the prefab it came
    /// from, or a later CreateObject for that layer will hand back the wrong kind of object.
    /// </summary>
    public void RemoveObject(Transform trans, int i)
    {
        trans.SetParent(storage[i]);
    }

    Sprite Photo()
    {
        int width = 600;
        int height = 600;

        Texture2D texture = new Texture2D(width, height);

        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height);
        renderTexture.depth = 2;
        captureCamera.targetTexture = renderTexture;
        captureCamera.Render();
        // ReadPixels copies from the active render texture, so the texture must be made active
        // before the read.
        RenderTexture.active = renderTexture;

        Rect rec = new Rect(0, 0, width, height);
        texture.ReadPixels(rec, 0, 0);
        texture.Apply();
        // The camera and the read let go of the temporary texture, which is then released.
        captureCamera.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Only pixels exactly equal to the background colour become new Color(), which is
                // transparent black. Edge pixels that blend into the background stay as they are.
                if (texture.GetPixel(x, y) == captureCamera.backgroundColor)
                    texture.SetPixel(x, y, new Color());
            }
        }

        // The picture is saved before the sprite is built; Update discards the returned sprite.
        FileLoader.Saver.SavePhoto(texture);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Same capture steps as Photo, at 100x100 from captureCameraMini, releasing the temporary
    /// texture the same way. The background is kept and nothing is saved.
    /// </summary>
    public Sprite PhotoAvatar()
    {
        int width = 100;
        int height = 100;

        Texture2D texture = new Texture2D(width, height);

        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height);
        renderTexture.depth = 2;
        captureCameraMini.targetTexture = renderTexture;
        captureCameraMini.Render();
        RenderTexture.active = renderTexture;

        Rect rec = new Rect(0, 0, width, height);
        texture.ReadPixels(rec, 0, 0);
        texture.Apply();
        captureCameraMini.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);

        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}

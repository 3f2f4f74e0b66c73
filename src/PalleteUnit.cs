/*
 * Acts as a hue and saturation picker. Start builds a texture the size of this rect, with hue
 * along x, saturation along y and brightness h; ColorSlider changes h through SetLight, which
 * redraws the texture. OpenCase moves the picker window beside a clicked swatch and remembers
 * which images to tint. While the pointer is over the picker, FixedUpdate turns its offset into a
 * colour and previews it on the swatches and the avatar; a left click closes the window and
 * commits the colour through PaletteManager.SetColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PalleteUnit : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Only border[0] is used, holding the picker's width and height in pixels.
    /// </summary>
    private Vector3Int[] border = new Vector3Int[3];

    public RectTransform gTrans;
    RectTransform pickerRect;
    Image pickerImage;
    List<Image> pColors;


    public Slider slider;


    private float h = 1f;

    Texture2D colorSelector;

    Color colorRet;
    int idPalite;
    int idColor;

    private bool _isEnter;

    public void OpenCase(List<Image> image, RectTransform trans)
    {
        if (pickerRect == null) pickerRect = GetComponent<RectTransform>();
        Vector2 mousePosition = Input.mousePosition;
        int centerX = Screen.width / 2;
        pColors = image;
        Vector3 position = trans.position;
        float shift = (gTrans.rect.width + trans.rect.width) / 2;
        // The window opens toward the screen centre: with the pointer in the left half it goes to
        // the right of trans. It is shifted by half of both widths so the two edges meet.
        position.x +=  mousePosition.x < centerX ? shift : -shift;
        gTrans.position = position;
        gTrans.gameObject.SetActive(true);
    }

    Color lastColor;

    public void SetLight(float f)
    {
        h = f;
        // Moves the handle to match. The value came from ColorSlider's own rounding, so
        // ColorSlider sees no change and does not call back.
        slider.value = h;
        NewColor(f);
    }

    private void NewColor(float h)
    {
        Color color;

        for (int x = 0; x < border[0].x; x++)
        {
            for (int y = 0; y < border[0].y; y++)
            {
                // With a width of 200, column x = 100 gets hue 0.5.
                color = Color.HSVToRGB((1f * x) / border[0].x, (1f * y) / border[0].y, h);
                colorSelector.SetPixel(x, y, color);
            }
        }
        // The sprite shares colorSelector, so it is made once and the Apply that follows still
        // shows up in it.
        if (pickerImage.sprite == null || pickerImage.sprite.texture != colorSelector)
            pickerImage.sprite = Sprite.Create(colorSelector, new Rect(0, 0, colorSelector.width, colorSelector.height), new Vector2(0.5f, 0.5f));
        colorSelector.Apply();
    }


    void Start()
    {
        pickerRect = GetComponent<RectTransform>();
        pickerImage = GetComponent<Image>();
        slider.gameObject.AddComponent<ColorSlider>();
        slider.gameObject.GetComponent<ColorSlider>().PStart(this);
        border[0] = new Vector3Int(Mathf.RoundToInt(pickerRect.rect.width), Mathf.RoundToInt(pickerRect.rect.height),0);
        colorSelector = new Texture2D(border[0].x, border[0].y, TextureFormat.ARGB32, false);
        NewColor(h);
    }

    public void OnPointerEnter(PointerEventData eventData) => _isEnter = true;

    public void OnPointerExit(PointerEventData eventData) => _isEnter = false;

    public void Closed() => gTrans.gameObject.SetActive(false);
    void Update()
    {
        if (_isEnter)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Closed();
                // Commits the colour computed by the latest FixedUpdate.
                PaletteManager.SetColor(colorRet);
            }
        }
    }
    void FixedUpdate()
    {
        if (_isEnter)
        {
            Vector2 mousePosition = Input.mousePosition;
            Vector2 pickerPosition = pickerRect.position;
            Vector2 offset = mousePosition - pickerPosition;
            // The pointer's offset from the picker's position is divided by its size: an offset of
            // (50,100) in a 200x200 picker gives hue 0.25 and saturation 0.5.
            colorRet = Color.HSVToRGB(offset.x / border[0].x, offset.y / border[0].y,h);

            // Swatches and the avatar are only updated when the colour changes, not on every
            // physics step.
            if (lastColor != colorRet)
            {
                lastColor = colorRet;
                foreach (Image im in pColors) im.color = colorRet;
                PaletteManager.ReloadAvatarColor(colorRet);
            }
        }
    }
}

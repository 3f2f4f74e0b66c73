/*
 * While the pointer is over a brightness slider, reports each change to PalleteUnit.SetLight,
 * rounded to tenths. PStart must run before the first FixedUpdate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorSlider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool _isEnter;

    Slider slider;

    PalleteUnit palleteUnit;

    int value;

    public void PStart(PalleteUnit unit)
    {
        slider = GetComponent<Slider>();
        // The value is stored times ten and rounded, so 0.43 becomes 4 and 0.47 becomes 5,
        // reported as 0.5; smaller moves produce no call.
        value = Mathf.RoundToInt(slider.value * 10);
        palleteUnit = unit;
    }

    public void OnPointerEnter(PointerEventData eventData) => _isEnter = true;

    public void OnPointerExit(PointerEventData eventData) => _isEnter = false;

    void FixedUpdate()
    {
        if (_isEnter)
        {
            int b = Mathf.RoundToInt(slider.value * 10);
            if (b != value)
            {
                value = b;
                palleteUnit.SetLight((1f * b) / 10);
            }
        }
    }
}

/*
 * Works as a two-axis slider. MouseDown starts a coroutine that, while the left button is held,
 * moves Handle to the pointer each frame, keeps its local position within 0 to Width and 0 to
 * Height, and invokes onValueChanged when the result of Value changes. Value divides the handle's
 * local position by the area size.
 */
using UnityEngine;
using UnityEngine.Events;

public class SliderArea : MonoBehaviour {

    public RectTransform Handle;
    public RectTransform Area;
    private float Width, Height;
    public UnityEvent onValueChanged;

    void Start()
    {
        // Ensures Drag can call Invoke without checking for null.
        if (onValueChanged == null)
            onValueChanged = new UnityEvent();

        // The size is read once here, so Value and the clamping don't see later resizes of Area.
        Width = Area.rect.width;
        Height = Area.rect.height;
    }

    public Vector2 Value()
    {
        float x = 0f, y = 0f;

        // A handle at (50,25) in a 100x50 area gives (0.5,0.5).
        x = Handle.localPosition.x / Width;
        y = Handle.localPosition.y / Height;
        return new Vector2(x, y);
    }

    private System.Collections.IEnumerator Drag()
    {
        while (Input.GetMouseButton(0))
        {
            Vector2 prevValue = Value();

            Handle.position = Input.mousePosition;

            if(Handle.localPosition.x < 0)
            {
                Handle.localPosition = new Vector3(0, Handle.localPosition.y, Handle.localPosition.z);
            } else if(Handle.localPosition.x > Width)
            {
                Handle.localPosition = new Vector3(Width, Handle.localPosition.y, Handle.localPosition.z);
            }

            if (Handle.localPosition.y < 0)
            {
                Handle.localPosition = new Vector3(Handle.localPosition.x, 0, Handle.localPosition.z);
            }
            else if (Handle.localPosition.y > Height)
            {
                Handle.localPosition = new Vector3(Handle.localPosition.x, Height, Handle.localPosition.z);
            }

            Vector2 currentValue = Value();

            // Compared after clamping, so dragging past an edge fires no event once the handle is
            // held at that edge.
            bool valueChange = currentValue.x != prevValue.x || currentValue.y != prevValue.y;
            if (valueChange)
            {
                onValueChanged.Invoke();
            }

            // Waits one frame; the loop ends on the first frame after the button is released.
            yield return null;
        }
        yield return null;
    }

    public void MouseDown()
    {
        StartCoroutine(Drag());
    }

}

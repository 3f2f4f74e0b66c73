// Stand-in for Unity's UnityEngine.UI, .Events, .EventSystems, .SceneManagement and .Tilemaps,
// with only the members that src/ calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>Calls a copy of the list, so a handler may change the listeners it runs from.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        internal override string Describe() => $"color={color}" + (sprite == null ? "" : $" sprite={sprite}");
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field with no clamping and no change event, unlike Unity's Slider, which clamps
        /// to its range and fires onValueChanged.
        /// </summary>
        public float value;
        internal override string Describe() => System.FormattableString.Invariant($"value={value}");
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>The scene's objects are swapped at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }
    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        readonly SortedDictionary<(int, int), TileBase> cells = new SortedDictionary<(int, int), TileBase>();

        /// <summary>
        /// Cells are keyed by x and y only, so z is ignored, unlike Unity's Tilemap.
        /// </summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) cells.Remove((position.x, position.y));
            else cells[(position.x, position.y)] = tile;
        }

        internal override string Describe() =>
            $"cells={cells.Count}" + string.Concat(cells.Select(c => $" ({c.Key.Item1},{c.Key.Item2})={c.Value.name}"));
    }
}

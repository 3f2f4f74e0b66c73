// Stand-in for the Live2D Cubism SDK: the model, its parameters and store, and its drawables'
// renderers, as plain components laid out as the SDK lays out a model. Nothing is drawn.
using System.Linq;
using UnityEngine;

namespace Live2D.Cubism.Core
{
    public class CubismParameter : Behaviour
    {
        public float Value;
        internal override string Describe() => System.FormattableString.Invariant($"value={Value}");
    }

    /// <summary>The parameters are the ones under the model's first child.</summary>
    public class CubismModel : Behaviour
    {
        public CubismParameter[] Parameters =>
            Enumerable.Range(0, transform.GetChild(0).childCount)
                .Select(i => transform.GetChild(0).GetChild(i).GetComponent<CubismParameter>()).ToArray();
    }
}

namespace Live2D.Cubism.Framework
{
    /// <summary>Keeps a saved value for each parameter index.</summary>
    public class CubismParameterStore : Behaviour
    {
        float[] values = new float[0];

        public void Set(int index, float value)
        {
            if (index >= values.Length) System.Array.Resize(ref values, index + 1);
            values[index] = value;
        }
    }
}

namespace Live2D.Cubism.Rendering
{
    public class CubismRenderer : Behaviour
    {
        public Color Color = new Color(1, 1, 1);
        internal override string Describe() => $"color={Color}";
    }
}

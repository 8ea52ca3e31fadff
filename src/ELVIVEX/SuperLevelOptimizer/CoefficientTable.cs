/*
 * Holds a float, a Vector4 and a Color for Unity serialization. The properties clamp every value
 * or component to be non-negative, turning negative inputs into 0. The constructor assigns through
 * the properties, so its arguments are clamped too. The 0.1 field defaults and values written by
 * the serializer go straight to the backing fields without clamping.
 */
namespace ELVIVEX.SuperLevelOptimizer
{
    using UnityEngine;

    [System.Serializable]
    public class CoefficientTable
    {
        [SerializeField]
        private float _floatValue = 0.1f;
        [SerializeField]
        private Vector4 _vectorValue = new Vector4(0.1f, 0.1f, 0.1f, 0.1f);
        [SerializeField]
        private Color _colorValue = new Color(0.1f, 0.1f, 0.1f, 0.1f);

        public CoefficientTable() { }

        public CoefficientTable(float floatValue, Vector4 vectorValue, Color colorValue)
        {
            this.floatValue = floatValue;
            this.vectorValue = vectorValue;
            this.colorValue = colorValue;
        }

        public float floatValue
        {
            get { return this._floatValue; }
            set
            {
                this._floatValue = Mathf.Max(value, 0.0f);
            }
        }

        public Vector4 vectorValue
        {
            get { return this._vectorValue; }
            set
            {
                // Each component is clamped on its own, so setting (-1, 2, 0, -0.5) stores (0, 2,
                // 0, 0).
                this._vectorValue.x = Mathf.Max(0.0f, value.x);
                this._vectorValue.y = Mathf.Max(0.0f, value.y);
                this._vectorValue.z = Mathf.Max(0.0f, value.z);
                this._vectorValue.w = Mathf.Max(0.0f, value.w);
            }
        }

        public Color colorValue
        {
            get { return this._colorValue; }
            set
            {
                this._colorValue.r = Mathf.Max(0.0f, value.r);
                this._colorValue.g = Mathf.Max(0.0f, value.g);
                this._colorValue.b = Mathf.Max(0.0f, value.b);
                this._colorValue.a = Mathf.Max(0.0f, value.a);
            }
        }
    }
}

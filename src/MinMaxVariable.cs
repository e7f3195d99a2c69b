using UnityEngine;

namespace ScriptableVariables
{
    /// <summary>
    /// A shared range; Interpolate picks the value at t between MinValue and MaxValue.
    /// </summary>
    [CreateAssetMenu(fileName = "MinMax Variable", menuName = "Variables/MinMax")]
    public class MinMaxVariable : ScriptableObject
    {
        public float MinValue;
        public float MaxValue;

        public float Interpolate(float t)
        {
            return Mathf.Lerp(MinValue, MaxValue, t);
        }

        public void SetValue(float min, float max)
        {
            MinValue = min;
            MaxValue = max;
        }
    }
}

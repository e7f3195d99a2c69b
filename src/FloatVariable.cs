using UnityEngine;

namespace ScriptableVariables
{
    /// <summary>
    /// A float shared as an asset, so every object that points at it reads and writes one value.
    /// </summary>
    [CreateAssetMenu(fileName = "Float Variable", menuName = "Variables/Float")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}

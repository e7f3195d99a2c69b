/*
 * A ScriptableObject holding one bool, shared by every component that references the asset.
 */
using UnityEngine;

namespace ScriptableVariables
{
    [CreateAssetMenu(fileName = "Bool Variable", menuName = "Variables/Bool")]
    public class BoolVariable : ScriptableObject
    {
        public bool Value;
    }
}

using UnityEngine;

namespace ScriptableVariables
{
    /// <summary>
    /// Two ranges: one for the lower bound and one for the upper bound of a random pick.
    /// </summary>
    [CreateAssetMenu(fileName = "Random MinMax Variable", menuName = "Variables/Random MinMax")]
    public class RandomMinMaxVariable : ScriptableObject
    {
        public MinMaxVariable MinRangeValue;
        public MinMaxVariable MaxRangeValue;
    }
}

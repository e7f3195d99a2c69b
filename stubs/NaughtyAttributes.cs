// Stand-in for the inspector attribute library: the attribute only labels fields in the editor.

using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SectionAttribute : Attribute
    {
        public SectionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

using System;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// Marks a control for Visual Studio's toolbox (the toolbox-control template's attribute). Visual
    /// Studio, which reads it, is not here: the attribute only keeps its two values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ProvideToolboxControlAttribute : Attribute
    {
        public ProvideToolboxControlAttribute(string name, bool isWpfControls)
        {
            Name = name;
            IsWpfControls = isWpfControls;
        }

        public string Name { get; private set; }
        public bool IsWpfControls { get; private set; }
    }
}

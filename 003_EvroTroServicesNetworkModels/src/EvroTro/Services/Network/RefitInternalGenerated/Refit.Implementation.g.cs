using System;
using System.Diagnostics.CodeAnalysis;

namespace EvroTro.Services.Network.RefitInternalGenerated
{
    [AttributeUsageAttribute(AttributeTargets.Class |
                             AttributeTargets.Struct |
                             AttributeTargets.Enum |
                             AttributeTargets.Constructor |
                             AttributeTargets.Method |
                             AttributeTargets.Property |
                             AttributeTargets.Field |
                             AttributeTargets.Event |
                             AttributeTargets.Interface |
                             AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    internal sealed class PreserveAttribute : System.Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }
}

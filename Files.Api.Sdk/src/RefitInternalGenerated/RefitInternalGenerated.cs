/*
 * Declares an internal marker attribute usable on most member kinds, with AllMembers and
 * Conditional flags. It carries no behavior and is excluded from coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Files.Api.Sdk.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage] [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)] internal sealed class PreserveAttribute : Attribute { public PreserveAttribute() { } public bool AllMembers; public bool Conditional; }
}

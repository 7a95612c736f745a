/*
 * Declares an assembly attribute naming assemblies whose access checks are ignored.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class IgnoresAccessChecksToAttribute(string assemblyName) : Attribute;
}

// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): the script bridge and native interop that
// the bootstrap entry calls. There is no native engine, so nothing is bound or handed across.
using System.Reflection;
using System.Runtime.InteropServices;

namespace Godot
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptPathAttribute(string path) : Attribute
    {
        public string Path { get; } = path;
    }

    public enum PropertyHint
    {
        None = 0
    }

    [Flags]
    public enum PropertyUsageFlags
    {
        Default = 6
    }

    [Flags]
    public enum MethodFlags
    {
        Normal = 1,
        Static = 32
    }
}

namespace Godot.Bridge
{
    public struct PropertyInfo(Variant.Type type, StringName name, PropertyHint hint, string hintString,
        PropertyUsageFlags usage, bool exported)
    {
        public Variant.Type Type { get; set; } = type;
        public StringName Name { get; set; } = name;
        public PropertyHint Hint { get; set; } = hint;
        public string HintString { get; set; } = hintString;
        public PropertyUsageFlags Usage { get; set; } = usage;
        public bool Exported { get; set; } = exported;
    }

    public struct MethodInfo(StringName name, PropertyInfo returnVal, MethodFlags flags,
        List<PropertyInfo>? arguments, List<Variant>? defaultArguments)
    {
        public StringName Name { get; set; } = name;
        public PropertyInfo ReturnVal { get; set; } = returnVal;
        public MethodFlags Flags { get; set; } = flags;
        public List<PropertyInfo>? Arguments { get; set; } = arguments;
        public List<Variant>? DefaultArguments { get; set; } = defaultArguments;
    }

    public sealed class GodotSerializationInfo;

    public struct ManagedCallbacks
    {
        public static void Create(IntPtr outManagedCallbacks)
        {
        }
    }

    public static class ScriptManagerBridge
    {
        private static readonly Dictionary<string, Type> PathTypes = [];

        /// <summary>
        /// Stand-in only: the script types registered so far, by their res:// path.
        /// </summary>
        public static IReadOnlyDictionary<string, Type> ScriptPaths => PathTypes;

        public static void LookupScriptsInAssembly(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.GetCustomAttribute<ScriptPathAttribute>() is { } script)
                    PathTypes[script.Path] = type;
            }
        }
    }
}

namespace Godot.NativeInterop
{
    public enum godot_bool : byte
    {
        False = 0,
        True = 1
    }

    public static class GodotBoolExtensions
    {
        public static godot_bool ToGodotBool(this bool @bool) => @bool ? godot_bool.True : godot_bool.False;
    }

    public static class NativeFuncs
    {
        public static void Initialize(IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
        {
        }
    }

    public sealed class GodotDllImportResolver(IntPtr godotDllHandle)
    {
        /// <summary>
        /// Hands out the engine's library handle for the engine's own imports; others resolve as usual.
        /// </summary>
        public IntPtr OnResolveDllImport(string libraryName, Assembly assembly, DllImportSearchPath? searchPath) =>
            libraryName == "__Internal" ? godotDllHandle : IntPtr.Zero;
    }
}

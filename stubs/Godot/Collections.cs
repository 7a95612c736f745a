// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): the typed array that Node.GetChildren returns.
namespace Godot.Collections;

public sealed class Array<T>(IEnumerable<T> items) : List<T>(items);

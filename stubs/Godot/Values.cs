// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): value types, names and input events.
namespace Godot;

public struct Vector2(float x, float y)
{
    public float X = x;
    public float Y = y;

    public override readonly string ToString() => $"({X}, {Y})";
}

public struct Color(float r, float g, float b, float a = 1f)
{
    public float R = r;
    public float G = g;
    public float B = b;
    public float A = a;
}

public static class Mathf
{
    public static float Max(float a, float b) => Math.Max(a, b);
}

/// <summary>
/// No equality is defined, so two StringNames with the same text are not equal here. Godot's
/// StringNames compare by their text.
/// </summary>
public sealed class StringName(string name)
{
    public static implicit operator StringName(string from) => new(from);

    public override string ToString() => name;
}

public sealed class NodePath(string path)
{
    public static implicit operator NodePath(string from) => new(from);

    public override string ToString() => path;
}

public struct Variant
{
    public enum Type
    {
        Nil = 0,
        String = 4
    }
}

public class InputEvent : Resource;

public class InputEventKey : InputEvent
{
    public bool Pressed { get; set; }

    public bool Echo { get; set; }

    public Key Keycode { get; set; }
}

public enum Key : long
{
    F1 = 4194332,
    F2 = 4194333,
    F3 = 4194334,
    F4 = 4194335,
    F5 = 4194336,
    F6 = 4194337,
    F7 = 4194338,
    F8 = 4194339,
    F9 = 4194340,
    F10 = 4194341,
    F11 = 4194342,
    F12 = 4194343
}

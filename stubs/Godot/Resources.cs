// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): res:// files, images and textures.
// res:// is the running program's output folder; only PNG images load, sized from their header.
using System.Buffers.Binary;

namespace Godot;

public static class ProjectSettings
{
    public static string GlobalizePath(string path) =>
        path.StartsWith("res://") ? Path.Combine(AppContext.BaseDirectory, path["res://".Length..]) : path;
}

public class Resource : GodotObject
{
    public string ResourcePath { get; set; } = "";
}

public class Material : Resource;

public class Image : Resource
{
    private int _width;
    private int _height;

    /// <summary>
    /// Null when the file is missing or is not a PNG.
    /// </summary>
    public static Image? LoadFromFile(string path)
    {
        var file = ProjectSettings.GlobalizePath(path);
        if (!File.Exists(file))
            return null;

        var data = File.ReadAllBytes(file);
        if (data.Length < 24 || !data.AsSpan(12, 4).SequenceEqual("IHDR"u8))
            return null;

        return new Image
        {
            _width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)),
            _height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20))
        };
    }

    public bool IsEmpty() => _width == 0 || _height == 0;

    public int GetWidth() => _width;

    public int GetHeight() => _height;
}

public class Texture2D : Resource
{
    private protected Image? Image;

    public Vector2 GetSize() => new(Image?.GetWidth() ?? 0, Image?.GetHeight() ?? 0);
}

public class ImageTexture : Texture2D
{
    public static ImageTexture CreateFromImage(Image image) => new() { Image = image };
}

public static class ResourceLoader
{
    public enum CacheMode
    {
        Reuse = 1
    }

    /// <summary>
    /// Loads a PNG as a texture that keeps its path; a missing file loads as null.
    /// </summary>
    public static T? Load<T>(string path, string? typeHint = null, CacheMode cacheMode = CacheMode.Reuse)
        where T : class
    {
        var image = Image.LoadFromFile(path);
        if (image == null)
            return null;

        var texture = ImageTexture.CreateFromImage(image);
        texture.ResourcePath = path;
        return texture as T;
    }

    public static bool Exists(string path) => File.Exists(ProjectSettings.GlobalizePath(path));
}

public class FileAccess : GodotObject
{
    private string _file = "";

    public enum ModeFlags
    {
        Read = 1
    }

    public static bool FileExists(string path) => File.Exists(ProjectSettings.GlobalizePath(path));

    /// <summary>
    /// Null when the file is missing.
    /// </summary>
    public static FileAccess? Open(string path, ModeFlags flags) =>
        FileExists(path) ? new FileAccess { _file = ProjectSettings.GlobalizePath(path) } : null;

    public string GetAsText() => File.ReadAllText(_file);
}

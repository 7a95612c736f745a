using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace BelleVan.BelleVanCode.Util;

/// <summary>
/// Provides path-based get/set helpers for navigating JSON nodes.
/// </summary>
internal static class JsonUtil
{
    /// <summary>
    /// Group 1 takes a key without dots or brackets, and group 2 takes a bracketed index;
    /// "a.b[0].c" gives a, b, 0, c.
    /// </summary>
    private static readonly Regex PathToTokenRegex =
        new(@"([^.\[\]]+)|\[(\d+)\]", RegexOptions.Compiled);

    /// <summary>
    /// Parses a dot-notation path string into an ordered list of object keys and array indices.
    /// </summary>
    /// <param name="path">Dot path such as <c>a.b[0].c</c>.</param>
    /// <returns>Ordered list of path keys and indices.</returns>
    public static List<object> ParseJsonPath(string path)
    {
        var keys = new List<object>();
        foreach (Match m in PathToTokenRegex.Matches(path))
        {
            if (m.Groups[1].Success) keys.Add(m.Groups[1].Value);
            else if (m.Groups[2].Success) keys.Add(int.Parse(m.Groups[2].Value));
        }
        return keys;
    }

    /// <summary>
    /// Sets a value at the given dot-path inside a <see cref="JsonObject"/>.
    /// Intermediate containers are created automatically when needed.
    /// </summary>
    /// <param name="root">Root JSON object.</param>
    /// <param name="path">Dot path such as <c>a.b[0].c</c>.</param>
    /// <param name="value">Value to assign (will be serialized to JSON).</param>
    public static void SetValue(JsonObject root, string path, object value)
    {
        // An empty path gives no tokens, and tokens[^1] below then throws.
        List<object> tokens = ParseJsonPath(path);
        JsonNode current = root;

        for (int i = 0; i < tokens.Count - 1; i++)
        {
            object token = tokens[i];
            object next = tokens[i + 1];

            switch (token)
            {
                case string key:
                {
                    if (current is not JsonObject obj)
                        throw new JsonException("Expected JsonObject");

                    if (!obj.TryGetPropertyValue(key, out var child) || child == null)
                    {
                        // A missing or null container is created with its kind chosen from the
                        // next token: an array before an index, an object before a key.
                        child = next is int ? new JsonArray() : new JsonObject();
                        obj[key] = child;
                    }

                    current = obj[key];
                    break;
                }

                case int index:
                {
                    if (current is not JsonArray arr)
                        throw new JsonException("Expected JsonArray");

                    // Short arrays are padded with nulls up to the index, so "[5]" on an empty
                    // array leaves five null slots.
                    while (arr.Count <= index)
                        arr.Add(null);

                    if (arr[index] == null)
                        arr[index] = next is int ? new JsonArray() : new JsonObject();

                    current = arr[index];
                    break;
                }
            }
        }

        // The last token is assigned outside the loop; a wrong container type here fails in the
        // cast, not with a JsonException.
        object last = tokens[^1];
        var serialized = JsonSerializer.SerializeToNode(value);

        switch (last)
        {
            case string key:
                ((JsonObject)current)[key] = serialized;
                break;

            case int index:
                var a = (JsonArray)current;
                while (a.Count <= index) a.Add(null);
                a[index] = serialized;
                break;
        }
    }

    /// <summary>
    /// Serializes a <see cref="JsonNode"/> to file with indented formatting.
    /// </summary>
    /// <param name="path">Destination file path.</param>
    /// <param name="root">Root JSON node.</param>
    public static void WriteJsonToFile(string path, JsonNode root)
    {
        var options = new JsonSerializerOptions { WriteIndented = true };
        File.WriteAllText(path, root.ToJsonString(options));
    }

    /// <summary>
    /// Gets a typed value from a JSON node at the given dot-path.
    /// Throws <see cref="JsonException"/> or <see cref="IndexOutOfRangeException"/> on failure.
    /// </summary>
    /// <typeparam name="T">C# type to deserialize the value into.</typeparam>
    /// <param name="path">Dot path such as <c>a.b[0].c</c>.</param>
    /// <param name="root">Root JSON node.</param>
    public static T? Get<T>(string path, JsonNode? root)
    {
        List<object> tokens = ParseJsonPath(path);
        JsonNode? current = root;

        foreach (var token in tokens)
        {
            if (current == null) throw new JsonException($"Path '{path}' not found");

            switch (token)
            {
                case string key:
                    if (current is not JsonObject obj)
                        throw new JsonException("Expected JsonObject");

                    if (!obj.TryGetPropertyValue(key, out var next) || next == null)
                        throw new JsonException($"Key '{key}' not found");

                    current = next;
                    break;

                case int index:
                    if (current is not JsonArray arr)
                        throw new JsonException("Expected JsonArray");

                    if (index >= arr.Count || index < 0)
                        throw new IndexOutOfRangeException($"Index {index} out of range");

                    if (arr[index] == null)
                        throw new JsonException($"Array element at {index} is null");

                    current = arr[index];
                    break;
            }
        }

        if (current == null)
            throw new JsonException($"Path '{path}' resolved to null");

        if (current is JsonValue jValue)
            return jValue.GetValue<T>();

        // Non-scalar nodes go to T's constructor taking the node, so T needs such a constructor.
        return (T?)Activator.CreateInstance(typeof(T), new object?[] { current });
    }

    /// <summary>
    /// Non-throwing version of <see cref="Get{T}"/>. Returns <paramref name="defaultValue"/> on any failure.
    /// </summary>
    /// <typeparam name="T">C# type to deserialize the value into.</typeparam>
    /// <param name="root">Root JSON node.</param>
    /// <param name="path">Dot path such as <c>a.b[0].c</c>.</param>
    /// <param name="defaultValue">Value returned when the path cannot be resolved.</param>
    public static T? GetValue<T>(JsonNode root, string path, T? defaultValue = default)
    {
        try
        {
            List<object> tokens = ParseJsonPath(path);
            JsonNode? current = root;

            foreach (var token in tokens)
            {
                if (current == null) return defaultValue;

                switch (token)
                {
                    case string key:
                        if (current is JsonObject obj)
                        {
                            // On a missing key the out variable becomes null, but the early return
                            // happens first.
                            if (!obj.TryGetPropertyValue(key, out current))
                                return defaultValue;
                            break;
                        }
                        return defaultValue;

                    case int index:
                        if (current is JsonArray arr)
                        {
                            if (index >= arr.Count || index < 0)
                                return defaultValue;
                            current = arr[index];
                            break;
                        }
                        return defaultValue;
                }
            }

            if (current is JsonValue val)
                return val.GetValue<T>();

            return defaultValue;
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Reconstructs the dot-path string from a node back to the document root.
    /// </summary>
    /// <param name="node">Node to trace from.</param>
    public static string ConfigSectionToPath(JsonNode? node)
    {
        if (node == null) return "";

        var parts = new List<string>();
        JsonNode? current = node;

        while (current?.Parent != null)
        {
            JsonNode parent = current.Parent;

            if (parent is JsonObject obj)
            {
                foreach (var kv in obj)
                {
                    // Compares by reference, so the first slot holding this same node instance
                    // gives the name.
                    if (kv.Value == current)
                    {
                        parts.Add(kv.Key);
                        break;
                    }
                }
            }
            else if (parent is JsonArray arr)
            {
                for (int i = 0; i < arr.Count; i++)
                {
                    if (arr[i] == current)
                    {
                        parts.Add($"[{i}]");
                        break;
                    }
                }
            }

            current = parent;
        }

        parts.Reverse();
        return string.Join(".", parts).Replace(".[", "[");
    }

    /// <summary>
    /// Walks up the <see cref="JsonNode.Parent"/> chain to find the document root.
    /// </summary>
    /// <param name="node">Any node inside the tree.</param>
    public static JsonNode FindRoot(JsonNode node)
    {
        JsonNode current = node;
        while (current.Parent != null)
            current = current.Parent;
        return current;
    }
}

/*
 * Resolves the mod's localized strings from per-language JSON tables. Text tries the current
 * language table, then the "eng" table, and finally returns the key itself. Tables load lazily and
 * reload whenever the game language differs from the one last loaded.
 */
using System.Text.Json;
using Godot;
using MegaCrit.Sts2.Core.Localization;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.I18n;

internal static class LangHelper
{
    private const string FallbackLanguage = "eng";
    private const string LocalizationPath = "res://BelleVan/localization";

    private static Dictionary<string, string> _currentTable = new();
    private static Dictionary<string, string> _fallbackTable = new();
    private static string? _loadedLanguage;

    public static void Reload()
    {
        // The fallback loads first, so when the game language is "eng" both fields share that one
        // table and the file is read only once.
        _fallbackTable = LoadTable(FallbackLanguage);
        _loadedLanguage = GetLanguage();
        _currentTable = _loadedLanguage == FallbackLanguage ? _fallbackTable : LoadTable(_loadedLanguage);
    }

    public static string Text(string key)
    {
        EnsureLoaded();

        return _currentTable.TryGetValue(key, out var value) ? value :
            _fallbackTable.TryGetValue(key, out var fallbackValue) ? fallbackValue : key;
    }

    public static string Format(string key, params (string Name, object? Value)[] variables)
    {
        var formatted = Text(key);
        foreach (var (name, value) in variables)
        {
            // Replaces each "{name}" placeholder in turn. For ("count", 3), "{count} cards"
            // becomes "3 cards", and a null value becomes an empty string.
            formatted = formatted.Replace($"{{{name}}}", value?.ToString() ?? string.Empty);
        }

        return formatted;
    }

    private static void EnsureLoaded()
    {
        var language = GetLanguage();
        if (_loadedLanguage != language || _loadedLanguage == null)
        {
            Reload();
        }
    }

    private static string GetLanguage()
    {
        // With no LocManager instance yet, the fallback language is used.
        return LocManager.Instance?.Language ?? FallbackLanguage;
    }

    private static Dictionary<string, string> LoadTable(string language)
    {
        // A missing file, a failed open or a null parse each yield an empty table, so lookups fall
        // through to the key.
        var filePath = $"{LocalizationPath}/{language}/strings.json";
        if (!FileAccess.FileExists(filePath))
        {
            return new Dictionary<string, string>();
        }

        using var file = FileAccess.Open(filePath, FileAccess.ModeFlags.Read);
        if (file == null)
        {
            return new Dictionary<string, string>();
        }

        var json = file.GetAsText();
        return JsonSerializer.Deserialize(json, SourceGenerationContext.Default.DictionaryStringString)
               ?? new Dictionary<string, string>();
    }
}

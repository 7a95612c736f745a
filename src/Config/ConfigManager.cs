/*
 * Keeps the mod's settings as one in-memory JSON object, stored in a file beside the running
 * assembly. The constructor resolves the path and calls Load, which either writes the defaults or
 * parses the existing file. Get and GetSection then read from the in-memory tree and SetSection
 * writes into it. Nothing reaches disk until Save is called.
 */
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode.Config.Section;
using BelleVan.BelleVanCode.Data;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Config;

public class ConfigManager
{
    public readonly string FilePath;

    public bool IsDirty;

    private JsonObject _root;
    public ConfigManager(string modId, string filePath = "config.json")
    {
        var modsDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (MainFile.Debug)
        {
            MainFile.Logger.Info(LangHelper.Format("config.mods_dir", ("path", modsDir)));
        }

        Directory.CreateDirectory(modsDir);
        FilePath = Path.Combine(modsDir, filePath);

        _root = new JsonObject();
        Load();
    }

    public static readonly string defaultFilePath = "placeholder";

    public void Load()
    {
        // A missing file is replaced by DefaultConfig and written at once, so the next start reads
        // it back from disk.
        if (!File.Exists(FilePath))
        {
            _root = DefaultConfig();
            Save();
            return;
        }

        var json = File.ReadAllText(FilePath);
        // Empty or whitespace-only text gives an empty object. Malformed JSON makes JsonNode.Parse
        // throw, and a top-level value that is not an object makes AsObject throw; either
        // exception escapes the constructor.
        _root = (string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json))?.AsObject() ?? new JsonObject();
    }

    public void ReLoad()
    {
        // Does not call Load itself, so any reread of the file is left to
        // MainFile.ReloadRuntimeState.
        MainFile.ReloadRuntimeState("config-manager");
    }

    public void Save()
    {
        JsonUtil.WriteJsonToFile(FilePath,_root);
    }

    public void SetSection<T>(T value, string path)
    {
        JsonUtil.SetValue(_root, path, value);
    }

    /// <summary>
    /// A missing section gives defaultValue, so the card patches skip their work instead of failing.
    /// </summary>
    public T? GetSection<T>(string path, T? defaultValue = default) where T : AbstractConfigSection
    {
        try
        {
            // Only JsonException is caught; anything else JsonUtil.Get throws reaches the caller.
            return JsonUtil.Get<T>(path, _root);
        }
        catch (JsonException)
        {
            return defaultValue;
        }
    }

    public static JsonObject DefaultConfig()
    {
        var obj = new JsonObject();

        // These key spellings are the ones the border and portrait patches query, so renaming a
        // key on one side alone leaves that patch without config.
        obj.Add("card_custom_border_enabled",JsonSerializer.SerializeToNode(DefaultEnable.CustomBorderDefaultEnabled));
        obj.Add("card_portrait_replacment",JsonSerializer.SerializeToNode(DefaultEnable.PortraitReplacementDefaultEnabled));

        obj.Add("customBorderScaleX",JsonSerializer.SerializeToNode(1.15f));
        obj.Add("customBorderScaleY",JsonSerializer.SerializeToNode(1.12f));

        obj.Add("customBorderOffsetTop",JsonSerializer.SerializeToNode(-207f));
        obj.Add("customBorderOffsetBottom",JsonSerializer.SerializeToNode(212f));
        obj.Add("customBorderOffsetLeft",JsonSerializer.SerializeToNode(-156));
        obj.Add("customBorderOffsetRight",JsonSerializer.SerializeToNode(153));


        obj.Add("debug",JsonSerializer.SerializeToNode(false));


        return obj;
    }

    public T? Get<T>(string path)
    {
        
        // Primitive types such as float and bool go through GetValue with default(T) as the
        // fallback; everything else, string included, goes through Get.
        if (typeof(T).IsPrimitive)
        {
            return JsonUtil.GetValue<T>(_root, path, default);
        }
        
        return JsonUtil.Get<T>(path, _root);
    }
}

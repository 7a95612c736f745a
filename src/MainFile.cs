/*
 * Entry class for the mod, called through the static Initialize named in its attribute. Initialize
 * loads the language pack, scans card model types, loads art credits and reads the debug flag from
 * config. It then applies every Harmony patch in the assembly and attaches a debug input handler
 * to the scene root. ReloadRuntimeState repeats the config, language and credits loads at runtime
 * and then reloads the cards on screen. Both methods share the static Config, Logger and Debug
 * members, and the nested name classes and overrides expose the two methods to Godot's scripting
 * bridge.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Godot;
using Godot.Bridge;
using HarmonyLib;
using MegaCrit.Sts2.Core.Localization;
using BelleVan.BelleVanCode.Config;
using BelleVan.BelleVanCode.Util;
using LoggerType = MegaCrit.Sts2.Core.Logging.Logger;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode;

using MegaCrit.Sts2.Core.Modding;

[ModInitializer("Initialize")]
[ScriptPath("res://src/MainFile.cs")]
public class MainFile : Node
{
    public const string ModId = "BelleVan";

    /// <summary>
    /// Created at type initialization, so it exists before Initialize runs; it is keyed by the mod
    /// id and the file name config.json.
    /// </summary>
    public static ConfigManager Config { get; private set; } =
        new ConfigManager(ModId, "config.json");

    public static LoggerType Logger { get; } = new(ModId);

    /// <summary>
    /// Holds a copy of the config key "debug"; it stays false until Initialize or
    /// ReloadRuntimeState reads it.
    /// </summary>
    public static bool Debug { get; private set; } = false;
    
    public static void Initialize()
    {
        
        // The language pack loads first because every log line below is formatted through
        // LangHelper.
        I18n.LangHelper.Reload();
        Logger.Info(
            $"[{ModId}] {I18n.LangHelper.Format("startup.begin", ("modId", ModId))}");

        // CardUtil caches this scan, so this first call pays the reflection cost and later callers
        // reuse the result; only its count is used here.
        Dictionary<string, bool> scannedCards = CardUtil.ScanAllCardModelsToStringBoolDict();
        Logger.Info(I18n.LangHelper.Format("startup.cards_scanned", ("count", scannedCards.Count)));
        // The log falls back to "eng" when LocManager has no instance yet.
        Logger.Info(I18n.LangHelper.Format("startup.localization_loaded", ("language", LocManager.Instance?.Language ?? "eng")));

        Credits.ArtCreditsRegistry.Reload();
        Logger.Info(I18n.LangHelper.Text("startup.credits_loaded"));
        
        // Debug is read only at this point, so any step earlier in this method still sees the
        // default false.
        Debug = Config.Get<bool>("debug");

        Logger.Info(I18n.LangHelper.Format("startup.config_loaded", ("path", Config.FilePath), ("debug", Debug)));
        
        Logger.Info(I18n.LangHelper.Text("startup.patching"));
        // PatchAll applies every Harmony patch class in the calling assembly; it runs after Debug
        // has been set from config.
        new Harmony(ModId).PatchAll();
        ((SceneTree)Engine.GetMainLoop()).Root.AddChild(new Ui.Debug.InputHandler());

        Logger.Info($"[{ModId}] {I18n.LangHelper.Format("startup.complete", ("modId", ModId))}");
    }

    /// <summary>
    /// Reloads mod runtime state without restarting the game.
    /// </summary>
    /// <param name="source">Message source.</param>
    public static void ReloadRuntimeState(string source)
    {
        // Cards are reloaded last, so their skins are rebuilt only after config, language and
        // credits data have been refreshed.
        Logger.Info($"[{ModId}] {I18n.LangHelper.Format("reload.begin", ("modId", ModId), ("source", source))}");

        try
        {
            // Reload config from disk
            Config.Load();
            // Debug has to be re-read here, because Config.Load cannot update this separately
            // stored property.
            Debug = Config.Get<bool>("debug");
            Logger.Info(I18n.LangHelper.Format("reload.config_loaded", ("path", Config.FilePath)));

            // Reload language pack from disk
            I18n.LangHelper.Reload();
            Logger.Info(I18n.LangHelper.Format("reload.localization_loaded", ("language", LocManager.Instance?.Language ?? "eng")));

            // Reload credits display data
            Credits.ArtCreditsRegistry.Reload();
            Logger.Info(I18n.LangHelper.Text("reload.credits_loaded"));

            // Force reload all NCard instances so skins pick up changes
            CardUtil.ForceReloadAllNCards();
            Logger.Info(I18n.LangHelper.Text("reload.cards_reloaded"));

            Logger.Info(I18n.LangHelper.Format("reload.complete", ("modId", ModId)));
        }
        catch (Exception ex)
        {
            Logger.Error(I18n.LangHelper.Format("reload.failed", ("modId", ModId), ("error", ex.Message)));
            // The exception is rethrown after logging so the caller still sees the failure; steps
            // after the failing one are skipped, and the reloads before it stay applied.
            throw;
        }
    }

    #region OverrideVirtualMethod

    /// <summary>
    /// Cached SignalName.
    /// </summary>
    public new class SignalName : Node.SignalName
    {
    }
    #endregion
    #region VirtualMethodMarshalling

    /// <summary>
    /// Lists both static methods for the bridge, and the capacity of 2 matches the entries.
    /// Initialize takes no arguments, ReloadRuntimeState takes one String argument named source,
    /// and both return Nil to match void.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal new static global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo> GetGodotMethodList()
    {
        var methods = new global::System.Collections.Generic.List<global::Godot.Bridge.MethodInfo>(2)
        {
            new(MethodName.Initialize, new(type: global::Godot.Variant.Type.Nil, name: "", hint: global::Godot.PropertyHint.None, hintString: "", usage: global::Godot.PropertyUsageFlags.Default, exported: false), global::Godot.MethodFlags.Normal | global::Godot.MethodFlags.Static, null, null),
            new(MethodName.ReloadRuntimeState, new(type: global::Godot.Variant.Type.Nil, name: "", hint: global::Godot.PropertyHint.None, hintString: "", usage: global::Godot.PropertyUsageFlags.Default, exported: false), global::Godot.MethodFlags.Normal | global::Godot.MethodFlags.Static,
                new global::System.Collections.Generic.List<global::Godot.Bridge.PropertyInfo>(1)
                {
                    new(type: global::Godot.Variant.Type.String, name: "source", hint: global::Godot.PropertyHint.None, hintString: "", usage: global::Godot.PropertyUsageFlags.Default, exported: false)
                },
                null
            )
        };
        return methods;
    }

    #endregion
    #region PropertyMarshalling

    /// <summary>
    /// Nothing beyond the Node base is saved or restored, because all state of this class is
    /// static.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SaveGodotObjectData(GodotSerializationInfo info)
    {
        base.SaveGodotObjectData(info);
    }

    [global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    protected override void RestoreGodotObjectData(GodotSerializationInfo info)
    {
        base.RestoreGodotObjectData(info);
    }
    #endregion
    #region Method

    /// <summary>
    /// Cached names for the methods of this class.
    /// </summary>
    public new class MethodName : Node.MethodName
    {
        /// <summary>
        /// Cached name for the 'Initialize' method.
        /// </summary>
        public static readonly global::Godot.StringName Initialize = "Initialize";

        /// <summary>
        /// Cached name for the 'ReloadRuntimeState' method.
        /// </summary>
        public static readonly global::Godot.StringName ReloadRuntimeState = "ReloadRuntimeState";
    }
    #endregion
    #region PropertyName

    /// <summary>
    /// Cached PropertyName.
    /// </summary>
    public new class PropertyName : Node.PropertyName
    {
    }
    #endregion
}

/*
 * Tests what loading the mod leaves behind. The config file sits beside the mod assembly and holds
 * exactly the default config, debug is off, and Harmony has patched exactly four game methods.
 * They also check that the Godot bootstrap entry registers MainFile's script path.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode;
using BelleVan.BelleVanCode.Config;
using Godot.Bridge;
using Godot.NativeInterop;
using HarmonyLib;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class StartTests(ModFixture mod) : ModTest(mod)
{
    [Fact]
    public void ModLoaderWritesTheDefaultConfigAndPatchesTheGame()
    {
        Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(MainFile).Assembly.Location)!, "config.json"), MainFile.Config.FilePath);
        Assert.True(JsonNode.DeepEquals(ConfigManager.DefaultConfig(), JsonNode.Parse(File.ReadAllText(MainFile.Config.FilePath))));
        Assert.False(MainFile.Debug);

        // The names are sorted, so the comparison does not depend on the order in which the
        // patches were applied.
        var patched = Harmony.GetAllPatchedMethods().Select(method => $"{method.DeclaringType!.Name}.{method.Name}").Order();
        Assert.Equal(["NCard.Reload", "NGame._Input", "NInspectCardScreen._Ready", "NInspectCardScreen.UpdateCardDisplay"], patched);
    }

    [Fact]
    public unsafe void BootstrapEntryRegistersTheScripts()
    {
        // The non-public static entry is found by reflection and called through its function
        // pointer as an unmanaged method, with zero pointers and a count of zero.
        var entry = typeof(GodotPlugins.Game.Main).GetMethod("InitializeFromGameProject", BindingFlags.NonPublic | BindingFlags.Static)!;
        var initialize = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)entry.MethodHandle.GetFunctionPointer();

        Assert.Equal(godot_bool.True, initialize(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0));
        Assert.Equal(typeof(MainFile), ScriptManagerBridge.ScriptPaths["res://src/MainFile.cs"]);
    }
}

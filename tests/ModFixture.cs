using System.Buffers.Binary;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode;
using BelleVan.BelleVanCode.Config;
using BelleVan.BelleVanCode.Core;
using BelleVan.BelleVanCode.Credits;
using BelleVan.BelleVanCode.Model;
using BelleVan.BelleVanCode.Util;
using Godot;
using MegaCrit.Sts2.Core.Localization;
using MegaCrit.Sts2.Core.Modding;
using MegaCrit.Sts2.Core.Nodes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelleVan.Tests;

/// <summary>
/// Starts the mod once for all tests, as the host does: the tree and its language, the game's mod
/// loader, then the game node with one card per card model.
/// </summary>
public sealed class ModFixture
{
    public static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "config.json");

    public ModFixture()
    {
        File.Delete(ConfigPath);
        LocManager.Instance = new LocManager();
        ModLoader.LoadMod(typeof(MainFile).Assembly);
        Root.AddChild(Game);
    }

    public static Window Root => ((SceneTree)Engine.GetMainLoop()).Root;

    public NGame Game { get; } = new();
}

[CollectionDefinition("mod")]
public sealed class ModCollection : ICollectionFixture<ModFixture>;

/// <summary>
/// Each test leaves the default config, the shipped credits and English behind it.
/// </summary>
public abstract class ModTest(ModFixture mod) : IDisposable
{
    private static readonly string CreditsPath = ProjectSettings.GlobalizePath("res://BelleVan/data/art_credits.yaml");
    private static readonly string ShippedCredits = File.ReadAllText(CreditsPath);
    private readonly List<string> _icons = [];

    protected ModFixture Mod => mod;

    protected NCardComponent Parts(string id) => CardUtil.getAsCardMeta(Mod.Game.GetNode<MegaCrit.Sts2.Core.Nodes.Cards.NCard>(id));

    protected TextureRect CustomBorder(string id) =>
        Parts(id).AncientBorder.GetParent().GetNode<TextureRect>(CardCustomBorderPatch.customBorderName);

    /// <summary>
    /// Writes the default config with one edit; the test decides what reads it back.
    /// </summary>
    protected static void WriteConfig(Action<JsonObject> edit)
    {
        var config = ConfigManager.DefaultConfig();
        edit(config);
        File.WriteAllText(ModFixture.ConfigPath, config.ToJsonString());
    }

    protected static void ReloadWith(Action<JsonObject> edit)
    {
        WriteConfig(edit);
        MainFile.ReloadRuntimeState("test");
    }

    protected static void LoadCredits(string yaml)
    {
        File.WriteAllText(CreditsPath, yaml);
        ArtCreditsRegistry.Reload();
    }

    /// <summary>
    /// An icon of the given size: the engine stand-in reads only the PNG header's IHDR chunk.
    /// </summary>
    protected void WriteIcon(string name, int width, int height)
    {
        var header = new byte[24];
        "IHDR"u8.CopyTo(header.AsSpan(12));
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(16), width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(20), height);
        var path = ProjectSettings.GlobalizePath($"res://BelleVan/image/icon/{name}.png");
        File.WriteAllBytes(path, header);
        _icons.Add(path);
    }

    public void Dispose()
    {
        LocManager.Instance!.Language = "eng";
        File.WriteAllText(CreditsPath, ShippedCredits);
        _icons.ForEach(File.Delete);
        File.Delete(ModFixture.ConfigPath);
        // Writes the default config again, then reloads the texts, credits and cards.
        MainFile.ReloadRuntimeState("test");
    }
}

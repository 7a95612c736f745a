/*
 * Tests for F12 handling. F12 pushed through the root window reloads the full runtime state, while
 * calling the InputHandler node directly rereads only the config. Other keys, key releases and
 * echoes change nothing.
 */
using BelleVan.BelleVanCode;
using BelleVan.BelleVanCode.Ui.Debug;
using Godot;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class InputTests(ModFixture mod) : ModTest(mod)
{
    /// <summary>
    /// Builds a key-down event with Echo left false.
    /// </summary>
    private static InputEventKey Press(Key key) => new() { Keycode = key, Pressed = true };

    [Fact]
    public void F12InTheGameReloadsTheRuntimeState()
    {
        WriteConfig(config => config["card_custom_border_enabled"]!["Voltaic"] = false);

        // Through the root the event reaches the game node, whose _Input the mod patches.
        ModFixture.Root.PushInput(Press(Key.F12));

        Assert.False(CustomBorder("VOLTAIC").Visible);
    }

    [Fact]
    public void F12OnTheInputHandlerInTheTreeReloadsTheConfigOnly()
    {
        // Single requires exactly one InputHandler under the root.
        var handler = ModFixture.Root.GetChildren().OfType<InputHandler>().Single();
        WriteConfig(config => config["debug"] = true);

        handler._Input(Press(Key.F12));

        Assert.True(MainFile.Config.Get<bool>("debug"));
        // The config reads debug as true, but MainFile.Debug stays false, so the runtime state was
        // not rebuilt.
        Assert.False(MainFile.Debug);
    }

    [Fact]
    public void OtherKeysReleasesAndEchoesDoNothing()
    {
        WriteConfig(config => config["debug"] = true);

        ModFixture.Root.PushInput(Press(Key.F11));
        // Pressed defaults to false, so this is a key release.
        ModFixture.Root.PushInput(new InputEventKey { Keycode = Key.F12 });
        ModFixture.Root.PushInput(new InputEventKey { Keycode = Key.F12, Pressed = true, Echo = true });

        Assert.False(MainFile.Config.Get<bool>("debug"));
        Assert.False(MainFile.Debug);
    }
}

/*
 * Tests that check how the card patches draw cards from the config. The patches set each card's
 * frame, custom pool border, portrait and ancient portrait, and leave the game's own look when a
 * card is turned off or has the ancient rarity. Most tests edit the default config and reload the
 * runtime state through ReloadWith, and the base class Dispose puts the defaults back afterwards.
 * The last two tests cover config reads of missing or wrongly typed keys, and the JSON path
 * helpers.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode;
using BelleVan.BelleVanCode.Core;
using BelleVan.BelleVanCode.Core.Patch;
using BelleVan.BelleVanCode.Util;
using Godot;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class CardSkinTests(ModFixture mod) : ModTest(mod)
{
    [Fact]
    public void BorderCardShowsTheModFrameAndItsPoolBorder()
    {
        // With the default config VOLTAIC's custom border is on, so without any reload the border
        // node is visible and carries its pool's texture and offsets.
        var border = CustomBorder("VOLTAIC");

        Assert.Equal("res://BelleVan/image/cards/azure/voltaic.png", Parts("VOLTAIC").Frame.Texture!.ResourcePath);
        Assert.True(border.Visible);
        Assert.Equal("res://BelleVan/image/border/azure/border.png", border.Texture!.ResourcePath);
        Assert.Equal((-156f, -207f, 153f, 212f), (border.OffsetLeft, border.OffsetTop, border.OffsetRight, border.OffsetBottom));
        // On a border card the art goes into the frame texture and the game's portrait is hidden.
        Assert.False(Parts("VOLTAIC").Portrait.Visible);
    }

    [Fact]
    public void PortraitCardShowsTheModPortrait()
    {
        Assert.True(Parts("SMOKESTACK").Portrait.Visible);
        Assert.Equal("res://BelleVan/image/cards/azure/smokestack.png", Parts("SMOKESTACK").Portrait.Texture!.ResourcePath);
    }

    [Fact]
    public void AncientPortraitIsReplacedOnlyForTheCardsItsSectionTurnsOn()
    {
        // Before any edit no ancient section is active: EnabledSkin is null and the ancient
        // portrait has no texture.
        Assert.Null(AncientCardImageReplacementPatch.EnabledSkin);
        Assert.Null(Parts("THE_SEALED_THRONE").AncientPortrait.Texture);

        // The section turns on only TheSealedThrone; its keys use class-style names, while Parts
        // takes model ids such as THE_SEALED_THRONE.
        ReloadWith(config => config["ancient_card_portrait_replacement"] = new JsonObject { ["TheSealedThrone"] = true });

        Assert.Equal("res://BelleVan/image/cards/gold/thesealedthrone.png", Parts("THE_SEALED_THRONE").AncientPortrait.Texture!.ResourcePath);
        // VOLTAIC is not in the section, so its ancient portrait stays unset.
        Assert.Null(Parts("VOLTAIC").AncientPortrait.Texture);
    }

    [Fact]
    public void CardTurnedOffHidesItsBorderAndLooksPlainAgain()
    {
        // With its flag false the patch hides the border, clears both the frame and portrait
        // textures, and shows the portrait node again.
        ReloadWith(config => config["card_custom_border_enabled"]!["Voltaic"] = false);

        Assert.False(CustomBorder("VOLTAIC").Visible);
        Assert.True(Parts("VOLTAIC").Portrait.Visible);
        Assert.Null(Parts("VOLTAIC").Portrait.Texture);
        Assert.Null(Parts("VOLTAIC").Frame.Texture);
    }

    [Fact]
    public void AncientRarityKeepsTheAncientBorderInsteadOfTheCustomOne()
    {
        // The game's ancient border stays and the custom border stays hidden, even though the
        // frame still gets the mod's texture.
        Assert.True(Parts("THE_SEALED_THRONE").AncientBorder.Visible);
        Assert.False(CustomBorder("THE_SEALED_THRONE").Visible);
        Assert.Equal("res://BelleVan/image/cards/gold/thesealedthrone.png", Parts("THE_SEALED_THRONE").Frame.Texture!.ResourcePath);
    }

    [Fact]
    public void DebugAppliesTheConfigScaleToTheBorder()
    {
        // The scale is reset first, so the assertion can only pass if the debug reload sets it.
        CustomBorder("VOLTAIC").Scale = new Vector2(1f, 1f);
        ReloadWith(config => config["debug"] = true);

        Assert.Equal(new Vector2(1.15f, 1.12f), CustomBorder("VOLTAIC").Scale);
    }

    [Fact]
    public void ConfigGivesDefaultsForMissingKeysAndTurnsOffNonBoolFlags()
    {
        // A missing key returns 0 rather than throwing.
        Assert.Equal(0f, MainFile.Config.Get<float>("customBorderOffsetMissing"));

        ReloadWith(config => config["card_custom_border_enabled"]!["Voltaic"] = "yes");

        // The non-bool value "yes" is stored as false, so the border is hidden as if the flag were
        // off.
        Assert.False(CardCustomBorderPatch.EnabledSkin!["Voltaic"]);
        Assert.False(CustomBorder("VOLTAIC").Visible);

        // An empty file reads as an empty config: every section is missing and no card patch fails.
        File.WriteAllText(ModFixture.ConfigPath, " ");
        MainFile.ReloadRuntimeState("test");
        Assert.Null(CardCustomBorderPatch.EnabledSkin);
    }

    [Fact]
    public void JsonPathsReachKeysAndIndexesAndReportWhatIsMissing()
    {
        var root = new JsonObject();
        // SetValue creates an object for each dotted key and an array for each [n], filling
        // skipped slots with null.
        JsonUtil.SetValue(root, "a.b[1].c", 5);

        Assert.Equal("""{"a":{"b":[null,{"c":5}]}}""", root.ToJsonString());
        Assert.Equal(5, JsonUtil.Get<int>("a.b[1].c", root));
        // Index 3 lies past the two elements of b, so GetValue returns the fallback 7.
        Assert.Equal(7, JsonUtil.GetValue(root, "a.b[3].c", 7));
        // A missing key and a null element both throw JsonException, while an index past the end
        // of the array throws IndexOutOfRangeException.
        Assert.Throws<JsonException>(() => JsonUtil.Get<int>("a.x", root));
        Assert.Throws<JsonException>(() => JsonUtil.Get<int>("a.b[0]", root));
        Assert.Throws<IndexOutOfRangeException>(() => JsonUtil.Get<int>("a.b[2]", root));
    }
}

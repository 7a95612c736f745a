/*
 * Tests that open the inspect-card screen and read the credits overlay the mod adds to it: a
 * container holding a label and an icon. They check the author text and icon taken from the
 * credits YAML, that a card without credits clears the overlay, and how the icon is sized.
 * LoadCredits and WriteIcon change the files the overlay reads, and Dispose restores them.
 */
using Godot;
using MegaCrit.Sts2.Core.Models;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class InspectTests(ModFixture mod) : ModTest(mod)
{
    private (Control Container, Label Label, TextureRect Icon) Inspect(string id)
    {
        // The card model is found by its id entry, and Single throws unless exactly one card
        // matches.
        Mod.Game.InspectScreen.Open(ModelDb.AllCards.Single(card => card.Id.Entry == id));
        var container = Mod.Game.InspectScreen.GetNode<Control>("BriteRelMoeifyCreditsContainer");
        return (container, container.GetNode<Label>("BriteRelMoeifyCreditsLabel"), container.GetNode<TextureRect>("BriteRelMoeifyCreditsIcon"));
    }

    [Fact]
    public void InspectShowsTheCardsAuthorsAndIcon()
    {
        var (container, label, icon) = Inspect("VOLTAIC");

        Assert.True(container.Visible);
        Assert.Equal("Art: Placeholder Artist", label.Text);
        Assert.True(icon.Visible);
        Assert.Equal("res://BelleVan/image/icon/studio.png", icon.Texture!.ResourcePath);
    }

    [Fact]
    public void CardWithoutCreditsHidesAndClearsTheOverlay()
    {
        // VOLTAIC is opened first so the overlay has content; this proves that GUARDS clears it
        // rather than never filling it.
        Inspect("VOLTAIC");
        var (container, label, icon) = Inspect("GUARDS");

        Assert.False(container.Visible);
        Assert.Empty(label.Text);
        Assert.False(icon.Visible);
        Assert.Null(icon.Texture);
    }

    [Fact]
    public void MissingIconFileHidesTheIconAndKeepsTheText()
    {
        // No icon file named missing exists.
        LoadCredits("cards:\n  voltaic:\n    authors: Someone\n    icon: missing\n");

        var (container, label, icon) = Inspect("VOLTAIC");

        Assert.True(container.Visible);
        Assert.Equal("Art: Someone", label.Text);
        Assert.False(icon.Visible);
    }

    [Fact]
    public void IconIsNeverNarrowerThanItsHeight()
    {
        WriteIcon("wide", 64, 32);
        WriteIcon("tall", 32, 64);
        LoadCredits("cards:\n  voltaic:\n    authors: A\n    icon: wide\n  smokestack:\n    authors: B\n    icon: tall\n");

        // Both icons get a height of 24. The 64x32 icon keeps its 2:1 ratio as 48x24, and the
        // 32x64 icon, which would be 12 wide, is widened to 24.
        Assert.Equal(new Vector2(48f, 24f), Inspect("VOLTAIC").Icon.Size);
        Assert.Equal(new Vector2(24f, 24f), Inspect("SMOKESTACK").Icon.Size);
    }
}

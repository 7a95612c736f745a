/*
 * Tests that run the mod's console commands through the game's CommandConsole and match each
 * CmdResult exactly. reload_ncards redraws one card by id or all cards, and reload_bellevan
 * rereads the config file. Frames hidden by hand act as markers, because a redraw makes them
 * visible again. The tests also check that unknown ids, extra arguments and a broken config return
 * false, and that the console keeps working afterwards.
 */
using BelleVan.BelleVanCode;
using MegaCrit.Sts2.Core.DevConsole;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class ConsoleTests(ModFixture mod) : ModTest(mod)
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets a fresh console.
    /// </summary>
    private readonly CommandConsole _console = new();

    [Fact]
    public void ReloadCardsRedrawsTheCardsOfOneIdOrAll()
    {
        // Both frames are hidden, so the frames a redraw brings back show which cards it redrew.
        Parts("VOLTAIC").Frame.Visible = Parts("ICE_LANCE").Frame.Visible = false;

        // The lowercase id still finds VOLTAIC, and the reply names the card as Voltaic.
        Assert.Equal(new CmdResult(true, "Redrew the cards of Voltaic."), _console.Run("reload_ncards voltaic"));
        Assert.True(Parts("VOLTAIC").Frame.Visible);
        Assert.False(Parts("ICE_LANCE").Frame.Visible);

        Assert.Equal(new CmdResult(true, "Redrew all cards."), _console.Run("reload_ncards"));
        Assert.True(Parts("ICE_LANCE").Frame.Visible);
    }

    [Fact]
    public void ReloadModAppliesTheEditedConfig()
    {
        // WriteConfig only writes the file; the command has to read it back.
        WriteConfig(config => config["card_custom_border_enabled"]!["Voltaic"] = false);

        Assert.Equal(new CmdResult(true, "BelleVan reloaded."), _console.Run("reload_bellevan"));
        Assert.False(CustomBorder("VOLTAIC").Visible);
    }

    [Fact]
    public void ReloadCardsTakesAllInAnyCaseAndRejectsUnknownIdsAndExtraArguments()
    {
        Parts("ICE_LANCE").Frame.Visible = false;
        // "AlL" is read as all, whatever its case.
        Assert.Equal(new CmdResult(true, "Redrew all cards."), _console.Run("reload_ncards AlL"));
        Assert.True(Parts("ICE_LANCE").Frame.Visible);

        // An unknown id is echoed in upper case.
        Assert.Equal(new CmdResult(false, "There is no card with the id NOPE."), _console.Run("reload_ncards nope"));
        Assert.Equal(new CmdResult(false, "Usage: reload_ncards [<card id> | all]"), _console.Run("reload_ncards a b"));
    }

    [Fact]
    public void FailedReloadIsReportedWithItsErrorAndTheConsoleGoesOn()
    {
        File.WriteAllText(MainFile.Config.FilePath, "{broken");

        var result = _console.Run("reload_bellevan");
        Assert.False(result.Success);
        // The message carries the System.Text.Json parser error, and only its start is compared.
        Assert.StartsWith("BelleVan could not reload: 'b' is an invalid start of a property name.", result.Message);
        Assert.True(_console.Run("reload_ncards").Success);
    }

    [Fact]
    public void CompletionOffersCardIdsForTheFirstArgumentOnly()
    {
        // The prefix ICE completes to ICE_LANCE; once a second argument is typed, no candidates
        // are offered.
        Assert.Equal(["ICE_LANCE"], _console.Complete("reload_ncards ICE").Candidates);
        Assert.Empty(_console.Complete("reload_ncards ICE x").Candidates);
    }
}

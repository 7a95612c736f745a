/*
 * Tests for the text lookup in LangHelper and the reader for the credits YAML layout.
 */
using BelleVan.BelleVanCode.Credits;
using BelleVan.BelleVanCode.I18n;
using MegaCrit.Sts2.Core.Localization;
using MegaCrit.Sts2.Core.Models;

namespace BelleVan.Tests;

[Collection("mod")]
public sealed class TextsTests(ModFixture mod) : ModTest(mod)
{
    [Fact]
    public void TextsComeInTheGameLanguageThenEnglishThenAsTheKey()
    {
        // The ("card", "X") pair puts X into the text.
        Assert.Equal("There is no card with the id X.", LangHelper.Format("cmd.reload_card.not_found", ("card", "X")));

        // Under zhs this key still yields the English text, and a key with no text at all comes
        // back as itself.
        LocManager.Instance!.Language = "zhs";
        Assert.Equal("There is no card with the id X.", LangHelper.Format("cmd.reload_card.not_found", ("card", "X")));
        Assert.Equal("no.such.key", LangHelper.Text("no.such.key"));
    }

    [Fact]
    public void CreditsReaderKeepsToItsLayout()
    {
        // Only the cards and ancients sections are read. A comment line does not end a section,
        // and a later authors line replaces an earlier list. A list item may be indented deeper
        // than its key, while an entry whose authors line sits too deep has no authors.
        LoadCredits("""
            intro:
              guards:
                authors: Not A Card
            cards:
            # a comment that would end the section:
              voltaic:
                authors:
                  - Listed
                authors: 'Inline'
              WhiteNoise:
                authors:
                      - "Deep"
                icon: badge
              IceLance:
                authors: Class Name
              quadcast:
                  authors: Too Deep
            ancients:
              ice_lance:
                authors: Model Id
              voltaic:
                authors: Ancient
            """);

        Assert.Null(Credits("GUARDS"));
        Assert.Equal(["Inline"], Credits("VOLTAIC")!.Authors);
        Assert.Equal(new ArtCreditEntry(Credits("WHITE_NOISE")!.Authors, "badge"), Credits("WHITE_NOISE"));
        Assert.Equal(["Deep"], Credits("WHITE_NOISE")!.Authors);
        // ICE_LANCE ends up with the ancients entry keyed by its model id, not with the class-name
        // entry under cards.
        Assert.Equal(["Model Id"], Credits("ICE_LANCE")!.Authors);
        Assert.Empty(Credits("QUADCAST")!.Authors);
    }

    /// <summary>
    /// Looks up the model for the id and returns its registry entry, or null if it has none.
    /// </summary>
    private static ArtCreditEntry? Credits(string id) =>
        ArtCreditsRegistry.GetCredits(ModelDb.AllCards.Single(card => card.Id.Entry == id));
}

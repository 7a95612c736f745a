/*
 * Pairs an art credit's list of author names with an icon string.
 */
namespace BelleVan.BelleVanCode.Credits;

internal sealed record ArtCreditEntry(
    IReadOnlyList<string> Authors,
    string Icon);

/*
 * Holds artist credits for cards and ancients, read from a small indentation-based YAML subset at
 * a fixed resource path. Reload empties both tables and refills them through Parse. Parse walks
 * the text line by line, keeping the current table, entry, author list and pending field as state.
 * GetCredits looks a card up by normalized id, then by class name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Godot;
using MegaCrit.Sts2.Core.Helpers;
using MegaCrit.Sts2.Core.Models;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode.Credits;

internal static class ArtCreditsRegistry
{
    private const string CreditsPath = "res://BelleVan/data/art_credits.yaml";

    private static readonly Dictionary<string, ArtCreditEntry> CardCredits = new(StringComparer.OrdinalIgnoreCase);
    private static readonly Dictionary<string, ArtCreditEntry> AncientCredits = new(StringComparer.OrdinalIgnoreCase);

    public static void Reload()
    {
        // The tables are cleared first, so a missing or unreadable file leaves both empty rather
        // than stale.
        CardCredits.Clear();
        AncientCredits.Clear();

        if (!FileAccess.FileExists(CreditsPath))
        {
            MainFile.Logger.Warn(LangHelper.Format("credits.file_missing", ("path", CreditsPath)));
            return;
        }

        using var file = FileAccess.Open(CreditsPath, FileAccess.ModeFlags.Read);
        if (file == null)
        {
            MainFile.Logger.Warn(LangHelper.Format("credits.file_open_failed", ("path", CreditsPath)));
            return;
        }

        Parse(file.GetAsText());
        MainFile.Logger.Info(LangHelper.Format("credits.loaded", ("path", CreditsPath), ("cards", CardCredits.Count), ("ancients", AncientCredits.Count)));
    }

    public static ArtCreditEntry? GetCredits(CardModel card)
    {
        // The id wins over the class name, and at each step the cards table is checked before
        // ancients; null means none of the four lookups matched.
        var cardId = NormalizeKey(card.Id.Entry);
        if (TryGetCredits(CardCredits, cardId, out var cardCredits))
            return cardCredits;
        if (TryGetCredits(AncientCredits, cardId, out var ancientCredits))
            return ancientCredits;

        var className = NormalizeKey(card.GetType().Name);
        if (TryGetCredits(CardCredits, className, out cardCredits))
            return cardCredits;
        if (TryGetCredits(AncientCredits, className, out ancientCredits))
            return ancientCredits;

        return null;
    }

    private static bool TryGetCredits(Dictionary<string, ArtCreditEntry> lookup, string key, out ArtCreditEntry? credits)
    {
        if (lookup.TryGetValue(key, out var value))
        {
            credits = value;
            return true;
        }

        credits = null;
        return false;
    }

    private static void Parse(string yaml)
    {
        Dictionary<string, ArtCreditEntry>? target = null;
        string? currentKey = null;
        List<string>? authors = null;
        string? icon = null;
        string? pendingField = null;

        foreach (var rawLine in yaml.Split('\n'))
        {
            var line = rawLine.TrimEnd('\r');
            if (string.IsNullOrWhiteSpace(line))
                continue;

            var trimmed = line.TrimStart();
            if (trimmed.StartsWith('#'))
                continue;

            var indent = line.Length - trimmed.Length;
            // A top-level heading picks the table. Any heading other than cards or ancients sets
            // target to null, so its lines are skipped until the next heading.
            if (indent == 0 && trimmed.EndsWith(':'))
            {
                target = trimmed[..^1] switch
                {
                    "cards" => CardCredits,
                    "ancients" => AncientCredits,
                    _ => null,
                };
                currentKey = null;
                authors = null;
                pendingField = null;
                continue;
            }

            if (target == null)
                continue;

            // Indent 2 opens an entry, which is registered at once with no authors and no icon.
            if (indent == 2 && trimmed.EndsWith(':'))
            {
                currentKey = NormalizeKey(trimmed[..^1]);
                authors = [];
                icon = null;
                pendingField = null;
                target[currentKey] = new ArtCreditEntry(authors, icon);
                continue;
            }

            // A list item is an author when it sits at indent 4, or at a deeper indent after an
            // empty authors field. Under an entry, authors: followed by the lines - A and - B
            // yields the list A, B.
            if (indent >= 4 && trimmed.StartsWith("- ", StringComparison.Ordinal) && authors != null && (indent == 4 || pendingField == "authors"))
            {
                var author = Unquote(trimmed[2..].Trim());
                if (string.IsNullOrWhiteSpace(author))
                    continue;

                authors.Add(author);
                if (currentKey != null)
                    target[currentKey] = new ArtCreditEntry(authors, icon);
                continue;
            }

            // Other lines that are not indent-4 fields are ignored. At indent 4 or less they also
            // end a pending field, so deeper items after them are not read as authors.
            if (indent != 4 || currentKey == null || authors == null)
            {
                if (indent <= 4)
                    pendingField = null;
                continue;
            }

            var separator = trimmed.IndexOf(':');
            if (separator <= 0)
                continue;

            var key = trimmed[..separator].Trim();
            var rawValue = Unquote(trimmed[(separator + 1)..].Trim());
            // A field with no value, such as a bare authors:, becomes pending so that the list
            // items below it attach to it.
            pendingField = string.IsNullOrWhiteSpace(rawValue) ? key : null;

            if (key == "icon")
            {
                icon = string.IsNullOrWhiteSpace(rawValue) ? null : rawValue;
                target[currentKey] = new ArtCreditEntry(authors, icon);
                continue;
            }

            // An inline value, as in authors: A, replaces the list with that single name; an empty
            // value keeps the list.
            if (key == "authors")
            {
                if (string.IsNullOrWhiteSpace(rawValue))
                    continue;

                authors.Clear();
                authors.Add(rawValue);
                target[currentKey] = new ArtCreditEntry(authors, icon);
            }
        }
    }

    private static string NormalizeKey(string value)
    {
        // For example, " Foo_Bar " becomes foo_bar.
        return value.Trim().ToLower(CultureInfo.InvariantCulture);
    }

    private static string Unquote(string value)
    {
        // Strips one matching pair of double or single quotes; a lone quote or mismatched ends
        // stay as they are. "" becomes empty, which the author branch skips.
        if (value.Length >= 2)
        {
            if ((value[0] == '"' && value[^1] == '"') || (value[0] == '\'' && value[^1] == '\''))
                return value[1..^1];
        }
        return value;
    }
}

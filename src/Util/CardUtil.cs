/*
 * Reflection helpers around the game's card types. A one-time scan of loaded assemblies collects
 * concrete, exported CardModel subclasses by simple name and caches them in two static
 * dictionaries. Cached FieldInfo handles read an NCard's private child nodes into an
 * NCardComponent. The reload helpers walk the scene under NGame.Instance with NodeUtil and call
 * NCard's non-public Reload on each match. GetCardImagePath builds a per-card skin path from the
 * mod id, the card's pool title and its class name.
 */
using Godot;
using MegaCrit.Sts2.addons.mega_text;
using MegaCrit.Sts2.Core.Models;
using MegaCrit.Sts2.Core.Nodes;
using MegaCrit.Sts2.Core.Nodes.Cards;
using BelleVan.BelleVanCode.I18n;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelleVan.BelleVanCode.Model;

namespace BelleVan.BelleVanCode.Util;

internal static class CardUtil
{
    // Reflection metadata cache
    private static readonly FieldInfo? frameField = typeof(NCard).GetField("_frame", BindingFlags.Instance | BindingFlags.NonPublic);
    /// <summary>
    /// Each lookup yields null when NCard has no field of that exact name; getAsCardMeta
    /// dereferences them with !, so a missing field only shows up when that method runs.
    /// </summary>
    private static readonly FieldInfo? portraitBorderField = typeof(NCard).GetField("_portraitBorder", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? portraitField = typeof(NCard).GetField("_portrait", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? ancientBorderField = typeof(NCard).GetField("_ancientBorder", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? ancientTextBgField = typeof(NCard).GetField("_ancientTextBg", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? descriptionLabelField = typeof(NCard).GetField("_descriptionLabel", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? energyLabelField = typeof(NCard).GetField("_energyLabel", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? energyIconField = typeof(NCard).GetField("_energyIcon", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? typePlaqueField = typeof(NCard).GetField("_typePlaque", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? typeLabelField = typeof(NCard).GetField("_typeLabel", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? ancientPortraitField = typeof(NCard).GetField("_ancientPortrait", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? titleBannerField = typeof(NCard).GetField("_banner", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? titleLabelField = typeof(NCard).GetField("_titleLabel", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? starLabelField = typeof(NCard).GetField("_starLabel", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly FieldInfo? starIconField = typeof(NCard).GetField("_starIcon", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Both caches stay null until the first scan and are then set together; StringBoolDictCache
    /// also serves as the "already scanned" check.
    /// </summary>
    public static Dictionary<string, bool>? StringBoolDictCache = null;
    public static Dictionary<string, Type>? TypeDictCache = null;

    /// <summary>
    /// Scans all loaded assemblies for concrete CardModel subclasses.
    /// Results are cached after the first call.
    /// </summary>
    /// <returns>Dictionary mapping card class names to a false bool value (unused placeholder).</returns>
    public static Dictionary<string, bool> ScanAllCardModelsToStringBoolDict()
    {
        // Skip recomputation — results won't change during a session
        if (StringBoolDictCache != null) { return StringBoolDictCache; }

        // result and temp share keys: each class name maps to false in one and to its Type in the
        // other.
        var result = new Dictionary<string, bool>();
        var temp = new Dictionary<string, Type>();
        var targetBaseType = typeof(CardModel);

        var assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (var asm in assemblies)
        {
            // Skip Microsoft/System assemblies that cannot contain game CardModel types
            var asmName = asm.GetName().Name ?? "";
            // This is a prefix match on the simple name, so an assembly named, for example,
            // SystemsMod is skipped as well.
            if (asmName.StartsWith("Microsoft") || asmName.StartsWith("System")) continue;

            IEnumerable<Type> types;
            try
            {
                // GetExportedTypes throws for dynamic assemblies and can fail when a type cannot
                // load; such an assembly is skipped entirely.
                types = asm.GetExportedTypes();
            }
            catch
            {
                continue;
            }

            foreach (var type in types)
            {
                if (type.IsAbstract) continue;
                // IsSubclassOf excludes CardModel itself but accepts indirect subclasses.
                if (!type.IsSubclassOf(targetBaseType)) continue;

                // TryAdd keeps the first type found for a simple name. Two classes with the same
                // Name in different namespaces or assemblies therefore collapse into whichever was
                // seen first.
                result.TryAdd(type.Name, false);
                temp.TryAdd(type.Name, type);
            }
        }

        // The caches are assigned only after the full scan, so an exception during the scan leaves
        // them null and the next call scans again.
        StringBoolDictCache = result;
        TypeDictCache = temp;

        return result;
    }

    public static NCardComponent getAsCardMeta(NCard instance)
    {
        // Reads fifteen private fields in the constructor's parameter order. Each value is cast to
        // its node type, so a field holding another type throws InvalidCastException, while a null
        // value passes through as null.
        return new NCardComponent(
            (TextureRect)frameField!.GetValue(instance)!,
            (TextureRect)portraitBorderField!.GetValue(instance)!,
            (TextureRect)portraitField!.GetValue(instance)!,
            (TextureRect)ancientBorderField!.GetValue(instance)!,
            (TextureRect)ancientTextBgField!.GetValue(instance)!,
            (MegaRichTextLabel)descriptionLabelField!.GetValue(instance)!,
            (MegaLabel)energyLabelField!.GetValue(instance)!,
            (TextureRect)energyIconField!.GetValue(instance)!,
            (NinePatchRect)typePlaqueField!.GetValue(instance)!,
            (MegaLabel)typeLabelField!.GetValue(instance)!,
            (TextureRect)ancientPortraitField!.GetValue(instance)!,
            (TextureRect)titleBannerField!.GetValue(instance)!,
            (MegaLabel)titleLabelField!.GetValue(instance)!,
            (MegaLabel)starLabelField!.GetValue(instance)!,
            (TextureRect)starIconField!.GetValue(instance)!
        );
    }

    /// <summary>
    /// Forces reload of all NCard instances in the active scene tree.
    /// Called after editing config to apply skin changes without restarting.
    /// </summary>
    public static void ForceReloadAllNCards()
    {
        NGame? ins = NGame.Instance;
        // Without an NGame there is no scene to search, so the method only logs and returns.
        if (ins == null)
        {
            MainFile.Logger.Info(LangHelper.Text("cards.reload_ngame_missing"));
            return;
        }

        foreach (var node in NodeUtil.FindNodesByType<NCard>(ins))
        {
            // Reload is looked up by name on every iteration; if NCard has no non-public instance
            // method with that name, the ?. makes each call do nothing.
            typeof(NCard).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(node, null);
        }
    }

    /// <summary>
    /// Forces reload of NCard instances for a specific CardModel type.
    /// </summary>
    /// <param name="cardModelType">The CardModel subclass to target.</param>
    /// <exception cref="ArgumentException">Thrown if the type is not a CardModel subclass.</exception>
    public static void ForceReloadTypedNCards(Type cardModelType)
    {
        // CardModel itself passes this check, because IsAssignableFrom is true for a type and
        // itself.
        if (!typeof(CardModel).IsAssignableFrom(cardModelType))
            throw new ArgumentException($"the type {cardModelType.Name} is not assignable from CardModel");

        NGame? ins = NGame.Instance;
        if (ins == null)
        {
            MainFile.Logger.Info(LangHelper.Text("cards.reload_ngame_missing"));
            return;
        }

        foreach (var node in NodeUtil.FindNodesByType<NCard>(ins))
        {
            // Matches cards whose model type is the given type or derives from it.
            if (cardModelType.IsAssignableFrom(node.Model.GetType()))
            {
                typeof(NCard).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(node, null);
            }
        }
    }

    public static string GetCardImagePath(CardModel card)
    {
        string cardName = card.GetType().Name.ToLower();
        string color = card.Pool.Title.ToLower();
        string path = $"res://{MainFile.ModId}/image/cards/{color}/{cardName}.png";

        // Logging depends on Debug, which reflects the config as of the last Initialize or reload.
        if (MainFile.Debug)
        {
            MainFile.Logger.Info(LangHelper.Format("cards.skin_path", ("card", cardName), ("path", path)));
        }

        return path;
    }
    
}

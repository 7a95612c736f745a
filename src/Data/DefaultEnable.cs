/*
 * Holds per-card default on/off flags for custom borders and portrait replacement, keyed by card
 * class name. The module initializer fills both dictionaries once when the assembly loads. Other
 * code reads them only through read-only wrappers.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using MegaCrit.Sts2.Core.Models.Cards;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Data;

public static class DefaultEnable
{
    /// <summary>
    /// Replaced wholesale in Init, so it ends up holding every scanned card name, not just the ones
    /// switched on there.
    /// </summary>
    private static Dictionary<string, bool> _customBorderDefaultEnabled =  new();
    /// <summary>
    /// Never seeded from the scan, so it holds only the names set in Init, and an unlisted card is
    /// absent rather than false.
    /// </summary>
    private static Dictionary<string, bool> _portraitReplaceDefaultEnabled =  new();
    
    /// <summary>
    /// Each read wraps the live dictionary in a new read-only view, so callers cannot add or change
    /// entries.
    /// </summary>
    public static ReadOnlyDictionary<string, bool> CustomBorderDefaultEnabled =>
        _customBorderDefaultEnabled.AsReadOnly();  
    public static ReadOnlyDictionary<string, bool> PortraitReplacementDefaultEnabled =>
        _portraitReplaceDefaultEnabled.AsReadOnly();  

    [ModuleInitializer]
    public static void Init()
    {

        // Starts from a copy of the scan of all card models, so the scan cache stays all false, then
        // switches on the cards listed below; card names become the keys through nameof.
        _customBorderDefaultEnabled = new(CardUtil.ScanAllCardModelsToStringBoolDict());
        // The indexer overwrites a scanned false, or adds the key if the scan lacked it, so each
        // listed name ends up true.
        _customBorderDefaultEnabled[nameof(ConsumingShadow)] = true;
        _customBorderDefaultEnabled[nameof(CreativeAi)] = true;
        _customBorderDefaultEnabled[nameof(Supercritical)] = true;
        _customBorderDefaultEnabled[nameof(IceLance)] = true;
        _customBorderDefaultEnabled[nameof(AllForOne)] = true;
        _customBorderDefaultEnabled[nameof(Quadcast)] = true;
        _customBorderDefaultEnabled[nameof(Voltaic)] = true;
        _customBorderDefaultEnabled[nameof(HeavenlyDrill)] = true;
        _customBorderDefaultEnabled[nameof(MeteorShower)] = true;
        _customBorderDefaultEnabled[nameof(SwordSage)] = true;
        _customBorderDefaultEnabled[nameof(TheSealedThrone)] = true;
        _customBorderDefaultEnabled[nameof(Tyranny)] = true;
        
        _portraitReplaceDefaultEnabled[nameof(Smokestack)] = true;
        _portraitReplaceDefaultEnabled[nameof(WhiteNoise)] = true;
        _portraitReplaceDefaultEnabled[nameof(FlakCannon)] = true;
        _portraitReplaceDefaultEnabled[nameof(Reboot)] = true;
        _portraitReplaceDefaultEnabled[nameof(Defragment)] = true;
        _portraitReplaceDefaultEnabled[nameof(SignalBoost)] = true;
        _portraitReplaceDefaultEnabled[nameof(BigBang)] = true;
        _portraitReplaceDefaultEnabled[nameof(ChildOfTheStars)] = true;
        _portraitReplaceDefaultEnabled[nameof(DyingStar)] = true;
        _portraitReplaceDefaultEnabled[nameof(Genesis)] = true;
        _portraitReplaceDefaultEnabled[nameof(Guards)] = true;
    }
}

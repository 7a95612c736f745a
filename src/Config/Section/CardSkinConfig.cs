using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using MegaCrit.Sts2.Core.Entities.Cards;
using BelleVan.BelleVanCode.Credits;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Data;
using BelleVan.BelleVanCode.Ui;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Config.Section;

/// <summary>
/// Map from card class name to an on/off flag, read from one JSON object.
/// </summary>
public class CardSkinConfig : AbstractConfigSection
{
    public bool Enabled { get; private set; } = true;

    /// <summary>
    /// Starts from a copy of CardUtil.StringBoolDictCache when it is present, so values loaded into
    /// one section never show up in others.
    /// </summary>
    public Dictionary<string, bool> CardListConfig { get; private set; } = new(CardUtil.StringBoolDictCache ?? []);
    public CardSkinConfig(JsonNode curNode) : base(curNode)
    {
     
       LoadConfig();
    }

    private void LoadConfig()
    {
        foreach (var keyValuePair in (JsonObject)SelfNode)
        {
            // A value that does not parse as a bool counts as disabled.
            if (!bool.TryParse(keyValuePair.Value?.ToString() ,out var value ))
            {
                CardListConfig[keyValuePair.Key] = false;
                continue;
            }

            CardListConfig[keyValuePair.Key] = value;
        }
    }
    public override AbstractConfigSection GetChild(string name)
    {
        throw new NotSupportedException();
    }

    public override void SetValue<T>(string propertyName, T valueToSet)
    {
        throw new NotSupportedException();
    }

    public override bool TryGetChild(string name, out AbstractConfigSection result)
    {
        throw new NotSupportedException();
    }
    

    
}

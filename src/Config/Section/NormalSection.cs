/*
 * A section that only wraps its node: child lookup, SetValue and even PrintToLog throw
 * NotSupportedException, so only the inherited Get and SetValueToNode are usable.
 */
using System;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode.Config.Section;

public class NormalSection: AbstractConfigSection
{
    
    /// <summary>
    /// The node is stored as given; no parsing happens here.
    /// </summary>
    public NormalSection(JsonNode curNode) : base(curNode)
    {
    }

    public override AbstractConfigSection GetChild(string name)
    {
        throw new NotSupportedException();
    }

    public override void PrintToLog()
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

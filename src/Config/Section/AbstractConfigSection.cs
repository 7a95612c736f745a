/*
 * Base for typed views over one node of the config tree. The node is fixed at construction, and
 * reads resolve names relative to it. SetValueToNode writes the whole section back into
 * MainFile.Config at the path JsonUtil derives from that node.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Config.Section;

public abstract class AbstractConfigSection
{
    
    public abstract AbstractConfigSection? GetChild(string name);

    public JsonNode SelfNode { get; private set; }

    /// <summary>
    /// 获得下一级配置
    /// </summary>
    public abstract bool TryGetChild(string name,out AbstractConfigSection? result);


    public virtual T? Get<T>(string name)
    {
        return JsonUtil.Get<T>(name,SelfNode);
    }

    
    public AbstractConfigSection(JsonNode curNode)
    {
        
        SelfNode = curNode;
    }

    public virtual void PrintToLog()
    {
        MainFile.Logger.Debug(SelfNode.ToJsonString());
    }

    public abstract void SetValue<T>(string propertyName,T valueToSet);

    public virtual void SetValueToNode()
    {
        // This changes only the manager's in-memory tree; Save still has to be called to persist
        // it.
        MainFile.Config.SetSection(this, JsonUtil.ConfigSectionToPath(SelfNode));
    }
}

/*
 * Depth-first, pre-order search of a Godot node subtree. It collects every node of type T,
 * including the starting node, in the order they are visited.
 */
using Godot;
using System.Collections.Generic;

namespace BelleVan.BelleVanCode.Util;

internal static class NodeUtil
{
    public static void FindNodesRecursivelyByType<T>(Node node, List<T> result) where T : Node
    {
        if (node is T target)
            result.Add(target);

        foreach (Node child in node.GetChildren())
        {
            FindNodesRecursivelyByType<T>(child, result);
        }
    }

    public static List<T> FindNodesByType<T>(Node root) where T : Node
    {
        var result = new List<T>();
        FindNodesRecursivelyByType(root, result);
        return result;
    }
}

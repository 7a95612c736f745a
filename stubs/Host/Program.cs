// The host example: plays the engine's and the card game's part for BelleVan, one command a line on
// standard input. See README.md for the commands.
using System.Reflection;
using BelleVan.BelleVanCode;
using BelleVan.BelleVanCode.Core;
using Godot;
using Godot.Bridge;
using Godot.NativeInterop;
using MegaCrit.Sts2.Core.DevConsole;
using MegaCrit.Sts2.Core.Localization;
using MegaCrit.Sts2.Core.Modding;
using MegaCrit.Sts2.Core.Models;
using MegaCrit.Sts2.Core.Nodes;
using MegaCrit.Sts2.Core.Nodes.Cards;

var mod = typeof(MainFile).Assembly;

// As the engine: the bootstrap entry, called through its function pointer.
unsafe
{
    var entry = mod.GetType("GodotPlugins.Game.Main")!
        .GetMethod("InitializeFromGameProject", BindingFlags.NonPublic | BindingFlags.Static)!;
    var initialize = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)entry.MethodHandle.GetFunctionPointer();
    // The engine would pass its library handle and callback tables. This host passes null pointers
    // and a size of zero.
    Console.WriteLine($"bootstrap: {initialize(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0)}");
}
foreach (var (path, type) in ScriptManagerBridge.ScriptPaths)
    Console.WriteLine($"script: {path} ({type.FullName})");

// As the game: the tree and its texts, the mod loader, then the game node with its cards.
var root = ((SceneTree)Engine.GetMainLoop()).Root;
LocManager.Instance = new LocManager();
ModLoader.LoadMod(mod);
var game = new NGame();
root.AddChild(game);
var console = new CommandConsole();

string? line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;

    try
    {
        switch (words[0])
        {
            case "complete":
                Console.WriteLine(string.Join(" ", console.Complete(string.Join(' ', words[1..])).Candidates));
                break;
            case "key":
                // Only a key press is sent. Godot would also deliver a matching release event with
                // Pressed false.
                root.PushInput(new InputEventKey { Keycode = Enum.Parse<Key>(words[1]), Pressed = true });
                break;
            case "lang":
                LocManager.Instance.Language = words[1];
                break;
            case "cards":
                PrintCards();
                break;
            case "inspect":
                Inspect(words[1]);
                break;
            default:
                var result = console.Run(line);
                Console.WriteLine($"{(result.Success ? "ok" : "error")}: {result.Message}");
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"error: {e.Message}");
    }
}

void PrintCards()
{
    foreach (var card in game.GetChildren().OfType<NCard>())
    {
        Console.WriteLine(card.Model!.Id.Entry);
        foreach (var part in card.GetChildren()[0].GetChildren().OfType<Control>())
        {
            var border = part.Name.ToString() == CardCustomBorderPatch.customBorderName
                ? $" offsets left {part.OffsetLeft}, top {part.OffsetTop}, right {part.OffsetRight}, bottom {part.OffsetBottom}, scale {part.Scale}"
                : "";
            Console.WriteLine($"  {part.Name} visible {part.Visible}, texture {(part as TextureRect)?.Texture?.ResourcePath ?? "none"}{border}");
        }
    }
}

void Inspect(string id)
{
    var model = ModelDb.AllCards.First(card => card.Id.Entry == id.ToUpperInvariant());
    game.InspectScreen.Open(model);

    var container = game.InspectScreen.GetNode<Control>("BriteRelMoeifyCreditsContainer");
    var label = container.GetNode<Label>("BriteRelMoeifyCreditsLabel");
    var icon = container.GetNode<TextureRect>("BriteRelMoeifyCreditsIcon");
    Console.WriteLine($"overlay visible {container.Visible}, size {container.Size}");
    Console.WriteLine($"  label: {label.Text}");
    Console.WriteLine($"  icon visible {icon.Visible}, texture {icon.Texture?.ResourcePath ?? "none"}, size {icon.Size}");
}

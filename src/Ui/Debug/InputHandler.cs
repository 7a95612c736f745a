/*
 * Reacts to a new F12 press in two places: the InputHandler node reloads MainFile.Config once it
 * is in the scene tree, and a Harmony postfix on NGame._Input calls MainFile.ReloadRuntimeState,
 * tagging the hotkey as the source.
 */
using Godot;
using HarmonyLib;
using MegaCrit.Sts2.Core.Nodes;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode.Ui.Debug;

public partial class InputHandler : Node
{
    public override void _Ready()
    {
        SetProcessInput(true);
        MainFile.Logger.Info(LangHelper.Text("input.handler_ready"), 1);
    }

    public override void _Input(InputEvent @event)
    {
        // Echo: false skips the auto-repeat events sent while the key is held, so one press gives
        // one reload.
        if (@event is InputEventKey { Pressed: true, Echo: false } keyEvent && keyEvent.Keycode == Key.F12)
        {
            MainFile.Config.Load();
            MainFile.Logger.Info(LangHelper.Text("input.config_reloaded"), 1);
        }

        base._Input(@event);
    }
}

[HarmonyPatch(typeof(NGame), "_Input")]
public static class NGameInputPatch
{
    private static void Postfix(InputEvent inputEvent)
    {
        if (inputEvent is InputEventKey { Pressed: true, Echo: false } keyEvent && keyEvent.Keycode == Key.F12)
        {
            MainFile.ReloadRuntimeState("hotkey:F12");
            MainFile.Logger.Info(LangHelper.Text("input.reload"), 1);
        }
    }
}

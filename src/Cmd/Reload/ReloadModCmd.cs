/*
 * Console command that reloads this mod's runtime state by calling MainFile.ReloadRuntimeState
 * with a tag naming its source, ignoring any arguments.
 */
using System;
using MegaCrit.Sts2.Core.DevConsole;
using MegaCrit.Sts2.Core.DevConsole.ConsoleCommands;
using MegaCrit.Sts2.Core.Entities.Players;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode.Cmd.Reload;

public class ReloadModCmd : AbstractConsoleCmd
{
    public override string CmdName => "reload_bellevan";
    public override string Args => "";
    public override string Description => LangHelper.Text("cmd.reload.description");
    public override bool IsNetworked => false;

    public override CmdResult Process(Player? issuingPlayer, string[] args)
    {
        // Any exception from the reload becomes a failed result carrying its message, so the
        // console shows a localized error instead of an unhandled throw.
        try
        {
            MainFile.ReloadRuntimeState("console:reload_bellevan");
            return new CmdResult(true, LangHelper.Text("cmd.reload.success"));
        }
        catch (Exception e)
        {
            return new CmdResult(false, LangHelper.Format("cmd.reload.failure", ("error", e.Message)));
        }
    }
}

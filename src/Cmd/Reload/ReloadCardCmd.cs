/*
 * Console command that rebuilds card nodes, either all of them or only those of one card model's
 * type. With no argument or "all", every card node is reloaded. A single other argument is looked
 * up as a card id in ModelDb.AllCards and, if found, nodes of that model's runtime type are
 * reloaded. Any other argument count returns the usage text. Completion offers every card id for
 * the first argument only.
 */
using System;
using System.Linq;
using MegaCrit.Sts2.Core.DevConsole;
using MegaCrit.Sts2.Core.DevConsole.ConsoleCommands;
using MegaCrit.Sts2.Core.Entities.Players;
using MegaCrit.Sts2.Core.Models;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Cmd.Reload;

public class ReloadCardCmd : AbstractConsoleCmd
{
    public override string CmdName => "reload_ncards";
    public override string Args => "[<cardModel-id:string> | all]";
    public override string Description => LangHelper.Text("cmd.reload_card.description");
    public override bool IsNetworked => false;

    public override CmdResult Process(Player? issuingPlayer, string[] args)
    {
        if (args.Length == 0)
        {
            CardUtil.ForceReloadAllNCards();
            return new CmdResult(true, LangHelper.Text("cmd.reload_card.all_success"));
        }

        if (args.Length == 1)
        {
            if (args[0].ToLower() == "all")
            {
                CardUtil.ForceReloadAllNCards();
                return new CmdResult(true, LangHelper.Text("cmd.reload_card.all_success"));
            }

            // 单张卡牌处理
            var cardName = args[0].ToUpperInvariant();
            var card = ModelDb.AllCards.FirstOrDefault(c => c.Id.Entry == cardName);
            if (card == null)
            {
                return new CmdResult(false, LangHelper.Format("cmd.reload_card.not_found", ("card", cardName)));
            }

            try
            {
                // Only the single-card path catches exceptions, turning them into a failed result
                // with the message instead of letting them propagate.
                CardUtil.ForceReloadTypedNCards(card.GetType());
                return new CmdResult(true, LangHelper.Format("cmd.reload_card.single_success",
                    ("card", card.GetType().Name)));
            }
            catch (Exception e)
            {
                return new CmdResult(false, LangHelper.Format("cmd.reload_card.failure",
                    ("card", cardName), ("error", e.Message)));
            }
        }

        return new CmdResult(false, LangHelper.Text("cmd.reload_card.usage"));
    }

    public override CompletionResult GetArgumentCompletions(Player? player, string[] args)
    {
        // With zero or one argument, all card ids are offered and filtered by the partial text;
        // "all" is not among the suggestions.
        if (args.Length <= 1)
        {
            var available = ModelDb.AllCards.Select(card => card.Id.Entry).ToList();
            return CompleteArgument(available, Array.Empty<string>(), args.FirstOrDefault() ?? "");
        }

        return CompleteArgument(Array.Empty<string>(), Array.Empty<string>(), "");
    }
}

// Stand-in for the card game's nodes: the game, its cards, the card inspect screen and its text labels.
using System.Runtime.CompilerServices;
using Godot;
using MegaCrit.Sts2.Core.Entities.Cards;
using MegaCrit.Sts2.Core.Helpers;
using MegaCrit.Sts2.Core.Models;
using MegaCrit.Sts2.Core.Nodes.Cards;
using MegaCrit.Sts2.Core.Nodes.Screens;

namespace MegaCrit.Sts2.addons.mega_text
{
    public class MegaLabel : Label;

    public class MegaRichTextLabel : RichTextLabel;
}

namespace MegaCrit.Sts2.Core.Nodes
{
    /// <summary>
    /// The game's main node: once ready it shows one card per card model and holds the inspect screen.
    /// </summary>
    public class NGame : Control
    {
        public static NGame? Instance { get; private set; }

        public NInspectCardScreen InspectScreen { get; } = new();

        public override void _Ready()
        {
            Instance = this;
            foreach (var model in ModelDb.AllCards)
                AddChild(new NCard { Name = model.Id.Entry, Model = model });
            AddChild(InspectScreen);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void _Input(InputEvent inputEvent)
        {
        }
    }
}

namespace MegaCrit.Sts2.Core.Nodes.Cards
{
    using MegaCrit.Sts2.addons.mega_text;

    /// <summary>
    /// One card on screen; all its parts are children of one card-area node.
    /// </summary>
    public class NCard : Control
    {
        private readonly TextureRect _frame = new() { Name = "Frame" };
        private readonly TextureRect _portraitBorder = new() { Name = "PortraitBorder" };
        private readonly TextureRect _portrait = new() { Name = "Portrait" };
        private readonly TextureRect _ancientBorder = new() { Name = "AncientBorder" };
        private readonly TextureRect _ancientTextBg = new() { Name = "AncientTextBg" };
        private readonly MegaRichTextLabel _descriptionLabel = new() { Name = "DescriptionLabel" };
        private readonly MegaLabel _energyLabel = new() { Name = "EnergyLabel" };
        private readonly TextureRect _energyIcon = new() { Name = "EnergyIcon" };
        private readonly NinePatchRect _typePlaque = new() { Name = "TypePlaque" };
        private readonly MegaLabel _typeLabel = new() { Name = "TypeLabel" };
        private readonly TextureRect _ancientPortrait = new() { Name = "AncientPortrait" };
        private readonly TextureRect _banner = new() { Name = "Banner" };
        private readonly MegaLabel _titleLabel = new() { Name = "TitleLabel" };
        private readonly MegaLabel _starLabel = new() { Name = "StarLabel" };
        private readonly TextureRect _starIcon = new() { Name = "StarIcon" };
        private CardModel? _model;

        public NCard()
        {
            var cardArea = new Control { Name = "CardArea" };
            foreach (var part in new Node[] { _frame, _portraitBorder, _portrait, _ancientBorder, _ancientTextBg,
                         _descriptionLabel, _energyLabel, _energyIcon, _typePlaque, _typeLabel, _ancientPortrait,
                         _banner, _titleLabel, _starLabel, _starIcon })
                cardArea.AddChild(part);
            AddChild(cardArea);
        }

        /// <summary>
        /// A card that is ready redraws when it gets another model.
        /// </summary>
        public CardModel? Model
        {
            get => _model;
            set
            {
                _model = value;
                if (IsNodeReady() && value != null)
                    Reload();
            }
        }

        public override void _Ready()
        {
            if (Model != null)
                Reload();
        }

        /// <summary>
        /// Sets the card's default look from its model: the game's frame and portrait, and the ancient
        /// parts only for Ancient rarity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Reload()
        {
            var ancient = Model!.Rarity == CardRarity.Ancient;
            var portrait = ImageHelper.GetImagePath($"card_portraits/{Model.Pool.Title.ToLowerInvariant()}/{Model.Id.Entry.ToLowerInvariant()}.png");

            _frame.Texture = ResourceLoader.Load<Texture2D>(ImageHelper.GetImagePath($"card_frames/{Model.Type.ToString().ToLowerInvariant()}.png"));
            _frame.Material = null;
            _frame.Visible = true;
            _portrait.Texture = ResourceLoader.Load<Texture2D>(portrait);
            _ancientPortrait.Texture = _portrait.Texture;
            _portrait.Visible = _portraitBorder.Visible = !ancient;
            _ancientPortrait.Visible = _ancientBorder.Visible = _ancientTextBg.Visible = ancient;
        }
    }
}

namespace MegaCrit.Sts2.Core.Nodes.Screens
{
    /// <summary>
    /// Shows one card large, as the game does when a card is inspected.
    /// </summary>
    public class NInspectCardScreen : Control
    {
        private NCard? _card;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void _Ready()
        {
            Visible = false;
        }

        public void Open(CardModel model)
        {
            if (_card == null)
                AddChild(_card = new NCard { Model = model });
            else
                _card.Model = model;
            UpdateCardDisplay();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateCardDisplay()
        {
            Visible = _card != null;
        }
    }
}

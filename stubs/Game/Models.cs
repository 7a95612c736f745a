// Stand-in for the card game's card models, their pools, the model database and image paths.
using System.Text.RegularExpressions;
using MegaCrit.Sts2.Core.Entities.Cards;

namespace MegaCrit.Sts2.Core.Entities.Cards
{
    public enum CardType
    {
        None,
        Attack,
        Skill,
        Power,
        Status,
        Curse,
        Token
    }

    public enum CardRarity
    {
        Common,
        Uncommon,
        Rare,
        Ancient
    }
}

namespace MegaCrit.Sts2.Core.Entities.Players
{
    public class Player;
}

namespace MegaCrit.Sts2.Core.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// The res:// path of one of the game's own images.
        /// </summary>
        public static string GetImagePath(string relative) => $"res://images/{relative}";
    }
}

namespace MegaCrit.Sts2.Core.Models
{
    public sealed record ModelId(string Entry);

    public sealed record CardPool(string Title)
    {
        public static readonly CardPool Azure = new("Azure");
        public static readonly CardPool Gold = new("Gold");
    }

    public abstract class CardModel
    {
        protected CardModel(CardType type, CardRarity rarity, CardPool pool)
        {
            // IceLance gets the id ICE_LANCE.
            Id = new ModelId(Regex.Replace(GetType().Name, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant());
            Type = type;
            Rarity = rarity;
            Pool = pool;
        }

        public ModelId Id { get; }

        public CardType Type { get; }

        public CardRarity Rarity { get; }

        public CardPool Pool { get; }
    }

    public static class ModelDb
    {
        /// <summary>
        /// One model of each card class.
        /// </summary>
        public static IReadOnlyList<CardModel> AllCards { get; } = typeof(CardModel).Assembly.GetTypes()
            .Where(type => type.IsSubclassOf(typeof(CardModel)) && !type.IsAbstract)
            .Select(type => (CardModel)Activator.CreateInstance(type)!)
            .ToList();
    }
}

// Stand-in for the card game's card classes: the ones the mod names, over two pools.
using MegaCrit.Sts2.Core.Entities.Cards;

namespace MegaCrit.Sts2.Core.Models.Cards;

public sealed class ConsumingShadow() : CardModel(CardType.Skill, CardRarity.Rare, CardPool.Azure);
public sealed class CreativeAi() : CardModel(CardType.Power, CardRarity.Rare, CardPool.Azure);
public sealed class Supercritical() : CardModel(CardType.Skill, CardRarity.Rare, CardPool.Azure);
public sealed class IceLance() : CardModel(CardType.Attack, CardRarity.Common, CardPool.Azure);
public sealed class AllForOne() : CardModel(CardType.Attack, CardRarity.Rare, CardPool.Azure);
public sealed class Quadcast() : CardModel(CardType.Skill, CardRarity.Uncommon, CardPool.Azure);
public sealed class Voltaic() : CardModel(CardType.Skill, CardRarity.Uncommon, CardPool.Azure);
public sealed class Smokestack() : CardModel(CardType.Power, CardRarity.Uncommon, CardPool.Azure);
public sealed class WhiteNoise() : CardModel(CardType.Skill, CardRarity.Uncommon, CardPool.Azure);
public sealed class FlakCannon() : CardModel(CardType.Attack, CardRarity.Uncommon, CardPool.Azure);
public sealed class Reboot() : CardModel(CardType.Skill, CardRarity.Rare, CardPool.Azure);
public sealed class Defragment() : CardModel(CardType.Power, CardRarity.Uncommon, CardPool.Azure);
public sealed class SignalBoost() : CardModel(CardType.Skill, CardRarity.Uncommon, CardPool.Azure);
public sealed class HeavenlyDrill() : CardModel(CardType.Attack, CardRarity.Rare, CardPool.Gold);
public sealed class MeteorShower() : CardModel(CardType.Attack, CardRarity.Rare, CardPool.Gold);
public sealed class SwordSage() : CardModel(CardType.Power, CardRarity.Rare, CardPool.Gold);
public sealed class TheSealedThrone() : CardModel(CardType.Power, CardRarity.Ancient, CardPool.Gold);
public sealed class Tyranny() : CardModel(CardType.Power, CardRarity.Rare, CardPool.Gold);
public sealed class BigBang() : CardModel(CardType.Skill, CardRarity.Common, CardPool.Gold);
public sealed class ChildOfTheStars() : CardModel(CardType.Power, CardRarity.Uncommon, CardPool.Gold);
public sealed class DyingStar() : CardModel(CardType.Attack, CardRarity.Uncommon, CardPool.Gold);
public sealed class Genesis() : CardModel(CardType.Power, CardRarity.Rare, CardPool.Gold);
public sealed class Guards() : CardModel(CardType.Skill, CardRarity.Common, CardPool.Gold);

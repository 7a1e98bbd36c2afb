/*
 * Describes purchasable boosts: price, currency, type, whether the boost is used up, and display
 * texts and sprite names. Each subclass only fills the protected fields in its constructor, and
 * the base getters return them. Any field a subclass leaves alone keeps the base default.
 * BoostController uses isConsumable to decide whether to apply a boost at once or record it for
 * the level.
 */
using System;
using UnityEngine;

public abstract class Boost
{
    protected int _price;

    protected BoostInfo.CurrencyType _currency;

    protected BoostInfo.Type _type;

    /// <summary>
    /// Consumable boosts take effect when added; non-consumable ones go into the level's bought
    /// list and are looked up by type.
    /// </summary>
    protected bool _isConsumable = true;

    /// <summary>
    /// These placeholder texts and the close shop sprite stay on boosts that don't set them:
    /// BoostThreeBubbleSwap, BoostAntiBats, BoostBreakStone and BoostUndo.
    /// </summary>
    protected string _name = "#undef";
    protected string _description = "#undef";
    protected string _spriteWheelName = string.Empty;
    protected string _spriteShopName = "close";

    public int getPrice()
    {
        return _price;
    }

    public BoostInfo.CurrencyType getCurrency()
    {
        return _currency;
    }

    public bool isConsumable()
    {
        return _isConsumable;
    }

    public BoostInfo.Type getType()
    {
        return _type;
    }

    public string getName()
    {
        return _name;
    }

    public string getDescription()
    {
        return _description;
    }

    public string getSpriteNameOnWheel()
    {
        return _spriteWheelName;
    }

    public string getSpriteNameOnShop()
    {
        return _spriteShopName;
    }
    /// <summary>
    /// Returns false for every boost except BoostThreeBubbleSwap, the only override, which returns
    /// true; queue is not read by either.
    /// </summary>
    public virtual bool access(QueueBubbles queue)
    {
        return false;
    }
}

public class BoostLongLine : Boost
{
    public BoostLongLine(BoostInfo.CurrencyType currency, int price)
    {
        // Non-consumable, so it is kept for the level rather than applied once.
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_LONG_LINE;

        _name = "Long Aim Line";
        // Each \n starts a new line in the shown description.
        _description = "Extends your aim,\nwhich helps your\naccuracy.";
        _spriteShopName = "extend";
        _spriteWheelName = "wheel_extend";
    }
}

public class BoostExtraBubbles : Boost
{
    public BoostExtraBubbles(BoostInfo.CurrencyType currency, int price)
    {
        // Consumable: BoostController adds CountExtraBubble to the bird's counter when this is
        // added.
        _isConsumable = true;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_EXTRA_BBLS;

        _name = "Extra Bubbles";
        _description = "Gain extra bubbles\nto throw.";
        _spriteShopName = "more-balls";
        _spriteWheelName = "wheel_more-balls";
    }
}

public class BoostDoubleScore : Boost
{
    public BoostDoubleScore(BoostInfo.CurrencyType currency, int price)
    {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_DOUBLE_SCORE;

        _name = "Super Scorer";
        _description = "Doubles your\nfinal score.";
        _spriteShopName = "x2";
        _spriteWheelName = "wheel_x2";
    }
}

public class BoostThreeBubbleSwap : Boost
{
    public BoostThreeBubbleSwap(BoostInfo.CurrencyType currency, int price)
    {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_3_BUBBLE_SWAP;

        _name = "3-bubble swap";
        _spriteWheelName = "wheel_three-swap";
    }

    public override bool access(QueueBubbles queue)
    {
        return true;
    }
}

public class BoostAntiBats : Boost
{
    public BoostAntiBats(BoostInfo.CurrencyType currency, int price)
    {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_ANTI_BATS;

        _name = "Anti-Bats";
        _spriteWheelName = "wheel_anti-bats";
    }
}

public class BoostMatchingBubble : Boost
{
    public BoostMatchingBubble(BoostInfo.CurrencyType currency, int price)
    {
        // Consumable: adding it inserts two matching bubbles into the queue.
        _isConsumable = true;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_MATCHING_BUBBLES;

        _name = "Rainbow Bubbles";
        _description = "Match with every\ncolor of bubble.";
        _spriteShopName = "matching";
        _spriteWheelName = "wheel_match";
    }
}

public class BoostBreakStone : Boost
{
    public BoostBreakStone(BoostInfo.CurrencyType currency, int price)
    {
        _isConsumable = true;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_BREAK_STONE;

        _name = "Break Stone Bubbles";
        _spriteWheelName = "wheel_crash";
    }
}

public class BoostBombBubble : Boost
{
    public BoostBombBubble(BoostInfo.CurrencyType currency, int price)
    {
        _isConsumable = true;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_BOMB_BUBBLE;

        _name = "Bomb Bubbles";
        _description = "Blow up ALL kinds\nof bubbles, even\nstone and steel ones.";
        _spriteShopName = "tnt";
        _spriteWheelName = "wheel_tnt";
    }
}

public class BoostAntitoxin : Boost
{
    /// <summary>
    /// Antitoxin, BabyBarrier and DoomProof use one name for both the shop and wheel sprites.
    /// </summary>
    public BoostAntitoxin(BoostInfo.CurrencyType currency, int price) {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_ANTITOXIN;

        _name = "Antitoxin";
        _description = "Makes you immune\nto popped toxic\nbubbles.";
        _spriteShopName = "antitoxin";
        _spriteWheelName = "antitoxin";
    }
}

public class BoostBabyBarrier : Boost
{
    public BoostBabyBarrier(BoostInfo.CurrencyType currency, int price) {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_BABY_BARRIER;

        _name = "Baby Barrier";
        _description = "Makes babies immune\nto sludge bubbles.";
        _spriteShopName = "baby-barrier";
        _spriteWheelName = "baby-barrier";
    }
}

public class BoostDoomProof : Boost
{
    public BoostDoomProof(BoostInfo.CurrencyType currency, int price) {
        _isConsumable = false;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_DOOM_PROOF;

        _name = "Doom Proof";
        _description = "Protects you from\ndeadly doom bubbles.";
        _spriteShopName = "doom-proof";
        _spriteWheelName = "doom-proof";
    }
}

public class BoostUndo : Boost
{
    public BoostUndo(BoostInfo.CurrencyType currency, int price)
    {
        // Consumable: BoostController handles B_UNDO by stepping UndoController back one state.
        _isConsumable = true;
        _price = price;
        _currency = currency;
        _type = BoostInfo.Type.B_UNDO;

        _name = "Undo Last Move";
        _spriteWheelName = "wheel_undo";
    }
}

public class BoostEmpty : Boost
{
    /// <summary>
    /// Only the type is set, so the price is 0, the currency is the enum's default value, the boost
    /// is consumable, and the placeholder texts remain.
    /// </summary>
    public BoostEmpty()
    {
        _type = BoostInfo.Type.EMPTY;
    }
}

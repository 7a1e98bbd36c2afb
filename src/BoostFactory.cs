/*
 * Maps a boost type, given as an enum value or its name, to a new Boost subclass, priced by
 * default at 8 in gems. The string overload validates and parses the name, then delegates to the
 * enum overload, which picks the subclass in an if-else chain.
 */
using System;
using UnityEngine;

public static class BoostFactory
{
    public static Boost createBoost(string strType, BoostInfo.CurrencyType currency = BoostInfo.CurrencyType.Gems, int price = 8)
    {
        // Only exact, case-sensitive enum names pass; a numeric string or an unknown name returns
        // null without logging.
        if (Enum.IsDefined(typeof(BoostInfo.Type), strType))
        {
            BoostInfo.Type type = (BoostInfo.Type)Enum.Parse(typeof(BoostInfo.Type), strType);
            // Currency and price pass through unchanged.
            return createBoost(type, currency, price);
        }

        return null;
    }

    public static Boost createBoost(BoostInfo.Type type, BoostInfo.CurrencyType currency = BoostInfo.CurrencyType.Gems, int price = 8)
    {
        if (type == BoostInfo.Type.B_LONG_LINE)
        {
            return new BoostLongLine(currency, price);
        }
        else if (type == BoostInfo.Type.B_EXTRA_BBLS)
        {
            return new BoostExtraBubbles(currency, price);
        }
        else if (type == BoostInfo.Type.B_DOUBLE_SCORE)
        {
            return new BoostDoubleScore(currency, price);
        }
        else if (type == BoostInfo.Type.B_3_BUBBLE_SWAP)
        {
            return new BoostThreeBubbleSwap(currency, price);
        }
        else if (type == BoostInfo.Type.B_MATCHING_BUBBLES)
        {
            return new BoostMatchingBubble(currency, price);
        }
        else if (type == BoostInfo.Type.B_BREAK_STONE)
        {
            return new BoostBreakStone(currency, price);
        }
        else if (type == BoostInfo.Type.B_BOMB_BUBBLE)
        {
            return new BoostBombBubble(currency, price);
        }
        else if (type == BoostInfo.Type.B_ANTI_BATS)
        {
            return new BoostAntiBats(currency, price);
        }
        else if (type == BoostInfo.Type.B_ANTITOXIN) {
            return new BoostAntitoxin(currency, price);
        } else if (type == BoostInfo.Type.B_BABY_BARRIER) {
            return new BoostBabyBarrier(currency, price);
        } else if (type == BoostInfo.Type.B_DOOM_PROOF) {
            return new BoostDoomProof(currency, price);
        } else if (type == BoostInfo.Type.B_UNDO)
        {
            return new BoostUndo(currency, price);
        }

        // Types without a subclass here, including EMPTY, log an error and return null, so
        // BoostEmpty is never built by this factory.
        Debug.LogError("Factory not have this boost");
        return null;
    }
}

/*
 * Applies a boost chosen by id to the current level and notifies listeners afterwards.
 * Non-consumable boosts are stored in the selected level's buyedBoosts, which boostIsBought
 * searches by type. Consumables act at once on the undo controller, the bubble counter or the
 * queue.
 */
using System;
using UnityEngine;
using System.Linq;

public class BoostController
{

    public static event Action boostsRefreshed;

    public static void addBoost(int boostId,
        out bool mustRemoveBoostFromPanel,
        QueueBubbles queueBubbles,
        BirdController birdController,
        UndoController undoController)
    {

        // The id must map to a type that BoostFactory builds, since a null result would fail on
        // isConsumable below.
        Boost boost = BoostFactory.createBoost((BoostInfo.Type)boostId);

        LevelInfo selectedLevel = GlobalDataKeeper.runtime.selectedLevel;
        if (!boost.isConsumable())
        {
            selectedLevel.buyedBoosts.Add(boost);
        }
        else
        {
            if (boost.getType() == BoostInfo.Type.B_UNDO)
            {
                undoController.toPreviousState();
            }
            else if (boost.getType() == BoostInfo.Type.B_EXTRA_BBLS)
            {
                birdController.addExtraBubbles(GameScreenConsts.CountExtraBubble);
            }
            else
            {
                // Each special-bubble boost inserts two bubbles into the queue and then adds 2 to
                // the available count. An unknown consumable type logs an error but still adds the
                // 2.
                if (boost.getType() == BoostInfo.Type.B_MATCHING_BUBBLES)
                {
                    queueBubbles.addBoostBubbles((int)BubbleTypes.Mathcing, 2, true);
                }
                else if (boost.getType() == BoostInfo.Type.B_BOMB_BUBBLE)
                {
                    queueBubbles.addBoostBubbles((int)BubbleTypes.TNT, 2, true);
                }
                else if (boost.getType() == BoostInfo.Type.B_BREAK_STONE)
                {
                    queueBubbles.addBoostBubbles((int)BubbleTypes.StoneBreaker, 2, true);
                }
                else
                {
                    Debug.LogError("BOOST NOT HAVE CODE");
                }
                birdController.addExtraBubbles(2);
            }
        }
        // True for kept boosts and false for consumables.
        mustRemoveBoostFromPanel = !boost.isConsumable();

        if (boostsRefreshed != null)
        {
            boostsRefreshed.Invoke();
        }
    }

    public static bool boostIsBought(BoostInfo.Type type)
    {
        return GlobalDataKeeper.runtime.selectedLevel.buyedBoosts.Any(a => a.getType() == type);
    }

}

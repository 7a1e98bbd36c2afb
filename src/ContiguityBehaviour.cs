/*
 * Decides what happens when a newly placed bubble touches an existing special bubble. Each
 * subclass returns the bubbles to remove, which may be none, and may act on the bird counter, the
 * grid scroller or the win/lose state.
 */
using System;
using System.Collections.Generic;

public abstract class ContiguityBehaviour
{
    /// <summary>
    /// bubble is the touched bubble and newBubble the one that touched it; the returned list is
    /// what gets removed.
    /// </summary>
    public abstract List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdController, WinLoseController winLoseController);
}

public class LightningContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        BubblesGridController gridController = bubble.getGridController();
        List<Bubble> bubbleString = gridController.getString(bubble);

        int index = 0;
        // The struck bubble is generation 0; the string spreads out from it.
        bubble.setDestroyGeneration(index);
        index = 1;

        // bubbleString is indexed by column, so it must hold CountBubblesInString entries; empty
        // cells are null and skipped, but their distance still counts.
        for (int i = bubble.getNumberColumn() + 1; i < GameScreenConsts.CountBubblesInString; i++)
        {
            if (bubbleString[i] != null)
            {
                // Generations step by two per column of distance: struck in column 3, columns 2
                // and 4 get 2 and columns 1 and 5 get 4.
                bubbleString[i].setDestroyGeneration(index * 2);
            }

            index++;
        }

        index = 1;
        for (int i = bubble.getNumberColumn() - 1; i >= 0; i--)
        {
            if (bubbleString[i] != null)
            {
                bubbleString[i].setDestroyGeneration(index * 2);
            }

            index++;
        }

        List<Bubble> resultBubbles = new List<Bubble>();
        foreach (Bubble b in bubbleString)
        {
            if (b != null)
            {
                // Every removed bubble in the string uses the struck bubble's destroy particle.
                b.particleDestroy = bubble.particleDestroy;
                resultBubbles.Add(b);
            }
        }

        return resultBubbles;
    }
}

public class BatsContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        bubble.setDestroyGeneration(1);
        // A TNT bubble or a bought anti-bats boost avoids the penalty of 3 on the bird labels;
        // only the struck bubble is removed, as generation 1.
        if (newBubble.getType() != BubbleTypes.TNT)
        {
            if (!BoostController.boostIsBought(BoostInfo.Type.B_ANTI_BATS))
            {
                birdControlle.updateDeltaLabels(-3);
            }
        }

        List<Bubble> resultBubbles = new List<Bubble>();
        resultBubbles.Add(bubble);

        return resultBubbles;
    }
}

public class StarContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        // Nonreacting and Universal bubbles have no single colour to collect, so nothing is
        // removed.
        if (newBubble.getColor() == Bubble.ColorBubble.Nonreacting || newBubble.getColor() == Bubble.ColorBubble.Universal)
        {
            return new List<Bubble>();
        }

        BubblesGridController gridController = bubble.getGridController();
        // All bubbles of the touching bubble's colour go, each with its destroy effect switched
        // on.
        List<Bubble> resultBubbles = gridController.getBubblesByCollor(newBubble.getColor());
        foreach (Bubble b in resultBubbles)
        {
            b.activeDestroyEffect(true);
        }
        // The struck bubble is added after the loop, so its destroy effect is not switched on.
        resultBubbles.Add(bubble);

        return resultBubbles;
    }
}

public class SneakPeekContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        List<Bubble> resultBubbles = new List<Bubble>();
        resultBubbles.Add(bubble);

        // Popups close before the view scrolls up and back; only the struck bubble is removed.
        MenuController.runtime.CloseAllGameScenePopUp();
        gridScroller.scrollUpAndBackDown();

        return resultBubbles;
    }
}

public class DoomContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        List<Bubble> resultBubbles = new List<Bubble>();

        // Unless the toucher is TNT or the doom-proof boost is bought, touching reports doom; no
        // bubbles are removed either way.
        if (newBubble.getType() != BubbleTypes.TNT)
        {
            if (!BoostController.boostIsBought(BoostInfo.Type.B_DOOM_PROOF))
            {
                winLoseController.touchDoom();
            }
        }

        return resultBubbles;
    }
}

public class NoneContiguityBehaviour : ContiguityBehaviour
{
    public override List<Bubble> contiguity(Bubble bubble, Bubble newBubble, GridScroller gridScroller, BirdController birdControlle, WinLoseController winLoseController)
    {
        // Touching this bubble removes nothing and has no side effect.
        List<Bubble> resultBubbles = new List<Bubble>();

        return resultBubbles;
    }
}

/*
 * Collects the bubbles a shot bubble removes by colour, seeded from its direct neighbours. For
 * each compatible neighbour, checkCompatibility yields the colour the rest of that group must
 * match. getInteractionGroup then grows the group ring by ring through the grid controller's
 * neighbour lists, tagging each bubble with its ring as its destroy generation. The grid
 * controller is stored in a field for the recursive helper, so interaction must set it before
 * getInteractionGroup runs.
 */
using System;
using System.Collections.Generic;

public class ColorInteraction : InteractionBehaviour
{
    private BubblesGridController _gridController;

    public override List<Bubble> interaction(Bubble bubble, BubblesGridController gridController)
    {
        _gridController = gridController;
        List<Bubble> neighbors = _gridController.getNeighbors(bubble);
        List<Bubble> interactionBubbles = new List<Bubble>();
        List<Bubble> buff = new List<Bubble>();
        interactionBubbles.Add(bubble);
        // The shot bubble and each neighbour it reacts with form ring 0; rings found later get 1,
        // 2 and so on.
        bubble.setDestroyGeneration(0);
        foreach (Bubble neighb in neighbors)
        {
            Bubble.ColorBubble checkRes = BubbleUtils.checkCompatibility(neighb.getColor(), bubble.getColor());
            // A neighbour already pulled in by an earlier neighbour's group is skipped, so it is
            // grown only once.
            if (!interactionBubbles.Contains(neighb) && checkRes != Bubble.ColorBubble.Nonreacting)
            {
                interactionBubbles.Add(neighb);
                neighb.setDestroyGeneration(0);
                // The checked list restarts with just this pair, so bubbles examined for an
                // earlier neighbour are examined again here.
                buff.Clear();
                buff.Add(bubble);
                buff.Add(neighb);
                // The first ring holds the shot bubble's other neighbours plus this neighbour's
                // neighbours, without the shot bubble and without duplicates.
                List<Bubble> needToCheck = new List<Bubble>(neighbors);
                needToCheck.Remove(neighb);
                List<Bubble> neighborsNeighbor = _gridController.getNeighbors(neighb);
                neighborsNeighbor.Remove(bubble);
                foreach (Bubble nn in neighborsNeighbor)
                {
                    if (!needToCheck.Contains(nn))
                    {
                        needToCheck.Add(nn);
                    }
                }

                // Comparing counts shows whether anything beyond the pair joined: a red bubble
                // touching one red neighbour with no other red nearby leaves the count unchanged,
                // so that neighbour is dropped again.
                int countBefore = interactionBubbles.Count;
                getInteractionGroup(checkRes, ref interactionBubbles, buff, needToCheck, 1);
                int countNow = interactionBubbles.Count;
                if (countBefore == countNow && bubble.getColor() != Bubble.ColorBubble.Universal)
                {
                    interactionBubbles.Remove(neighb);                   
                }
            }
        }

        // A lone non-Universal shot bubble removes nothing, so the result is then empty.
        if (interactionBubbles.Count == 1 && interactionBubbles[0].getColor() != Bubble.ColorBubble.Universal)
        {
            interactionBubbles.Remove(bubble);
        }

        return interactionBubbles;
    }

    /// <summary>
    /// Breadth-first growth: tests the current ring, records every tested bubble in wereChecked,
    /// builds the next ring from unchecked neighbours of the matches and recurses with generation
    /// plus one until a ring is empty; the growing wereChecked list is what makes it stop.
    /// </summary>
    private void getInteractionGroup(Bubble.ColorBubble color, ref List<Bubble> interactionBubbles, List<Bubble> wereChecked, List<Bubble> needToCheck, int generation)
    {
        List<Bubble> addedBubble = new List<Bubble>();
        foreach (Bubble bubble in needToCheck)
        {
            Bubble.ColorBubble checkRes = BubbleUtils.checkCompatibility(color, bubble.getColor());
            // Only a compatibility result equal to the group colour counts as a match.
            if (checkRes == color)
            {
                // A bubble already taken by another neighbour's group keeps its place and
                // generation.
                if (!interactionBubbles.Contains(bubble))
                {
                    interactionBubbles.Add(bubble);
                    bubble.setDestroyGeneration(generation);
                }
                // Matches already in the group are still expanded, so their neighbours are reached
                // too.
                addedBubble.Add(bubble);
            }

            wereChecked.Add(bubble);
        }

        // needToCheck is cleared and reused as the next ring.
        needToCheck.Clear();
        foreach (Bubble b in addedBubble)
        {
            List<Bubble> buffNeighbors = _gridController.getNeighbors(b);
            foreach (Bubble neighb in buffNeighbors)
            {
                if (!wereChecked.Contains(neighb) && !needToCheck.Contains(neighb))
                {
                    needToCheck.Add(neighb);
                }
            }
        }

        if (needToCheck.Count == 0)
        {
            return;
        }

        getInteractionGroup(color, ref interactionBubbles, wereChecked, needToCheck, generation + 1);
    }
}

/*
 * Computes the local position for the bubble grid. A grid no taller than the visible row count
 * gets a fixed base position. A taller grid is raised by one row spacing for each extra row. Both
 * cases are then lowered by the top margin.
 */
using UnityEngine;

public class GridElementsPosition
{
    public GridElementsPosition() {
    }

    public Vector2 getGridPosition(BubblesGridController gridController)
    {
        return getGridPosition(gridController.height);
    }

    public Vector2 getGridPosition(int height)
    {
        Vector2 gridPosition;
        if (height <= GameScreenConsts.CountVisibleBubbles)
        {
            gridPosition = new Vector2(0, GameScreenConsts.HeightScene / 2 - GameScreenConsts.DiameterBubble / 2 * GameScreenConsts.ScaleBubbleGrid);
        }
        else
        {
            // For example, height = visible count + 3 adds 3 * HeightBetweenBubble *
            // ScaleBubbleGrid to the base y.
            gridPosition = new Vector2(0, GameScreenConsts.HeightScene / 2 - GameScreenConsts.DiameterBubble / 2 * GameScreenConsts.ScaleBubbleGrid +
                (height - GameScreenConsts.CountVisibleBubbles) * GameScreenConsts.HeightBetweenBubble * GameScreenConsts.ScaleBubbleGrid);
        }

        gridPosition -= new Vector2(0, GameScreenConsts.DistanceBetweenTopAndScreen * GameScreenConsts.ScaleBubbleGrid);
        return gridPosition;
    }
}

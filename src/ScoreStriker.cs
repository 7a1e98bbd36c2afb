/*
 * Tracks a strike counter across shots and turns each shot's results into bonus score popups
 * through ScoreCreator. refreshStrike adds one to the counter after a shot that destroys bubbles
 * and takes two off after one that does not. It then awards a drop bonus for each falling bubble,
 * a pop bonus set by the strike level, and a fixed bonus for each prison bubble that is destroyed
 * or falls. Each bonus has its own delay. Strike snapshots on a stack support undo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreStriker : IUndo
{
    private int _strikeNumber;

    private readonly float createRestrictionHeight;
    private readonly float createRestrictionWidth;
    private readonly float LabelHeight = 55;

    private Stack<int> _states = new Stack<int>();

    public ScoreStriker()
    {
        // The usable height is the scene height minus twice the sum of the bottom gap, the lemur
        // height and one label height. The usable width is five twelfths of the game field.
        createRestrictionHeight = GameScreenConsts.HeightScene -
            (GameScreenConsts.DistanceBetweenBotAndScreen + GameScreenConsts.HeightLemur + LabelHeight) * 2;
        createRestrictionWidth = GameScreenConsts.WidthGameField * 5 / 12;
    }

    public void saveState()
    {
        _states.Push(_strikeNumber);
    }

    public void revertState()
    {
        _strikeNumber = _states.Pop();
    }

    public void refreshStrike(List<Bubble> forDestroy, List<Bubble> forFalling)
    {
        if (forDestroy.Count == 0)
        {
            // A miss costs two strike levels, clamped at zero; for example, 1 becomes 0.
            _strikeNumber -= 2;
            if (_strikeNumber < 0)
                _strikeNumber = 0;
        }
        else
            _strikeNumber++;

        int babyCaveCount = 0;
        foreach (Bubble bubble in forDestroy)
        {
            if( bubble.containsType(CounterTypes.type.prison))
                babyCaveCount++;
        }
        foreach (Bubble bubble in forFalling)
        {
            if( bubble.containsType(CounterTypes.type.prison))
                babyCaveCount++;
        }
        int destroyCount = forDestroy.Count;
        int fallCount = forFalling.Count;

        // The bonus amounts use the already updated strike. For example, 3 falling bubbles at
        // strike 5 give 3 × 365 = 1095 after 0.9 s, placed at random left or right of centre near
        // the bottom.
        if (fallCount != 0)
        {
            ScoreCreator.runtime.createBonusScore(0.9f, fallCount * getDropBonus(), GameObjectStorages.runtime.ScoreBonusParent, 
                new Vector3(createRestrictionWidth / 2 * (Random.Range(0, 2) > 0 ? 1 : -1) ,
                    -createRestrictionHeight / 2 - LabelHeight, 0),
                "Drop Bonus!",  new Color32(255, 150, 0, 255));
        }

        // getPopBonus returns zero below strike 3, so early strikes show no pop label.
        if (destroyCount != 0 && getPopBonus() != 0)
        {
            Transform gridTransform = forDestroy[0].getGridController().transform;

            // Finds the lowest destroyed bubble and the mean X in grid space; the label is then
            // placed one label height below that bubble.
            float botY = forDestroy[0].getPositionInGrid().y;
            float averageX = 0;
            foreach (Bubble bubble in forDestroy)
            {
                Vector2 pos = bubble.getPositionInGrid();
                if (pos.y < botY)
                    botY = pos.y;
                averageX += pos.x;
            }
            averageX /= destroyCount;

            // The label height is divided by the grid scale because this label is parented to the
            // grid.
            botY -= LabelHeight / GameScreenConsts.ScaleBubbleGrid;

            float maxX = createRestrictionWidth / (2 * GameScreenConsts.ScaleBubbleGrid);
            // maxY keeps the label below the top of the scene, converting scene units to grid
            // units through the grid's local Y and its scale.
            float maxY = (GameScreenConsts.HeightScene / 2 - gridTransform.localPosition.y - LabelHeight) / GameScreenConsts.ScaleBubbleGrid - GameScreenConsts.DistanceBetweenTopAndScreen;

            // X is clamped to ±maxX with its sign kept, and Y is capped at maxY; for example, maxX
            // 100 and averageX -150 give -100.
            float posX = Mathf.Abs(averageX) > maxX ? maxX * Mathf.Sign(averageX) : averageX;
            float posY = botY > maxY ? maxY : botY;
            Vector3 labelPos = new Vector3(posX, posY, -10);

            ScoreCreator.runtime.createBonusScore(0.3f, getPopBonus(), gridTransform, labelPos, "Pop Bonus!",
                new Color32(255, 150, 0, 255));
        }

        if (babyCaveCount != 0 )
        {
            string message;
            if (babyCaveCount >= 2)
                message = babyCaveCount + " Babies Saved!";
            else
                message = "Baby Saved!";

            // Each baby is worth 500. The delays of 0.3, 0.9 and 1.1 s show the pop, drop and baby
            // popups in that order.
            ScoreCreator.runtime.createBonusScore(1.1f, babyCaveCount * getBabyBonus(), GameObjectStorages.runtime.ScoreBonusParent,
                new Vector3(createRestrictionWidth / 2 * (Random.Range(0, 2) > 0 ? 1 : -1), 
                    -createRestrictionHeight / 2 + 2 * LabelHeight,0), 
                message, new Color32(240, 110, 200, 255));
        }
    }

    /// <summary>
    /// Pop bonus by strike: 0 below 3, then 150, 200, 300, 400, 600, 900, 1200, 1600, 2200, 3200
    /// and 4200 up to strike 13, plus 2000 for each strike past 13; for example, strike 15 gives
    /// 8200.
    /// </summary>
    private int getPopBonus()
    {
        if (_strikeNumber < 3)
            return 0;

        if (_strikeNumber == 3)
            return 150;

        if (_strikeNumber == 4)
            return 200;

        if (_strikeNumber >= 5 && _strikeNumber <= 6)
            return 200 + (_strikeNumber - 4) * 100;

        if (_strikeNumber == 7)
            return 600;

        if (_strikeNumber >= 8 && _strikeNumber <= 9)
            return 600 + (_strikeNumber - 7) * 300;

        if (_strikeNumber == 10)
            return 1600;

        if (_strikeNumber == 11)
            return 2200;

        if (_strikeNumber >= 12 && _strikeNumber <= 13)
            return 2200 + (_strikeNumber - 11) * 1000;

        return 4200 + (_strikeNumber - 13) * 2000;
    }

    /// <summary>
    /// Bonus per falling bubble: 300 up to strike 1, then 315, 330, 345, 365, 385, 410, 440, 470,
    /// 510, 570, 670 and 770 up to strike 13, plus 200 for each strike past 13.
    /// </summary>
    private int getDropBonus()
    {
        if (_strikeNumber <= 1)
            return 300;

        if (_strikeNumber >= 2 && _strikeNumber <= 4)
            return 300 + (_strikeNumber - 1) * 15;

        if (_strikeNumber >= 5 && _strikeNumber <= 6)
            return 345 + (_strikeNumber - 4) * 20;

        if (_strikeNumber == 7)
            return 410;

        if (_strikeNumber >= 8 && _strikeNumber <= 9)
            return 410 + (_strikeNumber - 7) * 30;

        if (_strikeNumber == 10)
            return 510;

        if (_strikeNumber == 11)
            return 570;

        if (_strikeNumber >= 12 && _strikeNumber <= 13)
            return 570 + (_strikeNumber - 11) * 100;

        return 770 + (_strikeNumber - 13) * 200;
    }

    private int getBabyBonus()
    {
        return 500;
    }
}

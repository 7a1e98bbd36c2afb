/*
 * Tracks the selected level's optional goal through one shared instance reached via runtime. init
 * picks the goal type and parameter. Game code then reports events through shootBubble,
 * bounceBubble, swapBubble and check, each acting only for its own goal type, and goalIsComplete
 * reads the outcome at the end. A rowPop goal starts unmet and must be earned; every other tracked
 * goal starts met and is lost by a single violation.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoalsController
{


    // input //

	private int curRow;
	private GoalsController.type _curType;
    private bool _goalComplete;
    /// <summary>
    /// Start of the type-index range, or the required streak length for rowPop.
    /// </summary>
    private int _param;
    /// <summary>
    /// When set, the range covers 8 consecutive type indices.
    /// </summary>
    private bool _commonParam = false;
    // output //
    private static GoalsController _runtime;
    private bool _isBeforBounce = true;
 
    public void init() {        
        curRow = 0;
        _isBeforBounce = true;
        var goal = GlobalDataKeeper.runtime.selectedLevel.staticInfo.goal;
        int ind = (int)goal.type;
        // A "*" marks a range: "1*" parses as 10 with _commonParam set, covering indices 10 to 17,
        // while "3" covers only index 3.
        if (goal.param != string.Empty) {
            string str = goal.param;
            _commonParam = str.Contains("*");
            _param = int.Parse(str.Replace("*", "0"));
        }
        // Types outside 1–5, or a goal already completed before, are not tracked.
        if (ind < 1 || ind > 5 || (goal.isCompleted)) {
            _curType = type.without;
            _goalComplete = false;
            return;
        }
        _curType = (type)ind;
        if (_curType == type.rowPop) {
            _goalComplete = false;
        }
        else {
            _goalComplete = true;
        }
                    
    }

    public bool goalIsComplete() {
        var goal = GlobalDataKeeper.runtime.selectedLevel.staticInfo.goal;
        // The stored flag is only ever set to true here, so a goal completed once stays completed.
        if (!goal.isCompleted) {
            goal.isCompleted = _goalComplete;
        }
        return _goalComplete;
    }

    public void shootBubble() {
        if(_curType != type.bounceShoot) {
            return;
        }
        if (!_goalComplete) {
            return;
        }
        // Fails when two shots happen without a bounce reported between them; the first shot
        // passes because the flag starts true.
        if(!_isBeforBounce) {
            _goalComplete = false;
        }
        _isBeforBounce = false; 
    }
    
    public void bounceBubble() {
        if (_curType != type.bounceShoot) {
            return;
        }
        if (!_goalComplete) {
            return;
        }
        _isBeforBounce = true;
    }

    public void swapBubble() {
        if (_curType != type.dontSwap) {
            return;
        }
        if (!_goalComplete) {
            return;
        }
        _goalComplete = false;
        
    }

    /// <summary>
    /// For popAllColor and dontPopColor, the goal fails once a bubble whose type index is in the
    /// range appears among the falling or destroyed bubbles, respectively. For rowPop, each move
    /// that destroys bubbles extends the streak and a move that destroys none resets it, and the
    /// goal is complete when the streak reaches _param.
    /// </summary>
    public void check(List<Bubble> forDestroy, List<Bubble> forFalling) {
        if(_curType == type.popAllColor || _curType == type.dontPopColor) {
            if (!_goalComplete) {
                return;
            }  
            List<Bubble> bubbles;
            if(_curType == type.popAllColor) {
                bubbles = forFalling;
            }
            else {
                bubbles = forDestroy;
            }
            int start = _param;
            int end = start + ( _commonParam ? 7 : 0);
            foreach (Bubble bubble in bubbles) {
                int ind = (int)bubble.getType();
                if(ind >= start && ind <= end) {
                    _goalComplete = false;
                }
            }
        }
        else if(_curType == type.rowPop) {
            if (_goalComplete) {
                return;
            }
            if(forDestroy.Count != 0) {
                curRow++;
                if (curRow >= _param) {
                    _goalComplete = true;
                }
            }
            else {
                curRow = 0;
            } 
        
        }

    }

    public static GoalsController runtime {
        get {
            if (_runtime == null) {
                _runtime = new GoalsController();
            }
            return _runtime;
        }
    }

    /// <summary>
    /// Values are cast from the level's goal type number, so 1 to 5 must keep this order.
    /// </summary>
    private enum type { without, rowPop, dontPopColor, bounceShoot, dontSwap, popAllColor };
}

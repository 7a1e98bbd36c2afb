/*
 * Owns the bubble field as a list of rows of cells, where null marks an empty cell and a Vector2
 * cell position holds the row in x and the column in y. init builds the field from the selected
 * level. After that, each landed shot enters through addMovingBubble, which snaps it to a free
 * cell and pushes nearby bubbles. logicInteractionBubble then works out which bubbles are
 * destroyed and which fall, trims empty bottom rows and schedules the effects, and a coroutine
 * decides win or lose once they end. saveState and revertState keep a stack of grid snapshots for
 * undo, and each revert consumes the newest snapshot.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

public class BubblesGridController : MonoBehaviour, IUndo {
    /// <summary>
    /// Enabled while the end-of-level animations play and disabled again once the result window
    /// opens; init only logs an error when it is unassigned, and later uses check it for null.
    /// </summary>
    public BoxCollider _collider;

    /// <summary>
    /// Undo snapshots, newest on top; each holds, per cell, the type index and enshrined distance,
    /// with -1 in both for an empty cell.
    /// </summary>
    private Stack<List<List<BubbleUndoInfo>>> _states = new Stack<List<List<BubbleUndoInfo>>>();
    /// <summary>
    /// Indexed as _bubbles[row][column]. addString appends rows at the bottom and stabilizeHeight
    /// removes trailing empty rows, so height follows the lowest occupied row.
    /// </summary>
    private List< List<Bubble> > _bubbles; 
    private ScoreStriker _scoreStriker;
    private BubbleCreator _bubbleCreator;
    private LemurController _lemurController;
    private GridScroller _scroleController;
    private EnshrinedBubblesController _enshrinedController;
    private WinLoseController _winLoseController;
    private BirdController _birdController;
    private QueueBubbles _queueBubbles;
    private CounterTypes _counterTypes;
    private UndoController _undoController;

    public void init(LemurController lemurController, BirdController birdController, GridScroller scroleController, QueueBubbles queueBubbles, CounterTypes counterTypes, ScoreStriker scoreStriker, UndoController undoController)
    {
        // The creator is added as a component here and grid bubbles are parented under its
        // transform, so it must exist before the field is built below.
        _bubbleCreator = this.gameObject.AddComponent<BubbleCreator>();
        _birdController = birdController;
        _lemurController = lemurController;
        _scroleController = scroleController;
        _queueBubbles = queueBubbles;
        _counterTypes = counterTypes;
        _scoreStriker = scoreStriker;
        _undoController = undoController;
        if (_collider == null) {
            Debug.LogError("not choised BoxCollider in BubbleGridController");
        }

        _winLoseController = new WinLoseController(birdController, counterTypes);
        ScoreController.runtime.resetScore();
        this.transform.localScale = new Vector3(GameScreenConsts.ScaleBubbleGrid, GameScreenConsts.ScaleBubbleGrid, 1);

        // The level being started is recorded as the last played one before its layout is read.
        var curLevel = GlobalDataKeeper.runtime.selectedLevel;
        GlobalDataKeeper.runtime.lastPlayedLevel = curLevel;
        int width = curLevel.staticInfo.width;
        int height = curLevel.staticInfo.height;
        List< List<int> > bubblesField = curLevel.staticInfo.bubblesField;
        // Level cells hold a type index or -1 for empty; the grid is built before the queue and
        // the enshrined controller, which both receive this same list.
        _bubbles = init(bubblesField, height, width);
        _queueBubbles.init(_bubbles);
        _enshrinedController = new EnshrinedBubblesController(_bubbles, this);
        // A valid starting layout must yield an empty list here; a non-empty result is only
        // logged.
        List<Bubble> enshrined = _enshrinedController.calculateEnshrined();
        if (enshrined.Count != 0)
            Debug.LogError("Not enshrined bubbles in start grid");
    }

    public void addMovingBubble(MovingBubble movingBubble, Bubble bubble) {
        var movingBubbleObject = movingBubble.gameObject;
        var newBubble = movingBubbleObject.GetComponent<Bubble>();
        // Reparents the flying bubble into the grid and strips its flight setup: UIPanel and
        // Rigidbody are destroyed, depth is set to the grid layer, and the collider radius is
        // scaled by the sprite scale to match grid size.
        movingBubbleObject.transform.parent = _bubbleCreator.transform;
        movingBubbleObject.transform.localScale = Vector2.one;
        movingBubbleObject.transform.localPosition = new Vector3(movingBubbleObject.transform.localPosition.x, movingBubbleObject.transform.localPosition.y, 0);
        newBubble.changeLayer("Bubble");
        newBubble.sprite.ParentHasChanged();
        UnityEngine.Object.Destroy(movingBubbleObject.GetComponent<UIPanel>());
        UnityEngine.Object.Destroy(movingBubbleObject.GetComponent<Rigidbody>());
        newBubble.sprite.depth = NGUIDepthConsts.BubbleInGridDepth;
        newBubble.sprite.MakePixelPerfect();
        movingBubbleObject.GetComponent<SphereCollider>().radius = GameScreenConsts.BubbleColliderRadius * newBubble.sprite.transform.localScale.x;
        movingBubbleObject.GetComponent<SphereCollider>().center = Vector3.zero;
        // Picks the cell closest to where the shot stopped, among the hit bubble's neighbors, or
        // among top-row cells when bubble is null.
        Vector2 numbers = calculatePositionInGrid(movingBubbleObject, bubble);
        newBubble.initInGrid(this, (int)numbers.x, (int)numbers.y, true);
        // A free neighbor below the last row has a row index equal to height, so appending one
        // empty row makes the assignment below valid.
        if ((int)numbers.x >= height) {
            addString();
        }
        _bubbles[(int)numbers.x][(int)numbers.y] = newBubble;
        // The new bubble's enshrined distance is one more than the smallest among its neighbors.
        List<Bubble> neighbors = getNeighbors(newBubble);
        int enshrined = _enshrinedController.getMinEnshrined(neighbors);
        newBubble.enshrinedDistance = enshrined + 1;
        // The physical push runs first because the logic step may clear cells and trim rows.
        physicalInteractionBubble(newBubble);
        logicInteractionBubble(newBubble);
    }

    /// <summary>
    /// Captures only rows below the current height, so a revert clears any rows added later.
    /// </summary>
    public void saveState() {
        List<List<BubbleUndoInfo>> temp = new List<List<BubbleUndoInfo>>();
        for (int i = 0; i < height; ++i) {
            temp.Add(new List<BubbleUndoInfo>());
            for (int j = 0; j < _bubbles[i].Count; ++j) {
                var b = _bubbles[i][j];
                BubbleUndoInfo bInfo;
                if (b != null) {
                    bInfo.enshrined = b.enshrinedDistance;
                    bInfo.index = (int)b.getType();
                }
                else {
                    bInfo.enshrined = -1;
                    bInfo.index = -1;
                }
                temp[i].Add(bInfo);
            }
        }
        _states.Push(temp);
    }

    /// <summary>
    /// Restores the newest snapshot by comparing it with the live grid cell by cell. Missing
    /// bubbles are created, extra ones are destroyed and counted as removed, and bubbles of a
    /// different type are changed in place. Cells whose type already matches keep their current
    /// enshrined distance. Stack.Pop throws InvalidOperationException when no snapshot exists.
    /// </summary>
    public void revertState() {
        // remove animation //
        int childs = GameObjectStorages.runtime.FallingBubblesParent.childCount;
        // Falling bubbles from the undone move still animate under a shared parent. Each is
        // deactivated so it vanishes at once, because Destroy only takes effect at the end of the
        // frame.
        for (int i = 0; i < childs; ++i) {
            var child = GameObjectStorages.runtime.FallingBubblesParent.GetChild(i);
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);
        }

        List<List<BubbleUndoInfo>> temp = _states.Pop();
        for (int i = 0; i < temp.Count; ++i) {
            // The grid may have shrunk since the snapshot, so missing rows and cells are recreated
            // as empty before comparison.
            if (_bubbles.Count <= i)
                _bubbles.Add(new List<Bubble>());
            for (int j = 0; j < temp[i].Count; ++j) {
                if (_bubbles[i].Count <= j)
                    _bubbles[i].Add(null);
                var b = _bubbles[i][j];
                var bIndex = temp[i][j].index;
                var bEnshrined = temp[i][j].enshrined;
                
                if (b == null && bIndex != -1) {
                    // creating //
                    Bubble newBubble = _bubbleCreator.createBubble(bIndex, "Bubble", true, _counterTypes);
                    newBubble.initInGrid(this, i, j, false);
                    newBubble.enshrinedDistance = bEnshrined;
                    _bubbles[i][j] = newBubble;
                }
                else if (b != null && bIndex != (int)b.getType()) {
                    // destroing //
                    if (bIndex == -1) {
                        _bubbles[i][j] = null;
                        _counterTypes.removedBubbles(b);
                        b.simpleDestroy(0, false, false, true);
                    }
                    // changing //
                    else {
                        BubbleCreator.changeBubble(b, bIndex, true, _counterTypes);
                        b.enshrinedDistance = bEnshrined;
                    }
                }
            }
        }
        // Rows that exist now but not in the snapshot are emptied; stabilizeHeight then removes
        // them because they are trailing and empty.
        for (int i = temp.Count; i < _bubbles.Count; ++i) {
            foreach (Bubble b in _bubbles[i]) {
                if (b != null) {
                    _counterTypes.removedBubbles(b);
                    b.simpleDestroy(0, false, false, true);
                }
            }
            _bubbles[i].Clear();
        }
        stabilizeHeight();
        _scroleController.updateScroll();
    }

    /// <summary>
    /// Returns the occupied cells among the hex neighbors of bubble; coordinates in rows past the
    /// last are dropped.
    /// </summary>
    public List<Bubble> getNeighbors(Bubble bubble) {
        List<Vector2> numbersNeibors = BubbleUtils.getNeighborsCoordinates(bubble.getNumberString(), bubble.getNumberColumn());
        List<Bubble> neighbors = new List<Bubble>();
        foreach (var coordinates in numbersNeibors) { 
            if (_bubbles.Count > (int)coordinates.x && _bubbles[(int)coordinates.x][(int)coordinates.y] != null)
                neighbors.Add(_bubbles[(int)coordinates.x][(int)coordinates.y]);
        }
        return neighbors;
    }

    /// <summary>
    /// Collects, without duplicates, every occupied neighbor of any group member that is not itself
    /// in the group; membership uses List.Contains, so the cost grows with the square of the group
    /// size.
    /// </summary>
    public List<Bubble> getNeighbors(List<Bubble> bubbles) {
        List<Bubble> neighborsExcludingGroup = new List<Bubble>();
        foreach (Bubble b in bubbles) {
            List<Bubble> neighbors = getNeighbors(b);
            foreach (Bubble nb in neighbors) {
                if (!bubbles.Contains(nb) && !neighborsExcludingGroup.Contains(nb)) {
                    neighborsExcludingGroup.Add(nb);
                }
            }
        }
        return neighborsExcludingGroup;
    }

    /// <summary>
    /// Returns the live row list rather than a copy, so changes made by the caller affect the grid.
    /// </summary>
    public List<Bubble> getString(Bubble bubble) {
        return _bubbles[bubble.getNumberString()];
    }

    public List<Bubble> getString(int numberString) {
        // Out-of-range rows yield a new empty list instead of throwing.
        if (numberString < 0 || numberString >= height) {
            return new List<Bubble>();
        }
        return _bubbles[numberString];
    }

    /// <summary>
    /// Scans every cell and returns matching bubbles in row-then-column order.
    /// </summary>
    public List<Bubble> getBubblesByCollor(Bubble.ColorBubble color) {
        List<Bubble> bubbles = new List<Bubble>();
        foreach (var bubbleString in _bubbles) {
            foreach (Bubble bubble in bubbleString) {
                if (bubble != null && bubble.getColor() == color) {
                    bubbles.Add(bubble);
                }
            }
        }
        return bubbles;
    }

    /// <summary>
    /// Candidates are the hit bubble's neighbor cells that are empty or lie in the row just below
    /// the last; the one whose grid position is nearest the shot's local position wins.
    /// </summary>
    private Vector2 calculatePositionInGrid(GameObject movingBubbleObject, Bubble bubbleReaction) {
        if (bubbleReaction == null) {
            return calculatePositionInGrid(movingBubbleObject);
        }
        List<Vector2> numbersNeibors = BubbleUtils.getNeighborsCoordinates(bubbleReaction.getNumberString(), bubbleReaction.getNumberColumn());

        var freeNeighbors = new List<Vector2>();
        foreach(var coord in numbersNeibors) {
            if ((int)coord.x >= height) {
                freeNeighbors.Add(coord);
            }
            else if (_bubbles[(int)coord.x][(int)coord.y] == null) {
                freeNeighbors.Add(coord);
            }
        }

        // A zero minDistance marks that no candidate has been taken yet.
        float minDistance = 0;
        Vector2 minCoordPosition = new Vector2(0, 0);
        foreach (Vector2 s in freeNeighbors) { 
            var dist = Vector3.Distance(BubblePosition.getPosition((int)s.x, (int)s.y), movingBubbleObject.transform.localPosition);
            if (minDistance == 0 || minDistance > dist) {
                minDistance = dist;
                minCoordPosition = s;
            }
        }
        return minCoordPosition;
    }

    /// <summary>
    /// Used when the shot reached the top without touching a bubble: it compares the shot with each
    /// of the CountBubblesInString cells of row 0 and returns the nearest.
    /// </summary>
    private Vector2 calculatePositionInGrid(GameObject movingBubbleObject) {
        float minDistance = 0;
        Vector2 minCoordPosition = new Vector2(0, 0);
        for (int i = 0; i < GameScreenConsts.CountBubblesInString; ++i) { 
            var dist = Vector3.Distance(BubblePosition.getPosition(0, i), movingBubbleObject.transform.localPosition);
            if (minDistance == 0 || minDistance > dist) {
                minDistance = dist;
                minCoordPosition = new Vector2(0, i);
            }
        }
        return minCoordPosition;
    }

    /// <summary>
    /// Pushes bubbles away from the landed one: direct neighbors with 1 × stiffness = 2 and
    /// second-ring neighbors with 0.35 × 2 = 0.7. The affected list already holds the new bubble
    /// and the first ring, so each bubble is pushed at most once.
    /// </summary>
    private void physicalInteractionBubble(Bubble springBubble) {
        float stiffness = 2;
        RepulsionBubble repulsionBubble = new RepulsionBubble();
        List<Bubble> neighbors = getNeighbors(springBubble);
        List<Bubble> physicalAffectedBubbles = new List<Bubble>();
        physicalAffectedBubbles.Add(springBubble);
        foreach (Bubble neighbor in neighbors) {
            repulsionBubble.getRepulsion(neighbor, springBubble.gameObject.transform.localPosition, 1 * stiffness);
            physicalAffectedBubbles.Add(neighbor);
        }
        foreach (Bubble neighbor in neighbors) { 
            List<Bubble> secondLevelNeighbors = getNeighbors(neighbor);
            foreach (Bubble secondLevelNeighbor in secondLevelNeighbors) {
                if (!physicalAffectedBubbles.Contains(secondLevelNeighbor)) { 
                    repulsionBubble.getRepulsion(secondLevelNeighbor, springBubble.gameObject.transform.localPosition, 0.35F * stiffness);
                    physicalAffectedBubbles.Add(secondLevelNeighbor);
                }
            }
        }
    }

    /// <summary>
    /// Counts the new bubble and takes the destroyed group from its own interaction. Extra
    /// destructions returned by the neighbors' contiguity reactions are merged in, and those cells
    /// are cleared. Bubbles that lose support are found by recalculating enshrined distances from
    /// the smallest one among the destroyed bubbles. Remaining bubbles are then notified bottom row
    /// first, counters and the queue are updated, and destruction and falling are scheduled with
    /// staggered delays before the win/lose check.
    /// </summary>
    private void logicInteractionBubble(Bubble bubble) { 
        _counterTypes.addedBubbles(bubble);
        List<Bubble> forDestroy = bubble.interaction();
        // Neighbors of the destroyed group hear about it only when the landed bubble is not
        // Nonreacting.
        if (bubble.getColor() != Bubble.ColorBubble.Nonreacting) {  
            List<Bubble> neighborsExcludingGroup = getNeighbors(forDestroy);
            foreach (Bubble neighbor in neighborsExcludingGroup) { 
                neighbor.destoyedNeighborsReaction(forDestroy, _counterTypes);
            }
        }
        List<Bubble> neighbors = getNeighbors(bubble);    
        foreach (Bubble neighbor in neighbors) { 
            List<Bubble> additionDestroyed = neighbor.contiguity(bubble, _scroleController, _birdController, _winLoseController);
            foreach (Bubble additional in additionDestroyed) { 
                if (!forDestroy.Contains(additional)) { 
                    forDestroy.Add(additional);
                }
            }    
        }
        foreach (Bubble destroyBub in forDestroy) {
            // Cells are cleared before enshrined distances are recalculated, so destroyed bubbles
            // no longer support others.
            _bubbles[destroyBub.getNumberString()][destroyBub.getNumberColumn()] = null;
        }
        if (bubble.getColor() == Bubble.ColorBubble.Nonreacting) {
            foreach (Bubble x in forDestroy) {
                x.activeDestroyEffect(false);
            }
        }
        List<Bubble> forFalling = new List<Bubble>();
        int min = _enshrinedController.getMinEnshrined(forDestroy);
        // A result of -1 skips the recalculation, and nothing falls.
        if (min != -1) {
            forFalling = _enshrinedController.recalculateEnshrined(min);
        }
        foreach (Bubble fallingBubble in forFalling) {
            // A running position tween is stopped so it does not fight the falling motion.
            TweenPosition tween = fallingBubble.GetComponent<TweenPosition>();
            if (tween != null)
                tween.enabled = false;
            _bubbles[fallingBubble.getNumberString()][fallingBubble.getNumberColumn()] = null;
        }
        // Trimming runs before the notification loop, so height covers only rows that still hold
        // bubbles.
        stabilizeHeight();
        _scroleController.updateScroll();
        for (int i = height - 1; i >= 0; --i) {
            for (int j = 0; j < GameScreenConsts.CountBubblesInString; ++j) {
                if (_bubbles[i][j] != null) {
                    _bubbles[i][j].messageStrokeCompleted(_counterTypes, _winLoseController);           
                }
            }
        }
        // If the landed bubble itself lost support, it is handled as destroyed instead of falling,
        // so it is counted and animated once.
        if (forFalling.Contains(bubble)) {
            forDestroy.Add(bubble);
            forFalling.Remove(bubble);
        }
        _counterTypes.removedBubbles(forDestroy);
        _counterTypes.removedBubbles(forFalling);
        _queueBubbles.refreshQueue();

        // On a win, every remaining bubble joins the falling list so the field clears.
        if (_winLoseController.isWinning() && !_winLoseController.isLossing()) {
            for (int i = height - 1; i >= 0; --i) {
                for (int j = 0; j < GameScreenConsts.CountBubblesInString; ++j) {
                    if (_bubbles[i][j] != null) {
                        TweenPosition tween = _bubbles[i][j].GetComponent<TweenPosition>();
                        if (tween != null)
                            tween.enabled = false;
                        forFalling.Add(_bubbles[i][j]);
                    }
                }
            }
        }
        float timeBetweenGenerationDestroy = GameScreenConsts.TimeBetweenGenerationDestroy; 
        // Pop delays are (generation + 1) × 0.06 s; with a maximum generation of 3, the last pop
        // comes at 0.24 s.
        float maxTimeDestroying = (BubbleUtils.getMaxGeneration(forDestroy) + 1) * timeBetweenGenerationDestroy;
        // Up to 49 bubbles fall individually. From 50 on they are destroyed one by one, bottom
        // rows first, 0.35 × 0.06 = 0.021 s apart; 100 bubbles then take 2.1 s, and the wait grows
        // to at least that.
        if (forFalling.Count < 50) {
            foreach (Bubble fallingBubble in forFalling) {
                fallingBubble.falling();
            }
        }
        else
        {
            maxTimeDestroying = Mathf.Max(maxTimeDestroying, forFalling.Count * timeBetweenGenerationDestroy * 0.35f);
            forFalling.Sort(delegate (Bubble emp1, Bubble emp2)
            {
                // Sorts by row in descending order so the lowest rows go first.
                return emp2.getNumberString().CompareTo(emp1.getNumberString());
            });
            int number = 0;
            foreach (Bubble fallingBubble in forFalling)
            {
                float timeDestroying = (number + 1) * timeBetweenGenerationDestroy * 0.35f;
                fallingBubble.simpleDestroy(timeDestroying, true, false, false);
                number++;
            }
        }
        foreach (Bubble destroyBubble in forDestroy) {
            float timeDestroying = (destroyBubble.getDestroyGeneration() + 1) * timeBetweenGenerationDestroy;
            destroyBubble.destoy(timeDestroying, _birdController);
        }
        _scoreStriker.refreshStrike(forDestroy, forFalling);
        GoalsController.runtime.check(forDestroy, forFalling);
        // The win/lose check waits for the longest effect plus one more 0.06 s step.
        StartCoroutine(checkerWinLose(maxTimeDestroying + timeBetweenGenerationDestroy));
    }

    /// <summary>
    /// Runs after a move's effects. If the game is over, it locks the controls, plays the lose or
    /// win animation, applies the score bonus and opens one result window. On a loss that is the
    /// doom or sludge message, otherwise an offer to continue. On a win it is the goals window when
    /// the goal is complete, otherwise the plain win window. If play continues, it reactivates the
    /// lemur and pauses undo for 1.2 s.
    /// </summary>
    private IEnumerator checkerWinLose(float delay) {
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }

        _birdController.completeDeltaLabel();

        if (_winLoseController.isLossing() || _winLoseController.isWinning()) {
            pauseButton.setActive(false);

            MenuController.runtime.CloseAllGameScenePopUp();
            if (_collider != null)
                _collider.enabled = true;
            _undoController.cancel();
            _birdController.setActiveButtons(false);

            // Losing is tested first, so it takes precedence if both flags are set.
            if (_winLoseController.isLossing()) {
                _lemurController.activeLose();
                yield return new WaitForSeconds(1f);
            }
            else {
                // Fireworks last 0.08 s per available bubble after the first, plus 1.4 s; with 5
                // bubbles that is 0.08 × 4 + 1.4 = 1.72 s. The wait is the longer of this and the
                // win animation, plus 0.5 s.
                float timeFireworks = 0.08f * (_birdController.getCountAvailableBubble() - 1) + 1.4f;
                _birdController.fireworks(1.4f, 0.5f, 0.08f);                

                float timeAnimation = 0;
                _lemurController.activeWin(out timeAnimation);
                float maxTime = Mathf.Max(timeFireworks, timeAnimation);
                yield return new WaitForSeconds(maxTime + 0.5f);
            }

            ScoreController.runtime.scoreMultiplyBonus();
            WinWin.setUp(!_winLoseController.isLossing(), ScoreController.runtime.getScore());
            if (_winLoseController.isLossing()) {
                if (_winLoseController.getTouchedDoom()) {
                    WinMessageLose.curReason = WinMessageLose.reason.doom;

                    MenuController.runtime.OpenWindow(MenuController.Window.WinLoseMessage, false, true);
                }
                else if (_winLoseController.getSludgedBaby()) {
                    WinMessageLose.curReason = WinMessageLose.reason.sludge;

                    MenuController.runtime.OpenWindow(MenuController.Window.WinLoseMessage, false, true);
                }
                else {
                    // The continue offer receives the lemur's deactiveLose as a callback.
                    WinExtraAmun.setUp(_birdController, _lemurController.deactiveLose);
                    MenuController.runtime.OpenWindow(MenuController.Window.WinExtraAmun, false, true);
                }
            }
            else if (GoalsController.runtime.goalIsComplete()) {
                WinGoals.mode = WinGoals.VisualMode.GoalCompleted;
                // Completing the goal awards one key.
                ++GlobalDataKeeper.runtime.availableKeys;
                MenuController.runtime.OpenWindow(MenuController.Window.WinGoals, false, true);
            }
            else {
                MenuController.runtime.OpenWindow(MenuController.Window.winWin, false, true);
            }

            if (_collider != null)
                _collider.enabled = false;
        }
        else {
            _lemurController.ActiveLemur();
            _undoController.pause(1.2f);
        }
    }

    /// <summary>
    /// Builds initHeight rows of initWidth cells each, where -1 means empty; the table must have at
    /// least that many rows and columns.
    /// </summary>
    private List< List<Bubble> > init(List< List<int> > initBubbles, int initHeight, int initWidth) {
        var bubbles = new List< List<Bubble> >(); 
        for (int i = 0; i < initHeight; i++) {
            bubbles.Add(new List<Bubble>());
            for (int j = 0; j < initWidth; j++) {
                if (initBubbles[i][j] != -1) {
                    if (_bubbleCreator == null) {
                        Debug.Log("_bubbleCreator");
                    }

                    Bubble newBubble = _bubbleCreator.createBubble(initBubbles[i][j], "Bubble", true, _counterTypes);
                    newBubble.initInGrid(this, i, j, false);
                    bubbles[i].Add(newBubble);                
                }
                else {
                    bubbles[i].Add(null);
                } 
            }
        }
        return bubbles;
    }

    /// <summary>
    /// Removes fully empty rows from the bottom up and stops at the first row that holds a bubble,
    /// so empty rows between occupied ones remain.
    /// </summary>
    private void stabilizeHeight() {
        for (int i = _bubbles.Count - 1; i >= 0; --i) {
            bool empty = true;
            for (int j = 0; j < _bubbles[i].Count; j++) {
                if (_bubbles[i][j] != null) {
                    empty = false;
                    break;
                }
            }
            if (empty) {
                _bubbles.RemoveAt(i);
            }
            else 
                break;
        }
    }

    /// <summary>
    /// Appends one empty row of CountBubblesInString cells at the bottom.
    /// </summary>
    private void addString() {
        this._bubbles.Add(new List<Bubble>());
        for (int i = 0; i < GameScreenConsts.CountBubblesInString; ++i) {
            _bubbles[_bubbles.Count - 1].Add(null);
        }
    }

    /// <summary>
    /// Current row count; it changes through addString, stabilizeHeight and revertState.
    /// </summary>
    public int height {
        get { return _bubbles.Count; }
    }
}

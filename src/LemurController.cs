/*
 * Drives the lemur with a three-state machine: ShootBubble, Aiming, endThrowBubble and ActiveLemur
 * are each handed to the current state. Idle aims and shoots, and Throw goes to Wait on either
 * endThrowBubble or gridReady. Wait goes to Idle on either of them, so a shot leads back to Idle
 * only after both the throw animation and the grid have finished, in either order. init must run
 * before any input, because it creates the states and sets Wait as the first one.
 */
using System;
using UnityEngine;

public class LemurController : MonoBehaviour
{
    /// <summary>
    /// Raised by activeWin, activeLose and deactiveLose before the visuals change; each is checked
    /// for null, so having no subscriber is fine.
    /// </summary>
    public static event Action winActive;
    public static event Action loseActive;
    public static event Action loseDeactive;

    #region State

    private abstract class State
    {
        public abstract void ShootBubble(int x, int y);
        public abstract void Aiming(int x, int y, bool draw = true);
        public abstract void endThrowBubble();
        public abstract void gridReady();
    }

    private class Idle : State
    {
        private LemurController _stateMachine;

        public Idle(LemurController st)
        {
            _stateMachine = st;
        }

        /// <summary>
        /// Order matters here. The dots are hidden and the undo state is saved before the shot, and
        /// the bubble's position is read for the bird before the bubble leaves the hands. The throw
        /// animation calls endThrowBubble when it ends, and switching to Throw makes further shots
        /// and aiming do nothing.
        /// </summary>
        public override void ShootBubble(int x, int y)
        {
            _stateMachine._aimingController.stopDraw();
            _stateMachine._undoController.rememberState();
            _stateMachine._undoController.pause();
            _stateMachine._tutorialController.shootHandler();

            _stateMachine.idleVisual.disableVisual();
            _stateMachine._birdController.prepareNewBubble(_stateMachine.throwVisual.getTimeAnimation(), _stateMachine._movingBubble.transform.position);
            _stateMachine._movingBubble.transform.parent = _stateMachine.transform.parent;
            _stateMachine.throwVisual.enableVisual();
            _stateMachine._movingBubble.init(x, y);
            _stateMachine.throwVisual.activeThrowAnimation(_stateMachine.endThrowBubble, _stateMachine._movingBubble, _stateMachine.towardsRight);
            
            _stateMachine.SetState(_stateMachine.ThrowState);
        }

        public override void endThrowBubble()
        {
        }

        public override void Aiming(int x, int y, bool draw = true)
        {
            // When draw is true, the lemur first turns toward the touch side and then draws the
            // line in the held bubble's color; when it is false, the line is hidden.
            if (draw)
            {
                _stateMachine.refreshTurn(x);
                _stateMachine._aimingController.draw(x, y,_stateMachine._movingBubble.bubble.getColor());
            }
            else
            {
                _stateMachine._aimingController.stopDraw();
            }
        }

        public override void gridReady()
        {
        }
    }
    private class Wait : State
    {
        private LemurController _stateMachine;

        public Wait(LemurController st)
        {
            _stateMachine = st;
        }

        public override void ShootBubble(int x, int y)
        {
            return;
        }

        /// <summary>
        /// Reached after gridReady has already moved Throw to Wait, or from the initial Wait. The
        /// lemur returns to Idle with its idle pose and the next bubble in its hands.
        /// </summary>
        public override void endThrowBubble()
        {
            _stateMachine.SetState(_stateMachine.IdleState);
            _stateMachine.throwVisual.disableVisual();
            _stateMachine.idleVisual.enableVisual();
            _stateMachine._birdController.endBubblePassAnimation();
            _stateMachine.prepareBubble();
        }

        public override void Aiming(int x, int y, bool draw = true)
        {
            return;

        }

        /// <summary>
        /// Also the first transition after init, since init starts in Wait.
        /// </summary>
        public override void gridReady()
        {
            _stateMachine.SetState(_stateMachine.IdleState);
        }
    }
    private class Throw : State
    {
        private LemurController _stateMachine;

        public Throw(LemurController st)
        {
            _stateMachine = st;
        }

        public override void ShootBubble(int x, int y)
        {
            return;
        }

        /// <summary>
        /// The grid is still settling, so the lemur shows its idle pose and takes the next bubble
        /// but cannot shoot until gridReady arrives in Wait.
        /// </summary>
        public override void endThrowBubble()
        {
            _stateMachine.SetState(_stateMachine.WaitState);
            _stateMachine.throwVisual.disableVisual();
            _stateMachine.idleVisual.enableVisual();
            _stateMachine._birdController.endBubblePassAnimation();
            _stateMachine.prepareBubble();
        }

        public override void Aiming(int x, int y, bool draw = true)
        {
            return;
        }

        /// <summary>
        /// The throw animation is still running; Wait moves to Idle when it ends.
        /// </summary>
        public override void gridReady()
        {
            _stateMachine.SetState(_stateMachine.WaitState);
        }
    }

    private State _WaitState;

    private State _IdleState;

    private State _ThrowState;

    private State _currentState;

    #endregion //State

    public IdleVisual idleVisual;
    public ThrowVisual throwVisual;
    public WinVisual winVisual;
    public LoseVisual loseVisual;
    
    private MovingBubble _movingBubble;
    private UndoController _undoController;
    private BubblesGridController _gridController;
    private BirdController _birdController;
    private AimingController _aimingController;
    private TutorialController _tutorialController;
    private bool towardsRight = true;

    void Awake()
    {
        _aimingController = transform.parent.GetComponentInChildren<AimingController>();
        if (_aimingController == null)
        {
            Debug.LogError("Lemur not found AimingController");
        }
    }

    private State WaitState
    {
        get { return _WaitState; }
    }

    private State IdleState
    {
        get { return _IdleState; }
    }

    private State ThrowState
    {
        get { return _ThrowState; }
    }

    /// <summary>
    /// Builds the states, starts in Wait, then takes the first bubble from the bird.
    /// </summary>
    public void init(BubblesGridController gridController, BirdController birdController,UndoController undoController,TutorialController tutorialController)
    {
        _WaitState = new Wait(this);
        _IdleState = new Idle(this);
        _ThrowState = new Throw(this);
        _currentState = _WaitState;
        _gridController = gridController;
        _birdController = birdController;
        _undoController = undoController;
        _tutorialController = tutorialController;
        prepareBubble();
    }

	public void ShootBubble(int x, int y)
	{
        _currentState.ShootBubble(x, y);
	}

    public void Aiming(int x,int y,bool draw = true)
    {
        _currentState.Aiming(x, y, draw);
    }

    public void endThrowBubble()
    {
        _currentState.endThrowBubble();
    }

    /// <summary>
    /// Signals that the grid is ready; from Wait this lets the lemur shoot.
    /// </summary>
    public void ActiveLemur()
    {
        _currentState.gridReady();
    }

    /// <summary>
    /// Puts the bubble in the lemur's hands at local (0, 9, -10) with the in-hand depth.
    /// </summary>
    public void takeMovingBubble( MovingBubble mv)
    {
        _movingBubble = mv;
        _movingBubble.bubble.sprite.depth = NGUIDepthConsts.BubbleInHand;
        _movingBubble.transform.parent = idleVisual.hands.transform;
        _movingBubble.transform.localPosition = new Vector3(0, 9, -10);
    }

    /// <summary>
    /// time receives the length of the win animation.
    /// </summary>
    public void activeWin(out float time)
    {
        if (winActive != null)
        {
            winActive();
        }
        time = winVisual.getTimeAnimation();
        idleVisual.disableVisual();
        winVisual.enableVisual();
    }

    public void activeLose()
    {
        if (loseActive != null)
        {
            loseActive();
        }

        idleVisual.disableVisual();
        
        loseVisual.enableVisual();
    }

    /// <summary>
    /// Ends with ActiveLemur, so a lemur left in Wait becomes Idle again.
    /// </summary>
    public void deactiveLose()
    {
        if (loseDeactive != null)
        {
            loseDeactive();
        }

        loseVisual.disableVisual();

        idleVisual.enableVisual();

        ActiveLemur();
    }

    private void SetState(State newState)
    {
        _currentState = newState;
    }

    /// <summary>
    /// If the bird has no bubble, _movingBubble is left null and nothing is put in the hands.
    /// </summary>
    private void prepareBubble()
    {
        _movingBubble = _birdController.getMovingBubbleBubble();
        if (_movingBubble == null)
        {
            return;
        }
        
        takeMovingBubble(_movingBubble);
    }

    /// <summary>
    /// Flips only when the touch is on the half of the screen opposite the facing side. With a
    /// 1080-pixel-wide screen and towardsRight true, x 600 changes nothing and x 300 turns the
    /// lemur left. The held bubble's x scale is negated together with the lemur's.
    /// </summary>
    private void refreshTurn(int x)
    {
        if (x >= Screen.width / 2f && towardsRight || x < Screen.width / 2f && !towardsRight)
        {
            return;
        }

        towardsRight = !towardsRight;

        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        _movingBubble.transform.localScale = new Vector3(_movingBubble.transform.localScale.x * -1,
                                                            _movingBubble.transform.localScale.y,
                                                            _movingBubble.transform.localScale.z);
    }
}

/*
 * Starts the game scene. Start creates the score striker, type counter and bubble queue shared by
 * the controllers, then runs a three-step chain. The first step wires every controller,
 * initializing the grid before the undo, bird, wheel and lemur controllers, and scrolls the grid
 * down. Its callback shows the goal reminder and the Go label, and the label's callback sets up
 * the tutorial and activates the wheel and lemur. OnDestroy clears purchased boosts and ends the
 * Flurry game-scene session.
 */
using UnityEngine;
using com.daltarix.madagascar.flurry;

public class GameMainController : MonoBehaviour
{
    //----------------------controllers-----------------------//
    public BubblesGridController _gridController;    
    public ReadyGoShower _readyGoShower;
    public GridScroller _gridScroller; 
    public LemurController _lemurController;
    public BirdController _birdController;
    public TouchController _touchController;
    public Wheel _wheel;
    public GoalsReminder _goalsReminder;
    public UndoController _undoController;
    public ScoreStriker _scoreStriker;
    public BabiesController _babiesController;
    public TutorialController _tutorialController;
    //--------------------------------------------------------// 

    //----------------------variables-------------------------//
    private QueueBubbles _queueBubbles;
    private CounterTypes _counterTypes;
    //--------------------------------------------------------//

    void Start()
    {
        ScoreCreator.runtime.init();
        BabyCreator.runtime.init();
        _scoreStriker = new ScoreStriker();
        _counterTypes = new CounterTypes();
        // The queue must exist before initFirstStep, because the grid's init hands it the bubble
        // field.
        _queueBubbles = new QueueBubbles(_gridController, _birdController, _counterTypes);

        initFirstStep();

        SoundController.MusicStop();
        SoundController.PlayLevelMusic();

    }

    private void initFirstStep() {
        Singleton<FlurryHandler>.Instance.startGameScene(_birdController, _counterTypes);

        _gridController.init(_lemurController, _birdController, _gridScroller, _queueBubbles, _counterTypes, _scoreStriker, _undoController);
        _readyGoShower.ShowReadyLabel();   
        _undoController.init(_gridController, _birdController, _queueBubbles, _scoreStriker, _babiesController);
        _birdController.init(_queueBubbles, _lemurController);
        _wheel.init(_touchController, _queueBubbles, _birdController, _counterTypes, _undoController);
        _lemurController.init(_gridController, _birdController, _undoController, _tutorialController);          
        GoalsController.runtime.init();
        _gridScroller.init(_gridController);
        // initSecondStep is passed as the callback of the scroll-down.
        _gridScroller.scrollDown(initSecondStep); 
        AdModuleObject.init();
    }

    private void initSecondStep() {
        _goalsReminder.init();
        _goalsReminder.showWithAnimation(0.8F, 3);
        _readyGoShower.HideReadyLabel();
        // initThirdStep is passed as the callback of the Go label.
        _readyGoShower.ShowGoLabel(initThirdStep);
    }

    private void initThirdStep() {
        int level = GlobalDataKeeper.runtime.selectedLevel.num;
        _tutorialController.init(_gridController, _birdController, level);
        _readyGoShower.HideGoLabel();
        _wheel.active();
        _lemurController.ActiveLemur();
    }

    void OnDestroy()
    {
        // Boosts bought for any level are cleared whenever this scene is destroyed.
        foreach (LevelInfo level in GlobalDataKeeper.runtime.levels)
            level.buyedBoosts.Clear();

        if (Singleton<FlurryHandler>.Instance != null)
        {
            Singleton<FlurryHandler>.Instance.endGameScene();
        }
    }
}

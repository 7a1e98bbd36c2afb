/*
 * Decides the outcome of a game. A win means no prison remains. A loss means no bubbles remain
 * while prisons do, or that either flag has been set. The flags are only ever set, never cleared.
 */
using UnityEngine;

public class WinLoseController {

    private BirdController  _birdController;
    private CounterTypes _counterTypes;
    private bool isTouchedDoom;
    private bool isSludgedBaby;

    public WinLoseController(BirdController birdController, CounterTypes counterTypes)
    {
        _birdController = birdController;
        _counterTypes = counterTypes;
    }


    public bool isWinning()
    {
        return _counterTypes.getCount(CounterTypes.type.prison) == 0;
    }

    public bool isLossing()
    {
        // For example, 0 bubbles with 2 prisons is a loss, while 0 bubbles with 0 prisons is not.
        return (_birdController.getCountAvailableBubble() == 0 && _counterTypes.getCount(CounterTypes.type.prison) != 0) ||
            isTouchedDoom || isSludgedBaby;
    }

    public void sludgedBaby()
    {
        isSludgedBaby = true;
    }

    public void touchDoom()
    {
        isTouchedDoom = true;
    }

    public bool getTouchedDoom()
    {
        return isTouchedDoom;
    }

    public bool getSludgedBaby()
    {
        return isSludgedBaby;
    }
}

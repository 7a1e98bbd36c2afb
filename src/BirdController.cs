/*
 * Runs the bubble supply between the box, the bird and the lemur. It keeps the available and used
 * counters along with the label's warning state, animates the hand-off of each bubble, and handles
 * swaps, extra-bubble purchases and a floating delta label. QueueBubbles holds the actual bubbles;
 * this class only moves and retypes them, and init must run before any other call. As an IUndo
 * participant it saves only the available count per state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using com.daltarix.madagascar.flurry;

public class BirdController : MonoBehaviour, IUndo
{
    public UILabel labelAvailableBubbles;
    public UILabel labelDeltaBubbles;
    public GameObject swapButtonGO;
    public GameObject extraBubbleButtonGO;
    public UISprite droplet;
    public UISprite bubbles1;
    public UISprite bubbles2;

    private GameObject _firstBubble;
    private GameObject _secondBubble;

    /// <summary>
    /// Overwritten by init from the level data and the extra-bubbles boost.
    /// </summary>
    private int _countAvailableBubbles = 30;
    /// <summary>
    /// A value of -1 means no delta is pending; updateDeltaLabels accumulates into it and
    /// completeDeltaLabel applies and clears it.
    /// </summary>
    private int _countDeltaBubbles = -1;
    private int _countUsedBubbles;
    /// <summary>
    /// Local position where the bird holds its bubble; box bubbles fly here, and
    /// endBubblePassAnimation snaps them to it.
    /// </summary>
    private Vector3 bubblePosition = new Vector3(-57, 76, 0);

    /// <summary>
    /// One entry per saveState call, holding only the available count.
    /// </summary>
    private Stack<int> _states = new Stack<int>();

    private QueueBubbles _queueBubbles;
    private LemurController _lemurController;

    public void init(QueueBubbles queueBubbles, LemurController lemurController)
    {
        _queueBubbles = queueBubbles;
        _lemurController = lemurController;

        LevelInfo selectedLevel = GlobalDataKeeper.runtime.selectedLevel;
        // Example: a level with 30 bubbles and the extra-bubbles boost bought starts with 30 plus
        // CountExtraBubble.
        _countAvailableBubbles = selectedLevel.staticInfo.bubblesCount + (BoostController.boostIsBought(BoostInfo.Type.B_EXTRA_BBLS) ? GameScreenConsts.CountExtraBubble : 0);

        refreshCountBubbles();

        MovingBubble birdComp = _queueBubbles.getBirdBubble();
        birdComp.transform.localPosition = bubblePosition;
        birdComp.bubble.sprite.depth = NGUIDepthConsts.BubbleBetweenBridAndLemur;
    }

    public void saveState()
    {
        _states.Push(_countAvailableBubbles);
    }

    public void revertState()
    {
        // The used count is not saved, so each revert lowers it by one, reversing what
        // prepareNewBubble does.
        _countAvailableBubbles = _states.Pop();

        refreshCountBubbles();

        _countUsedBubbles--;
    }

    public void fireworks(float averageLifeTime, float deltaLifeTime, float timeBetweenShoot)
    {
        StartCoroutine(_queueBubbles.fireworks(averageLifeTime, deltaLifeTime, timeBetweenShoot));
    }

    public void prepareNewBubble(float time, Vector3 lemurBubblePosition)
    {
        // Counts the shot before animating; the available count drops and the label, colour and
        // buttons update at once.
        _countUsedBubbles++;

        _countAvailableBubbles--;
        refreshCountBubbles();

        MovingBubble boxComp = _queueBubbles.getBoxBubble();
        if (boxComp != null)
        {
            GameObject box = boxComp.gameObject;
            _firstBubble = box;

            // A three-point local path: the start, a midpoint raised 150 and shifted by half of
            // bubblePosition.x, then the bird's spot, eased out over time seconds.
            iTween.MoveTo(box, iTween.Hash(
                "path", new Vector3[] { box.transform.localPosition,
                    box.transform.localPosition + new Vector3(bubblePosition.x/2, 150, 0), 
                    bubblePosition},
                "islocal", true,
                "easetype", iTween.EaseType.easeOutSine,
                "time", time
                ));

            // Depth is raised at 80% of the flight, for example 0.4 s into a 0.5 s pass;
            // endBubblePassAnimation cancels this if the pass is cut short.
            Invoke("changeDepthBoxBubble", time * 0.8f);
        }

        MovingBubble birdComp = _queueBubbles.getBirdBubble();
        if (birdComp != null)
        {
            GameObject bird = birdComp.gameObject;
            _secondBubble = bird;

            // The bird's bubble travels in world space at constant speed along an arc through a
            // point halfway toward the lemur in x and 0.5 above its start.
            iTween.MoveTo(bird, iTween.Hash(
                "path", new Vector3[] { bird.transform.position,
                    bird.transform.position + new Vector3((lemurBubblePosition.x - bird.transform.position.x)/2, 0.5f, 0),
                    lemurBubblePosition},
                "islocal", false,
                "easetype", iTween.EaseType.linear,
                "time", time
                ));
        }

        _queueBubbles.reassignParentsBubbles();
    }

    private void changeDepthBoxBubble()
    {
        _firstBubble.GetComponent<Bubble>().sprite.depth = NGUIDepthConsts.BubbleInHand;
    }

    public void endBubblePassAnimation()
    {
        if (_firstBubble != null)
        {
            // Cancelled first because changeDepthBoxBubble reads _firstBubble, which is cleared
            // below.
            CancelInvoke("changeDepthBoxBubble");
            iTween itween = _firstBubble.GetComponent<iTween>();
            if (itween != null)
            {
                // Disabling the tween freezes the bubble. Only the box bubble is snapped to
                // bubblePosition; the bird's bubble stays wherever it stopped.
                itween.enabled = false;
                _firstBubble.transform.localPosition = bubblePosition;
            }
            _firstBubble = null;
        }

        if (_secondBubble != null)
        {
            iTween itween = _secondBubble.GetComponent<iTween>();
            if (itween != null)
            {
                itween.enabled = false;
            }
            _secondBubble = null;
        }

        MovingBubble birdcomp = _queueBubbles.getBirdBubble();
        if (birdcomp != null)
        {
            // Restores the depth of whichever bubble now sits in the bird slot.
            birdcomp.bubble.sprite.depth = NGUIDepthConsts.BubbleBetweenBridAndLemur;
        }
    }

    public void takeAppearedBubbles()
    {
        // Snaps the bird's bubble home before the lemur takes its own bubble.
        _queueBubbles.getBirdBubble().transform.localPosition = bubblePosition;

        _lemurController.takeMovingBubble(_queueBubbles.getLemurBubble());

        MovingBubble birdcomp = _queueBubbles.getBirdBubble();
        if (birdcomp != null)
        {
            birdcomp.bubble.sprite.depth = NGUIDepthConsts.BubbleBetweenBridAndLemur;
        }
    }

    public MovingBubble getMovingBubbleBubble()
    {
        return _queueBubbles.getLemurBubble();
    }

    public Vector3 getSwapPosition()
    {
        return swapButtonGO.transform.position;
    }

    public Vector3 getCounterPosition()
    {
        return labelAvailableBubbles.transform.position;
    }

    public int getCountAvailableBubble()
    {
        return _countAvailableBubbles;
    }

    public int getCountUsedBubbles()
    {
        return _countUsedBubbles;
    }

    public void setActiveButtons(bool active)
    {
        swapButtonGO.SetActive(active);
        extraBubbleButtonGO.SetActive(active);
    }

    public void addExtraBubbles(int count)
    {
        _countAvailableBubbles += count;
        refreshCountBubbles();
        _queueBubbles.refreshQueueByCount();
    }

    public void subBubbles(int count, bool withChangeColor = false)
    {
        _countAvailableBubbles -= count;
        refreshCountBubbles(withChangeColor);
    }

    public void completeDeltaLabel()
    {
        if (_countDeltaBubbles != -1)
        {
            _countAvailableBubbles += _countDeltaBubbles;
            // Clamped at zero: for example, 3 available with a pending -5 gives 0, not -2.
            if (_countAvailableBubbles < 0)
            {
                _countAvailableBubbles = 0;
            }
            refreshCountBubbles();
            _queueBubbles.refreshQueueByCount();
        }
        // Cleared even when nothing was pending.
        _countDeltaBubbles = -1;
    }

    public void updateDeltaLabels(int delta)
    {
        // The first delta restarts the move, scale and fade tweens; later deltas only change the
        // total shown.
        if (_countDeltaBubbles == -1)
        {

            _countDeltaBubbles = delta;

            labelDeltaBubbles.gameObject.SetActive(true);

            TweenPosition tp = labelDeltaBubbles.GetComponent<TweenPosition>();
            tp.Reset();
            tp.enabled = true;

            TweenScale ts = labelDeltaBubbles.GetComponent<TweenScale>();
            ts.Reset();
            ts.enabled = true;

            TweenAlpha ta = labelDeltaBubbles.GetComponent<TweenAlpha>();
            ta.Reset();
            ta.enabled = true;
        }
        else
        {
            _countDeltaBubbles += delta;
        }

        // Zero counts as a gain and shows a green +0. Example: +3 followed by -5 shows a red -2.
        if (_countDeltaBubbles >= 0)
        {
            labelDeltaBubbles.color = Color.green;
            labelDeltaBubbles.text = "+" + _countDeltaBubbles.ToString();
        }
        else
        {
            labelDeltaBubbles.color = Color.red;
            labelDeltaBubbles.text = _countDeltaBubbles.ToString();
        }
    }

    private void refreshCountBubbles(bool changeColor = true)
    {
        labelAvailableBubbles.text = _countAvailableBubbles.ToString();

        // subBubbles can pass false to update only the number, leaving colour, icons, sound and
        // buttons unchanged.
        if (changeColor)
        {
            // Above 10 the counter is green and the extra button is hidden. At 10 or below it
            // turns red and offers extra bubbles, and below 2 the swap button is hidden too.
            if (_countAvailableBubbles > 10)
            {
                labelAvailableBubbles.color = Color.green;
                droplet.gameObject.SetActive(false);
                bubbles1.gameObject.SetActive(true);
                bubbles2.gameObject.SetActive(false);

                swapButtonGO.SetActive(true);
                extraBubbleButtonGO.SetActive(false);
            }
            else
            {
                // The warning sound plays only when crossing into the low state, that is, while
                // the droplet was still hidden.
                if (!droplet.gameObject.activeSelf)
                {
                    SoundController.SoundPlay("5_shots_left");
                }
                labelAvailableBubbles.color = Color.red;
                droplet.gameObject.SetActive(true);
                bubbles1.gameObject.SetActive(false);
                bubbles2.gameObject.SetActive(true);
                extraBubbleButtonGO.SetActive(true);

                if (_countAvailableBubbles < 2)
                {
                    swapButtonGO.SetActive(false);
                }
                else
                {
                    swapButtonGO.SetActive(true);
                }
            }
        }
    }

    private void swapBubble()
    {
        // Swapping needs both a bird bubble and a lemur bubble to be available.
        if (_countAvailableBubbles < 2)
        {
            return;
        }

        bool withThreeBubble = BoostController.boostIsBought(BoostInfo.Type.B_3_BUBBLE_SWAP);

        Bubble birdBubble = _queueBubbles.getBirdBubble().GetComponent<Bubble>();
        Bubble lemurBubble = _queueBubbles.getLemurBubble().GetComponent<Bubble>();

        // With the boost and at least 3 bubbles, all three rotate: bird A, lemur B, box C become
        // bird C, lemur A, box B after the two pairwise swaps.
        if (withThreeBubble && _countAvailableBubbles >= 3)
        {
            Bubble boxBubble = _queueBubbles.getBoxBubble().GetComponent<Bubble>();

            swapTwoBubble(lemurBubble, boxBubble);
            swapTwoBubble(birdBubble, lemurBubble);
        }
        else
        {
            swapTwoBubble(birdBubble, lemurBubble);
        }

        GoalsController.runtime.swapBubble();
    }

    private void swapTwoBubble(Bubble firstBubble, Bubble secondBubble)
    {
        // Both types are read before either change, so the second change uses the first bubble's
        // original type.
        int firstBufBubbleType = (int)firstBubble.getType();
        int secondBufBubbleType = (int)secondBubble.getType();
        BubbleCreator.changeBubble(firstBubble, secondBufBubbleType);
        BubbleCreator.changeBubble(secondBubble, firstBufBubbleType);
    }

    private void btnSwap()
    {
        swapBubble();
    }

    private void btnExtra()
    {
        // Priced at 8 gems; the boost object here only feeds the currency check and the debit.
        Boost boost = new BoostExtraBubbles(BoostInfo.CurrencyType.Gems, 8);

        bool haveCurrency = Singleton<CommonController>.Instance.checkCurrencyAmountForBoost(boost);

        if (haveCurrency)
        {
            Singleton<FlurryHandler>.Instance.BuyMoreBubble();
            Singleton<CommonController>.Instance.debitCurrencyAmountForBoost(boost);
            addExtraBubbles(GameScreenConsts.CountExtraBubble);
        }
        else
        {
            // Without enough currency nothing is added, and showWinOutOf receives the boost.
            Singleton<CommonController>.Instance.showWinOutOf(boost, true);
        }

    }

}

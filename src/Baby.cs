/*
 * Drives one pooled baby from its fall to the floor and through its reactions once it lands. init
 * resets the poses and physics and subscribes to the LemurController win and lose events. Landing
 * in OnTriggerEnter freezes physics, registers the baby with the floor's BabiesController, and
 * picks joy, loss or stroll from the flags those events may already have set. While isMoving is
 * true, FixedUpdate walks the baby sideways and turns it near the field's edges, and destroy
 * returns the object to BabyPool and removes every event subscription.
 */
using UnityEngine;
using System;

public class Baby : MonoBehaviour
{
    public GameObject go_flight;
    public GameObject go_joy;
    public GameObject go_loss;
    public GameObject go_stroll;

    public UISpriteAnimation joyAnimation;

    public bool isMoving;

    private bool isWin;
    private bool isLose;

    /// <summary>
    /// Set by init and used by destroy to return this object, so destroy needs init to have run
    /// first.
    /// </summary>
    private BabyPool _babyPool;

    private float deltaX = 4;
    /// <summary>
    /// Only the sign changes after creation: init flips it at random and FixedUpdate reverses it at
    /// the edges, so the size stays 0.3 units per second.
    /// </summary>
    private float _strollSpeed = 0.3f;

    public void init(BabyPool babyPool)
    {

        _babyPool = babyPool;

        go_stroll.SetActive(false);
        go_joy.SetActive(false);
        go_loss.SetActive(false);
        go_flight.SetActive(true);
        rigidbody.isKinematic = false;
        collider.enabled = true;

        isMoving = false;

        isWin = false;
        isLose = false;

        // Flips relative to the current sign, so a reused baby gets a fresh coin toss from
        // whatever direction it last walked, not a reset to rightward.
        _strollSpeed *= (UnityEngine.Random.value < 0.5f) ? 1 : -1;

        // These handlers stay subscribed until destroy or OnDestroy removes them.
        LemurController.winActive += winReaction;
        LemurController.loseActive += loseReaction;
        LemurController.loseDeactive += deloseReaction;
    }

    private void winReaction()
    {
        isWin = true;

        // A baby still falling only records the flag; OnTriggerEnter reads isWin on landing and
        // plays joy then.
        if (!go_flight.activeSelf)
        {
            // Looped joy with a random delay of up to 0.15 s, so landed babies start cheering at
            // slightly different moments.
            playJoyWithDelay(true, UnityEngine.Random.Range(0f, 0.15f));
        }

    }

    private void loseReaction()
    {
        isLose = true;

        if (!go_flight.activeSelf)
        {
            playLose();
        }
    }

    private void deloseReaction()
    {
        isLose = false;
        // Only a baby currently showing the loss pose goes back to strolling; a falling one just
        // loses the flag.
        if (go_loss.activeSelf)
        {
            lossAnimationEnded();
        }
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            // Turns around at 80% of half the field width, but only while still heading outward,
            // so a baby past the bound is not flipped back and forth every step. Example: with a
            // width of 1000 the bounds are -400 and +400, and a baby at x=410 moving right gets a
            // negative speed.
            if (transform.localPosition.x > GameScreenConsts.WidthGameField / 2 * 0.8f && _strollSpeed > 0 ||
                transform.localPosition.x < -GameScreenConsts.WidthGameField / 2 * 0.8f && _strollSpeed < 0)
            {
                _strollSpeed *= -1;
            }
            transform.position += new Vector3(_strollSpeed * Time.deltaTime, 0, 0);
        }
    }

    public void playJoyWithDelay(bool looped = false, float delay = 0f)
    {
        // loop and Reset are applied even when no joy is scheduled below.
        joyAnimation.loop = looped;
        joyAnimation.Reset();
        // Only a strolling baby is switched; one showing loss or already cheering ignores the
        // request. Clearing isMoving stops the walk at once, before the delayed playJoy runs.
        if (isMoving)
        {
            isMoving = false;
            // Invoke finds the method by name, so renaming playJoy stops this call from reaching
            // it.
            Invoke("playJoy", delay);
        }
    }

    public void playJoy()
    {
        go_stroll.SetActive(false);
        go_flight.SetActive(false);
        go_loss.SetActive(false);
        go_joy.SetActive(true);

        joyAnimation.Reset();

        // joyAnimationEnded puts the baby back to strolling when the animation reports that it has
        // finished.
        joyAnimation.onFinished = joyAnimationEnded;
    }

    public void playLose()
    {
        // Stops the walk; deloseReaction resumes it through lossAnimationEnded.
        isMoving = false;
        go_stroll.SetActive(false);
        go_flight.SetActive(false);
        go_joy.SetActive(false);
        go_loss.SetActive(true);

        go_loss.GetComponent<UISpriteAnimation>().Reset();
    }

    /// <summary>
    /// Landing: physics parts are switched off (init switches them on again) so the creature stays
    /// put and is reparented to the floor's BabiesController.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Floor"))
        {
            rigidbody.isKinematic = true;
            collider.enabled = false;

            transform.parent = other.transform;
            gameObject.layer = LayerMask.NameToLayer("Default");

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Default");
            }

            // Snaps the baby to the floor's y, so every baby stands at the same height however far
            // it sank into the trigger.
            transform.position = new Vector3(transform.position.x, other.transform.position.y, transform.position.z);

            // Without a BabiesController the baby still lands but is not registered, and only an
            // error is logged.
            BabiesController bc = other.gameObject.GetComponent<BabiesController>();
            if (bc != null)
            {
                bc.addBaby(this);
            }
            else
            {
                Debug.LogError("BabiesController not found in gameOnject with layer Floor");
            }

            // isWin takes precedence if both flags were set during the fall. isMoving is set first
            // because playJoyWithDelay only schedules joy for a moving baby.
            if (isWin)
            {
                isMoving = true;
                go_flight.SetActive(false);
                playJoyWithDelay(true, 0);
            }
            else if (isLose)
            {
                go_flight.SetActive(false);
                playLose();
            }
            else
            {
                go_flight.SetActive(false);
                go_stroll.SetActive(true);
                isMoving = true;

                // Only babies that landed with no pending result subscribe, so each later
                // createBaby call makes them cheer once.
                BabyCreator.releasePrisonEvent += randomTimeJoyBabies;
            }
        }
    }

    public void randomTimeJoyBabies()
    {
        // A single non-looped cheer; joyAnimationEnded then returns the baby to strolling.
        playJoyWithDelay(looped: false, delay: UnityEngine.Random.Range(0f, 0.15f));
    }

    private void joyAnimationEnded(UISpriteAnimation anim)
    {
        go_joy.SetActive(false);
        go_stroll.SetActive(true);
        go_stroll.GetComponent<UISprite>().panel.Refresh();
        isMoving = true;
    }

    private void lossAnimationEnded()
    {
        go_loss.SetActive(false);
        go_stroll.SetActive(true);
        go_stroll.GetComponent<UISprite>().panel.Refresh();
        isMoving = true;
    }

    public void destroy()
    {
        // Push deactivates and reparents the object. OnDestroy is called directly to unsubscribe
        // because the object is kept for reuse rather than destroyed.
        _babyPool.Push(gameObject);
        OnDestroy();
    }

    void OnDestroy()
    {
        // Removing a handler that was never added has no effect, so this also runs for babies that
        // never subscribed to releasePrisonEvent.
        BabyCreator.releasePrisonEvent -= randomTimeJoyBabies;
        LemurController.winActive -= winReaction;
        LemurController.loseActive -= loseReaction;
        LemurController.loseDeactive -= deloseReaction;
    }
}

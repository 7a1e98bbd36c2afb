/*
 * A single grid bubble that holds its row and column, color, type, counter types and a set of
 * behaviour objects taken from a BubbleContext. It forwards interaction, falling, destruction,
 * contiguity and neighbour-destroyed reactions to those behaviours. initBehaviours can run again
 * on a live bubble, which is how BubbleCreator.changeBubble turns one type into another without
 * creating a new GameObject. Sludge bubbles count down once per completed stroke and, at zero,
 * convert one neighbour to sludge. simpleDestroy runs a coroutine that spawns particles, awards
 * score and releases a prison, then hides the object and destroys it a little later.
 */
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class Bubble : MonoBehaviour {
    public UISprite sprite;
    public UILabel label;
    /// <summary>
    /// Members after Nonreacting take implicit values, so Cyan is 0 and Universal is 7.
    /// </summary>
    public enum ColorBubble {
        Nonreacting = -1,
        Cyan,
        Yellow,
        Red,
        Green,
        Orange,
        Blue,
        Pink,
        Universal
    }
    BubblesGridController _gridController;
    
    int _numberString;
    int _numberColumn;
    ColorBubble _color;
    BubbleTypes _type;
    /// <summary>
    /// Starts at -1 and can also be read and written through the enshrinedDistance property.
    /// </summary>
    public int _enshrinedDistance = -1;

    /// <summary>
    /// Only stored and returned here; callers set it through setDestroyGeneration.
    /// </summary>
    int _destroyGeneration;

    CounterTypes.type[] _counterTypes;

    GameObject _particleIdle;
    GameObject _particleDestroy;
    GameObject _particleFalling;

    InteractionBehaviour _interactionBehaviour;
    FallingBehaviour _fallingBehaviour;
    DestroyBehaviour _destroyBehaviour;

    InitBehaviour _initBehaviour;
    NeighborsDestroyedBehaviour _destroyedNeighborsBehaviour;
    ContiguityBehaviour _contiguityBehaviour;

    /// <summary>
    /// Strokes left before a sludge bubble spreads. Only messageStrokeCompleted reads it, and
    /// initBehaviours does not reset it, so a bubble turned into sludge keeps whatever value it
    /// had.
    /// </summary>
    int _sludgeCounter = 5;

    /// <summary>
    /// The particle produced by the init behaviour; it is replaced on each initBubble and torn down
    /// in destroyDelayer.
    /// </summary>
    GameObject _activeParticle;

    public void initBehaviours( int indexBubble, BubbleContext infoBubble ) {
        // _type must be set before setUpSprite, because setUpSprite checks getType for the Bats
        // offset.
        _type = ( BubbleTypes ) indexBubble;
        _color = infoBubble.color;

        setUpSprite( infoBubble.SpriteName );

        _counterTypes = infoBubble.types;

        _interactionBehaviour = infoBubble.interactionBehaviour;
        _fallingBehaviour = infoBubble.fallingBehaviour;
        _destroyBehaviour = infoBubble.destroyBehavoiur;

        _initBehaviour = infoBubble.initBehaviour;
        _destroyedNeighborsBehaviour = infoBubble.destroedNeighborsBehaviour;

        _contiguityBehaviour = infoBubble.contiguityBehaviour;

        _particleIdle = ParticleReferantial.getIdleParticle( infoBubble.particleIdle );
        _particleDestroy = ParticleReferantial.getDestroyParticle( infoBubble.particleDestroy );
        _particleFalling = ParticleReferantial.getFallingParticle( infoBubble.particleFalling );

        // The previous particle is destroyed before initBubble overwrites the reference through
        // its out parameter; otherwise the old particle would stay in the scene with nothing
        // pointing to it.
        if( _activeParticle != null ) {
            Destroy( _activeParticle );
        }

        initBubble();
    }

    /// <summary>
    /// The stored row and column feed getPositionInGrid and the row comparison in
    /// messageStrokeCompleted.
    /// </summary>
    public void initInGrid( BubblesGridController gridController, int numberString, int numberColumn, bool withAnimation = false ) {
        _gridController = gridController;

        _numberString = numberString;
        _numberColumn = numberColumn;

        BubblePosition.setBubbleInGrid( this, _numberString, _numberColumn, withAnimation );
    }

    public void initBubble() {
        _initBehaviour.init( this, out _activeParticle );
    }
    
    public List<Bubble> interaction() {
        return _interactionBehaviour.interaction( this, _gridController );
    }

    public void falling() {
        _fallingBehaviour.falling( this );
    }

    public void activeDestroyEffect( bool isActive ) {
        _destroyBehaviour.turnOnEffect( isActive );
    }

    public void destoy( float delay, BirdController birdController ) {
        _destroyBehaviour.destroy( this, delay, birdController );
    }

    public List<Bubble> contiguity( Bubble newBubble, GridScroller gridScroller, BirdController birdController, WinLoseController winLoseController ) {
        return _contiguityBehaviour.contiguity( this, newBubble, gridScroller, birdController, winLoseController );
    }

    public void messageStrokeCompleted( CounterTypes counterTypes, WinLoseController winLoseController ) {
        // Only sludge bubbles react; for them the counter runs 5, 4, 3 and so on, and the label
        // shows the strokes remaining.
        if( _type != BubbleTypes.Sludge ) return;

        // Once the counter has reached zero this block never runs again, so each sludge bubble
        // spreads at most once.
        if( _sludgeCounter > 0 ) {
            _sludgeCounter --;
            if( _sludgeCounter == 0 ) {
                label.enabled = false;

                List<Bubble> neighbors = _gridController.getNeighbors( this );

                // Candidates are neighbours with a higher row number that are not already sludge.
                List<Bubble> correctNeighbor = new List<Bubble>();
                foreach ( Bubble neighbor in neighbors ) {
                    if ( neighbor.getNumberString() > this.getNumberString() && neighbor.getType() != BubbleTypes.Sludge ) {
                        correctNeighbor.Add( neighbor );
                    }
                }

                List<Bubble> correctNeighbor2 = new List<Bubble>();
                // When the baby-barrier boost is bought, neighbours holding a prison are dropped,
                // so sludge cannot reach them.
                if( BoostController.boostIsBought( BoostInfo.Type.B_BABY_BARRIER ) ) {
                    foreach ( Bubble neighbor in correctNeighbor ) {
                        if ( !neighbor.containsType( CounterTypes.type.prison ) ) {
                            correctNeighbor2.Add( neighbor );
                        }
                    }
                } else {
                    correctNeighbor2 = correctNeighbor;
                }
                correctNeighbor = correctNeighbor2;

                correctNeighbor2 = new List<Bubble>();
                // Steel bubbles are never converted.
                foreach( Bubble neighbor in correctNeighbor ) {
                    if(neighbor.getType() != BubbleTypes.Steel) {
                        correctNeighbor2.Add( neighbor );
                    }
                }

                // Random.Range with int arguments excludes the upper bound, so index 0 or 1 is
                // removed and element 0 becomes one of the first two candidates at random. For
                // example, with candidates A, B and C, removing 0 leaves B first and removing 1
                // leaves A first.
                if( correctNeighbor2.Count > 1 ) {
                    correctNeighbor2.RemoveAt( Random.Range( 0, 2 ) );
                }

                if( correctNeighbor2.Count > 0 ) {
                    Bubble newBubble = correctNeighbor2[0];

                    // Sludging a bubble that holds a prison is reported to the win/lose controller
                    // before the conversion.
                    if ( newBubble.containsType( CounterTypes.type.prison ) ) {
                        winLoseController.sludgedBaby();
                    }

                    // Converts the chosen neighbour into a sludge bubble, updating the counters for
                    // both the old and new types.
                    BubbleCreator.changeBubble( newBubble, (int)BubbleTypes.Sludge, true, counterTypes );
                }

            } else {
                // Before zero, only the label changes to show the strokes left, for example 4
                // after the first stroke.
                label.text = _sludgeCounter.ToString();
            }
        }
    }

    public void destoyedNeighborsReaction( List<Bubble> destooyedNeighbors, CounterTypes counterTypes ) {
        _destroyedNeighborsBehaviour.neighborsDestroyed( this, destooyedNeighbors, counterTypes );
    }

    /// <summary>
    /// Only the root, sprite and label objects are moved to the new layer; any other children keep
    /// their layer.
    /// </summary>
    public void changeLayer( string newLayer ) {
        gameObject.layer = LayerMask.NameToLayer( newLayer );
        sprite.gameObject.layer = LayerMask.NameToLayer( newLayer );
        label.gameObject.layer = LayerMask.NameToLayer( newLayer );
    }

    /// <summary>
    /// Returns at once; the work runs in destroyDelayer over later frames.
    /// </summary>
    public void simpleDestroy( float destroyDelay = 0, bool withParticle = true, bool fallingDestroy = false, bool inQueue = false ) {
        StartCoroutine( destroyDelayer( destroyDelay, withParticle, fallingDestroy, inQueue ) );
    }

    System.Collections.IEnumerator destroyDelayer( float delay, bool withParticle, bool fallingDestroy, bool inQueue ) {
        // A zero delay skips the wait, so everything up to deactivation happens in the same frame
        // as the call.
        if ( delay != 0 ) {
            yield return new WaitForSeconds( delay );
        }

        // Particles are spawned only for bubbles whose sprite is visible. Falling bubbles use the
        // falling particle under the shared falling parent; others use the destroy particle at
        // their grid position under the grid controller.
        if ( withParticle && sprite.isVisible ) {
            if ( fallingDestroy ) {
                ParticleCreator.runtime.createParticle( _particleFalling, GameObjectStorages.runtime.FallingBubblesParent, transform, 0.0f );
            } else {
                ParticleCreator.runtime.createParticle( _particleDestroy, _gridController.transform, getPositionInGrid(), 0.0f );
            }
        }
        
        // With inQueue set, sound, score, idle-particle teardown and prison release are all
        // skipped, and the bubble is only hidden and destroyed.
        if( !inQueue ) {
            SoundController.SoundPlay( "bubble_pop", false, true );

            // Visible bubbles show a floating 10-point score; hidden ones add the same 10 points
            // without any visual.
            if ( sprite.isVisible ) {
                ScoreCreator.runtime.createSimpleScore( 10, gameObject.layer, transform.parent, transform.localPosition );
            } else {
                ScoreController.runtime.addScore( 10 );
            }

            if ( _activeParticle != null ) {
                ParticleItem particleItem = _activeParticle.GetComponent<ParticleItem>();
                if ( particleItem == null ) {
                    Debug.LogError( "Particle Item not found!" );
                } else {
                    particleItem.destroy();
                }
            }

            _destroyBehaviour.releasePrison( this );
        }

        // Deactivating first takes the bubble out of view and play at once; the object itself is
        // destroyed 0.3 to 1 second later.
        gameObject.SetActive( false );

        Destroy( gameObject, Random.Range( 0.3f, 1f ) );
    }

    void setUpSprite( string name ) {
        sprite.spriteName = name;
        sprite.MakePixelPerfect();

        // Bats sprites are shifted 11 units down and drawn one depth above.
        if ( getType() == BubbleTypes.Bats ) {
            sprite.transform.localPosition = new Vector3( 0.0f, -11.0f, 0.0f );
            sprite.depth = sprite.depth + 1;
        }
    }

    /// <summary>
    /// Scans the whole array and returns true when any entry equals type.
    /// </summary>
    public bool containsType( CounterTypes.type type ) {
        bool result = false;

        CounterTypes.type[] types = getCounterTypes();
        foreach( CounterTypes.type t in types ) {
            if( t == type ) {
                result = true;
            }
        }

        return result;
    }

    public BubblesGridController getGridController() {
        return _gridController;
    }

    public void setGridController( BubblesGridController gridController ) {
        _gridController = gridController;
    }

    public int getNumberString() {
        return _numberString;
    }
    public int getNumberColumn() {
        return _numberColumn;
    }

    /// <summary>
    /// Derived from row and column rather than from the transform, so it gives the target slot even
    /// while a position tween is still running.
    /// </summary>
    public Vector2 getPositionInGrid() {
        return BubblePosition.getPosition( _numberString, _numberColumn );
    }

    public ColorBubble getColor() {
        return _color;
    }

    public BubbleTypes getType() {
        return _type;
    }

    public void setDestroyGeneration( int generation ) {
        _destroyGeneration = generation;
    }

    public int getDestroyGeneration() {
        return _destroyGeneration;
    }

    public int enshrinedDistance {
        get {
            return _enshrinedDistance;
        }
        set {
            _enshrinedDistance = value;
        }
    }

    public CounterTypes.type[] getCounterTypes() {
        return _counterTypes;
    }

    public GameObject particleIdle {
        get {
            return _particleIdle;
        }
    }

    public GameObject particleDestroy {
        get {
            return _particleDestroy;
        }
        set {
            _particleDestroy = value;
        }
    }

    public GameObject particleFalling {
        get {
            return _particleFalling;
        }
    }
}

/*
 * A five-slot rotating selector for the level's boosts. Child WheelElements are ordered by name so
 * that list index equals slot, and slot 2 is the centre that grows and that clicks act on. Element
 * i shows _boosts[(i - 2 + count) % count], so the centre always shows _boosts[0]. Each boost tied
 * to a bubble kind stays visible only while the CounterTypes count for that kind is non-zero, and
 * FixedUpdate rescales elements, advances any rotation and redraws when visibility changes. A drag
 * picks a direction and starts rotation in 33-degree steps, each of which rotates both lists; a
 * click on an available centre boost opens the purchase popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.daltarix.madagascar.flurry;
using UnityEngine;

public class Wheel : MonoBehaviour {
    public IngameBoostPopup boostPopup;

    CounterTypes _counterTypes;

    TouchController _touchController;

    QueueBubbles _queueBubbles;

    BirdController _birdController;

    UndoController _undoController;

    /// <summary>
    /// Rotated together with _elements in checkElements, so _boosts[0] stays the boost under the
    /// centre slot.
    /// </summary>
    List<Boost> _boosts;
    /// <summary>
    /// Keyed by boost type, with true meaning usable. It has no EMPTY entry and stays null when the
    /// level has no boosts.
    /// </summary>
    Dictionary<BoostInfo.Type, bool> _boostsVisibility;

    List<WheelElement> _elements;

    /// <summary>
    /// Local slot positions for indexes 0 to 4; index 2 is the centre that updateScaleElements and
    /// checkElements measure against.
    /// </summary>
    Vector3[] _boostsPositions = new Vector3[] {
        new Vector3( -134.6f, -51.6f, 0 ),
        new Vector3( -141f, 30f, 0 ),
        new Vector3( -101f, 101f, 0 ),
        new Vector3( -30f, 141f, 0 ),
        new Vector3( 51.6f, 134.6f, 0 )
    };

    /// <summary>
    /// Degrees turned per FixedUpdate; OnDrag sets its sign, which is negative for clockwise.
    /// </summary>
    float RotationSpeed = 2.4f;

    bool _clockwise;
    /// <summary>
    /// Root z angle at which the current 33-degree step began.
    /// </summary>
    float _startDragRotation;

    Transform _root;
    bool _rotationEnabled;

    public void init( TouchController touchController, QueueBubbles queueBubbles, BirdController birdController , CounterTypes counterTypes, UndoController undoController ) {
        _counterTypes = counterTypes;

        _touchController = touchController;

        _queueBubbles = queueBubbles;
        _birdController = birdController;

        _undoController = undoController;

        enabled = true;

        setUpSetting();
    }

    public void active() {
        GetComponent<BoxCollider>().enabled = true;
    }

    void setUpSetting() {
        _elements = new List<WheelElement>();
        _elements.AddRange( transform.GetComponentsInChildren<WheelElement>() );

        // Ordering by GameObject name fixes which element sits at which slot index.
        _elements = _elements.OrderBy( a => a.gameObject.name ).ToList();
        _elements.ForEach( a => a.parent = this );

        _root = transform.FindChild( "root" );

        _boosts = new List<Boost>();
        _boosts.AddRange( GlobalDataKeeper.runtime.selectedLevel.staticInfo.boosts );
        List<Boost> deleteList = GlobalDataKeeper.runtime.selectedLevel.buyedBoosts;
        // Consumable entries are removed from the level's bought list; the decrement rechecks
        // index i after each removal so the next entry is not skipped.
        for (int i = 0; i < deleteList.Count; i++) {
            if (deleteList[i].isConsumable()) {
                GlobalDataKeeper.runtime.selectedLevel.buyedBoosts.RemoveAt(i);
                i--;
            }    
        }

        // With no boosts the wheel is hidden and setup stops, leaving _boostsVisibility null,
        // which checkBoostsVisibilities allows for.
        if ( _boosts.Count == 0 ) 
        {
            gameObject.SetActive(false);
            return;
        }
        _boostsVisibility = new Dictionary<BoostInfo.Type, bool>();
        // Every boost starts visible; a repeated type is logged and only its first occurrence is
        // registered.
        for( int i = 0; i < _boosts.Count; ++ i ) {
            if( _boostsVisibility.ContainsKey( _boosts[ i ].getType() ) ) {
				Debug.Log( "LEVEL XML not valid: " + _boosts[ i ].getType().ToString() + " dublication" );
            } else {
				_boostsVisibility.Add( _boosts[ i ].getType(), true );
            }
        }

        // This first redraw runs before fillingEmpty, while each boostInfo is still null, so every
        // element receives a boost before some are overwritten with empties.
        sortingBoostCollection( true );
        updateBoostCollection( true );

        fillingEmpty();
    }


    /// <summary>
    /// Does nothing unless firstSort is true.
    /// </summary>
    void sortingBoostCollection( bool firstSort = false ) {
        if( firstSort ) {
            // Moves B_ANTI_BATS to index 0 and B_UNDO to index 1; a lone B_UNDO stays at index 0.
            for( int i = 0, count = _boosts.Count; i < count; ++ i ) {
                Boost temp;
                if( _boosts[ i ].getType() == BoostInfo.Type.B_ANTI_BATS ) {
                    temp = _boosts[ i ];
                    _boosts[ i ] = _boosts[ 0 ];
                    _boosts[ 0 ] = temp;
                } else if( _boosts[ i ].getType() == BoostInfo.Type.B_UNDO && count > 1 ) {
                    temp = _boosts[ i ];
                    _boosts[ i ] = _boosts[ 1 ];
                    _boosts[ 1 ] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Redraws only when forced or when checkBoostsVisibilities reports a change; elements already
    /// set to EMPTY keep their empty look.
    /// </summary>
    void updateBoostCollection( bool forcibly = false ) {
        if( forcibly || checkBoostsVisibilities() ) {
            for ( int i = 0; i < _elements.Count; ++ i ) {
                if ( _elements[i].boostInfo != null && _elements[i].boostInfo.getType() == BoostInfo.Type.EMPTY ) {
                    continue;
                }
                // For example, with 3 boosts elements 0 to 4 map to indexes 1, 2, 0, 1, 2, and
                // with 4 boosts elements 0 and 4 both get index 2.
                Boost newInfo = _boosts[ ( i - 2 + _boosts.Count ) % _boosts.Count ];
                if( _elements[ i ].boostInfo != newInfo ) {
                    _elements[ i ].boostInfo = newInfo;
                }
                // Bought boosts are drawn grey with the bought marker and no lock; otherwise
                // visible boosts are white, and hidden ones are grey with the lock.
                if ( BoostController.boostIsBought( newInfo.getType() ) ) {
                    _elements[ i ].sprite_bought.gameObject.SetActive( true );
                    _elements[ i ].visual.color = Color.gray;
                    _elements[ i ].sprite_locked.gameObject.SetActive( false );
                } else {
                    _elements[ i ].sprite_bought.gameObject.SetActive( false );
                    if ( _boostsVisibility[ newInfo.getType() ] ) {
                        _elements[ i ].visual.color = Color.white;
                        _elements[ i ].sprite_locked.gameObject.SetActive( false );
                    } else {
                        _elements[ i ].visual.color = Color.gray;
                        _elements[ i ].sprite_locked.gameObject.SetActive( true );
                    }
                }
            }
        }
    }

    void fillingEmpty() {
        // Blanks out slots so that fewer than four boosts never repeat on the wheel: with 3 boosts
        // slots 1, 2 and 3 remain, with 2 boosts slots 2 and 3, and with 1 boost only the centre.
        if ( _boosts.Count <= 3 ) {
            if ( _boosts.Count == 3 ) {
                _elements[ 0 ].boostInfo = new BoostEmpty();
                _elements[ 4 ].boostInfo = new BoostEmpty();
            } else if( _boosts.Count == 1 ) {
                _elements[ 0 ].boostInfo = new BoostEmpty();
                _elements[ 1 ].boostInfo = new BoostEmpty();
                _elements[ 3 ].boostInfo = new BoostEmpty();
                _elements[ 4 ].boostInfo = new BoostEmpty();
            } else if( _boosts.Count == 2 ) {
                _elements[ 0 ].boostInfo = new BoostEmpty();
                _elements[ 1 ].boostInfo = new BoostEmpty();
                _elements[ 4 ].boostInfo = new BoostEmpty();
            }
        }
    }

    /// <summary>
    /// Recomputes visibility for the five boost types tied to the bat, stone, toxic, sludge and
    /// doom counts; other types keep their initial true. Returns true when any value flipped: for
    /// example, clearing the last bat makes B_ANTI_BATS false and forces a redraw with its lock
    /// shown.
    /// </summary>
    bool checkBoostsVisibilities() {
        bool activeUpdate = false;

        if( _boostsVisibility == null ) {
            return false;
        }

        bool temp;
        if ( _boostsVisibility.ContainsKey( BoostInfo.Type.B_ANTI_BATS ) ) {
            temp = _boostsVisibility[ BoostInfo.Type.B_ANTI_BATS ];

            _boostsVisibility[ BoostInfo.Type.B_ANTI_BATS ] = _counterTypes.getCount( CounterTypes.type.bat ) != 0;
            if ( temp != _boostsVisibility[ BoostInfo.Type.B_ANTI_BATS ] ) {
                activeUpdate = true;
            }
        }
        if ( _boostsVisibility.ContainsKey( BoostInfo.Type.B_BREAK_STONE ) ) {
            temp = _boostsVisibility[ BoostInfo.Type.B_BREAK_STONE ];
            _boostsVisibility[ BoostInfo.Type.B_BREAK_STONE ] = _counterTypes.getCount( CounterTypes.type.stone ) != 0;
            if ( temp != _boostsVisibility[ BoostInfo.Type.B_BREAK_STONE ] ) {
                activeUpdate = true;
            }
        }


        if ( _boostsVisibility.ContainsKey( BoostInfo.Type.B_ANTITOXIN ) ) {
            temp = _boostsVisibility[ BoostInfo.Type.B_ANTITOXIN ];
            _boostsVisibility[ BoostInfo.Type.B_ANTITOXIN ] = _counterTypes.getCount( CounterTypes.type.toxic ) != 0;
            if ( temp != _boostsVisibility[ BoostInfo.Type.B_ANTITOXIN ] ) {
                activeUpdate = true;
            }
        }
        if ( _boostsVisibility.ContainsKey( BoostInfo.Type.B_BABY_BARRIER ) ) {
            temp = _boostsVisibility[ BoostInfo.Type.B_BABY_BARRIER ];
            _boostsVisibility[ BoostInfo.Type.B_BABY_BARRIER ] = _counterTypes.getCount( CounterTypes.type.sludge ) != 0;
            if ( temp != _boostsVisibility[ BoostInfo.Type.B_BABY_BARRIER ] ) {
                activeUpdate = true;
            }
        }
        if ( _boostsVisibility.ContainsKey( BoostInfo.Type.B_DOOM_PROOF ) ) {
            temp = _boostsVisibility[ BoostInfo.Type.B_DOOM_PROOF ];
            _boostsVisibility[ BoostInfo.Type.B_DOOM_PROOF ] = _counterTypes.getCount( CounterTypes.type.doom ) != 0;
            if ( temp != _boostsVisibility[ BoostInfo.Type.B_DOOM_PROOF ] ) {
                activeUpdate = true;
            }
        }

        return activeUpdate;
    }

    void FixedUpdate() {
        updateScaleElements();

        // When not playing, elements are snapped to their slot positions instead of rotating.
        if ( Application.isPlaying ) {
            if( _rotationEnabled ) {
                tryRotate( RotationSpeed );
            }
        } else {
            _elements[ 0 ].transform.localPosition = _boostsPositions[ 0 ];
            _elements[ 1 ].transform.localPosition = _boostsPositions[ 1 ];
            _elements[ 2 ].transform.localPosition = _boostsPositions[ 2 ];
            _elements[ 3 ].transform.localPosition = _boostsPositions[ 3 ];
            _elements[ 4 ].transform.localPosition = _boostsPositions[ 4 ];
        }

        // Called every step, but it redraws only after a visibility change.
        updateBoostCollection();
    }

    /// <summary>
    /// Turns the root by rotDelta degrees per step until checkElements ends the rotation.
    /// </summary>
    void tryRotate(float rotDelta) {
        if ( checkElements( rotDelta ) ) {
            _root.Rotate( new Vector3( 0, 0,  rotDelta ) );
        } else {
            _rotationEnabled = false;
        }
    }

    bool checkElements( float rotDelta) {
        // With no visible boost there is nothing to land on, so rotation stops at once.
        if( !_boostsVisibility.Values.Any( a => a ) ) {
            return false;
        }

        float localRot = _root.transform.localRotation.eulerAngles.z;
        // Target angle of this step, wrapped to 0..360. For example, start 350 counter-clockwise
        // gives (350 + 33 + 360) % 360 = 23, and start 10 clockwise gives 337.
        float roundRot = ( _startDragRotation + ( 33 * ( _clockwise ? -1 : 1 ) ) + 360 ) % 360;
        
        float rotDeltaDiff = Mathf.Abs( roundRot - localRot );
        // At 2.4 degrees per step the root passes within 2 degrees of the target, and it is then
        // snapped exactly onto it.
        if ( rotDeltaDiff < 2 ) {
            _root.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, roundRot ) );

            // Clockwise, the element leaving slot 4 moves to slot 0's world position and to the
            // front of the list, and the last boost moves to the front; counter-clockwise does the
            // reverse. This keeps element indexes matching slots and the centre mapping valid.
            if( _clockwise ) {
                _elements[ 4 ].transform.position = ( _boostsPositions[ 0 ] * _root.lossyScale.x ) + _root.transform.position;
                _elements.Insert( 0, _elements[ 4 ] );
                _elements.RemoveAt( 5 );

                _boosts.Insert( 0, _boosts[ _boosts.Count - 1 ] );
                _boosts.RemoveAt( _boosts.Count - 1 );
            } else {
                _elements[ 0 ].transform.position = ( _boostsPositions[ 4 ] * _root.lossyScale.x ) + _root.transform.position;
                _elements.Add( _elements[ 0 ] );
                _elements.RemoveAt( 0 );

                _boosts.Add( _boosts[ 0 ] );
                _boosts.RemoveAt( 0 );
            }

            // With 4 boosts both end slots map to the same boost, so the wrapped-around end copies
            // the other end's boost and look.
            if ( _boosts.Count == 4 && _elements[ 4 ].boostInfo.getType() != _elements[ 0 ].boostInfo.getType() ) {
                if ( _clockwise ) {
                    _elements[ 0 ].boostInfo = _elements[ 4 ].boostInfo;
                    _elements[ 0 ].visual.color = _elements[ 4 ].visual.color;
                    _elements[ 0 ].sprite_locked.gameObject.SetActive( _elements[ 4 ].sprite_locked.gameObject.activeSelf );
                    _elements[ 0 ].sprite_bought.gameObject.SetActive( _elements[ 4 ].sprite_bought.gameObject.activeSelf );
                } else {
                    _elements[ 4 ].boostInfo = _elements[ 0 ].boostInfo;
                    _elements[ 4 ].visual.color = _elements[ 0 ].visual.color;
                    _elements[ 4 ].sprite_locked.gameObject.SetActive( _elements[ 0 ].sprite_locked.gameObject.activeSelf );
                    _elements[ 4 ].sprite_bought.gameObject.SetActive( _elements[ 0 ].sprite_bought.gameObject.activeSelf );
                }
            }
            updateBoostCollection( true );

            // If the centre now shows a locked boost, the next step starts from this angle, so the
            // wheel skips past it; otherwise rotation stops here.
            if( _elements[ 2 ].sprite_locked.gameObject.activeSelf ) {
                _startDragRotation = roundRot;
                return true;
            } else {
                return false;
            }
        } else {
            return true;
        }
    }

    public void OnDrag(Vector2 delta) {
        // Ignored with a single boost or while a step is running.
        if( _boosts.Count == 1 || _rotationEnabled ) return;

        // Projects the drag direction onto the diagonal (sin 45, cos 45). For example, delta (3,
        // 1) normalises to about (0.95, 0.32) and gives about 0.89, which is positive, so the
        // wheel turns clockwise with RotationSpeed -2.4. Mathf.Sign returns 1 for zero, so a zero
        // projection counts as clockwise.
        float sinAngle = ( delta.normalized.x * Mathf.Sin( Mathf.PI / 4 ) ) + ( delta.normalized.y * Mathf.Cos( Mathf.PI / 4 ) );

        _clockwise = ( Mathf.Sign( sinAngle ) < 0 ) ? false : true;

        // Drags of 2.5 or less set the direction but do not start rotation.
        if ( delta.magnitude > 2.5f ) {
            RotationSpeed = Mathf.Abs( RotationSpeed ) * -Mathf.Sign( sinAngle );

            // The turn is refused when the slots that would move into the centre hold only empty
            // or locked boosts. With 3 boosts these are slots 3 and 4 counter-clockwise, or 0 and
            // 1 clockwise; with 2 boosts only slot 3 or slot 1 is checked.
            if( _boosts.Count == 3 ) {
                if ( !_clockwise && elementLockOrEmpty( _elements[ 3 ] ) && elementLockOrEmpty( _elements[ 4 ] ) ) {
                    _rotationEnabled = false;
                    return;
                } else if ( _clockwise && elementLockOrEmpty( _elements[ 0 ] ) && elementLockOrEmpty( _elements[ 1 ] ) ) {
                    _rotationEnabled = false;
                    return;
                }
            }

            if( _boosts.Count == 2 ) {
                if ( !_clockwise && elementLockOrEmpty( _elements[ 3 ] ) || _clockwise && elementLockOrEmpty( _elements[ 1 ] ) ) {
                    _rotationEnabled = false;
                    return;
                }
            }
                
            _startDragRotation = _root.transform.localRotation.eulerAngles.z;
            _rotationEnabled = true;        
        }
    }

    bool elementLockOrEmpty( WheelElement element ) {
        // The EMPTY test comes first, so the dictionary, which has no EMPTY key, is not queried
        // for empty elements.
        return element.boostInfo.getType() == BoostInfo.Type.EMPTY || !_boostsVisibility[ element.boostInfo.getType() ];
    }

    void updateScaleElements() {
        foreach ( WheelElement element in _elements ) {
            // Distance from the centre slot in root-local units. Within 70, the scale grows
            // linearly from 0.55 to 1 and the icon and lock shift up to (5, -5); for example,
            // distance 35 gives delta 0.5, scale 0.775 and offset (2.5, -2.5).
            Vector3 offset = ( element.transform.position - _root.transform.position ) / _root.lossyScale.x;
            float magnitude2 = Vector3.Distance( offset, _boostsPositions[ 2 ] );
            if ( magnitude2 < 70 ) {
                float delta = 1 - ( magnitude2 / 70 );
               
                element.transform.localScale = Vector3.one * ( 0.55f + ( ( 1 - 0.55f ) * delta ) );
                element.visual.transform.localPosition = new Vector3( 5 * delta, -5 * delta, 0 );
                element.sprite_locked.transform.localPosition = new Vector3( 5 * delta, -5 * delta, 0 );
            } else {
                element.transform.localScale = Vector3.one * 0.55f;
                element.visual.transform.localPosition = Vector3.zero;
                element.sprite_locked.transform.localPosition = Vector3.zero;
            }
        }
    }

    void OnClick() {
        if ( _rotationEnabled ) return;

        // Only the centre element responds. A locked, unbought boost, or Undo with nothing to
        // undo, plays the negative sound; an available unbought boost opens the popup; an already
        // bought boost does nothing.
        if( !_boostsVisibility[ _elements[ 2 ].boostInfo.getType() ] && !BoostController.boostIsBought( _elements[ 2 ].boostInfo.getType() )) {
            SoundController.SoundPlay( "negative", false, false );
        } else {
            if ( _elements[ 2 ].boostInfo.getType() == BoostInfo.Type.B_UNDO && _undoController.isEmpty() ) {
                SoundController.SoundPlay( "negative", false, false );
                return;
            }

            if( !BoostController.boostIsBought( _elements[ 2 ].boostInfo.getType() ) ) {                
                SoundController.SoundPlay( "menu_button", false, false );
                openBoostPopup( _elements[ 2 ].boostInfo, _elements[ 2 ].visual.spriteName );
            }
        }
    }

    public void openBoostPopup( Boost boost, string spriteName ) {
        // Passes this wheel to the popup, together with the sprite name to show.
        boostPopup.init( boost, _touchController, spriteName, this );
    }

    public void onBuyBoost( Boost boost ) {
        int index = (int)boost.getType();

        bool success;        
        // The boost type's enum value is passed as the index, and success reports whether the
        // boost was applied.
        BoostController.addBoost( index, out success, _queueBubbles, _birdController, _undoController );

        // The purchase is reported to Flurry with GameScreen as the source, whatever the value of
        // success.
        FlurryHandler.Instance.BuyBoost( boost.getType(), "GameScreen" );

        if(success) {            
            // Only the first element showing this type is marked here; with 4 boosts the other end
            // slot gets its bought look at a later updateBoostCollection.
            int elementIndex = _elements.FindIndex( a => a.boostInfo.getType() == boost.getType() );

            _elements[ elementIndex ].sprite_bought.gameObject.SetActive(true);
            _elements[ elementIndex ].visual.color = Color.gray;
        }
    }
}

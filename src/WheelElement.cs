/*
 * One slot of the boost wheel: assigning a boost sets its icon, and an empty icon name hides the
 * icon and both markers. Resetting world rotation every FixedUpdate keeps the icon upright while
 * the wheel root turns.
 */
using UnityEngine;

public class WheelElement : MonoBehaviour {
    public Wheel parent;
    public UISprite visual;

    public UISprite sprite_locked;
    public UISprite sprite_bought;

    Boost _boostInfo;
    public Boost boostInfo {
        get {
            return _boostInfo;
        }
        set {
            _boostInfo = value;
            string spriteName = value.getSpriteNameOnWheel();
            if( spriteName == string.Empty ) {
                visual.gameObject.SetActive( false );
                sprite_locked.gameObject.SetActive( false );
                sprite_bought.gameObject.SetActive( false );
            } else {
                // When an icon is shown, the lock and bought markers are left for the caller to
                // set.
                visual.spriteName = spriteName;
				visual.gameObject.SetActive( true );
            }
        }
    }

    void FixedUpdate() {
        transform.rotation = Quaternion.identity;
    }    
}

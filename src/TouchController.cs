/*
 * Turns presses on this object's collider into aiming and shooting calls on LemurController.
 * OnPress records whether a press began on the object; on release over the collider, it shoots at
 * the pointer. While the button is held, FixedUpdate keeps sending the pointer position for
 * aiming. It cancels aiming when the press began elsewhere or the pointer leaves the collider.
 */
using UnityEngine;

public class TouchController : MonoBehaviour 
{
    public LemurController lemurController;
    public Camera camera;

    private BoxCollider2D _collider2d;

    private bool _pressInCollider = false;

    void Awake()
    {
        Input.simulateMouseWithTouches = true;
        // Shrinks the area's Y scale by the ad height and raises it by half that amount; for
        // example, an ad height of 100 takes 100 off the scale and moves the area up 50.
        transform.localScale -= new Vector3(0, AdController.getHeight(), 0);
        transform.localPosition += new Vector3(0, AdController.getHeight() / 2f, 0);
    }

    void OnPress(bool press)
    {
        if (press)
            _pressInCollider = true;
        else
        {
            _pressInCollider = false;

            RaycastHit hit;
            // Input.mousePosition also reports touches because Awake sets
            // simulateMouseWithTouches.
            if (collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                lemurController.ShootBubble((int)Input.mousePosition.x, (int)Input.mousePosition.y);
        }
    }

	void FixedUpdate ()
    {
        if (Input.GetMouseButton(0))
        {
            if (!_pressInCollider)
            {
                lemurController.Aiming(0, 0, false);
                return;
            }

            RaycastHit hit;
            if (collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                lemurController.Aiming((int)Input.mousePosition.x, (int)Input.mousePosition.y, true);
            else
                lemurController.Aiming(0, 0, false);
        }
	}
}

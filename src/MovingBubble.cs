/*
 * Moves the bubble the player shoots. createMovingBubble builds it, init sets a constant-speed
 * velocity toward the target point, and startMoving switches it to flight mode. FixedUpdate then
 * moves it and mirrors it back inside at the side borders. When it touches a grid bubble or the
 * roof, it disables itself and hands over to the grid controller's addMovingBubble. init must run
 * before startMoving, because startMoving uses _collider and _speed.
 */
using UnityEngine;

public class MovingBubble : MonoBehaviour {
	#region Variables
	private const float SpeedMoving = 18;

	public Bubble bubble {
		get {
			if(_bubble == null) {
				_bubble = GetComponent<Bubble>();
			}
			return _bubble;
		}
	}

	private Bubble _bubble;

	private Vector3 _speed;
	private bool moving;
	private SphereCollider _collider;
	#endregion Variables

	/// <summary>
	/// Scales the vector from AimingPoint to (x, y) to a length of SpeedMoving. Example: aiming
	/// point (0,0) and target (3,4) give length 5, scale 3.6, velocity (10.8, 14.4). A target equal
	/// to the aiming point gives a zero length and a scale that is not finite.
	/// </summary>
	public void init(int x, int y) {
		float distX = x - GameScreenConsts.AimingPoint.x;
		float distY = y - GameScreenConsts.AimingPoint.y;

		float scale = SpeedMoving / (float)System.Math.Sqrt(distX * distX + distY * distY);

		distX *= scale;
		distY *= scale;

		_speed = new Vector3(distX, distY, 0);

		_collider = gameObject.GetComponent<SphereCollider>();
	}

	public void startMoving() {
		gameObject.AddComponent<UIPanel>();

        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		rb.useGravity = false;
		rb.isKinematic = true;

		_collider.radius = GameScreenConsts.MovingBubbleColliderRadius * bubble.sprite.transform.localScale.x;
		// Moves the smaller flight collider forward along the direction of travel, by the bubble
		// diameter times the difference between the two radius constants.
		_collider.center = _speed.normalized * GameScreenConsts.DiameterBubble * (GameScreenConsts.BubbleColliderRadius - GameScreenConsts.MovingBubbleColliderRadius);

		bubble.sprite.depth = NGUIDepthConsts.MovingBubble;
		bubble.changeLayer("MovingBubble");
		transform.localPosition -= new Vector3(0, 0, 5);

		moving = true;

		GoalsController.runtime.shootBubble();
	}

	public static MovingBubble createMovingBubble(BubbleCreator bubbleCreator, BubblesGridController gridController, int indexBubble, Vector3 localPosition) {
		// Rescales from the lemur's scale to the grid's scale.
		GameObject someBubble = bubbleCreator.createBubble(indexBubble, "Default", false, null).gameObject;
		someBubble.transform.localScale *= GameScreenConsts.ScaleBubbleGrid / GameScreenConsts.ScaleLemur;
		someBubble.transform.localPosition = localPosition;
		someBubble.GetComponent<Bubble>().sprite.depth = NGUIDepthConsts.BubbleInHand;
		someBubble.GetComponent<Bubble>().setGridController(gridController);
		return someBubble.AddComponent<MovingBubble>();
	}

	private void FixedUpdate() {
		if(!moving || !enabled) {
			return;
		}

		transform.position += _speed * Time.fixedDeltaTime;

		float leftBorder = -GameScreenConsts.WidthGameFieldPhysic / 2;
		float rightBorder = -leftBorder;

		// Bounces only while past a border and still moving outward, so one overshoot causes one
		// bounce.
		if((transform.localPosition.x < leftBorder && _speed.x < 0) ||
		   (transform.localPosition.x > rightBorder && _speed.x > 0)) {

			// Mirrors the overshoot back inside: x becomes sign × (2 × border − |x|). Example:
			// with border 5, x 5.4 becomes 4.6 and x -5.4 becomes -4.6.
			transform.localPosition = new Vector3(rightBorder * System.Math.Sign(transform.localPosition.x) + System.Math.Sign(transform.localPosition.x) * (rightBorder - System.Math.Abs(transform.localPosition.x)), transform.localPosition.y, transform.localPosition.z);
			_speed.x *= -1;
			// Flips the collider offset so it stays ahead of the new direction.
			_collider.center = new Vector3(-_collider.center.x, _collider.center.y, _collider.center.z);

			Vector3 posParticle = new Vector3(
				System.Math.Sign(transform.localPosition.x) * (rightBorder + GameScreenConsts.DiameterBubble / 3), transform.localPosition.y, transform.localPosition.z);

			GameObject particle = ParticleCreator.runtime.createParticle(
				ParticleReferantial.getOtherParticle("hit"), transform.parent, posParticle);

			// Uses the direction after the bounce: a bubble leaving the left wall gets 180 on the
			// first axis, and one leaving the right wall gets 0.
			particle.transform.localRotation = Quaternion.Euler(90 + 90 * (_speed.x > 0 ? 1 : -1), 90, 90);

			GoalsController.runtime.bounceBubble();
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(!enabled) {
			return;
		}

		// A grid-bubble hit uses the controller of the bubble that was hit. A roof hit uses this
		// bubble's own controller, set in createMovingBubble, and passes null as the contact.
		if(other.gameObject.layer == LayerMask.NameToLayer("Bubble")) {
			enabled = false;
			Bubble bubble = other.gameObject.GetComponent<Bubble>();
			BubblesGridController gridController = bubble.getGridController();
			gridController.addMovingBubble(this, bubble);
		} else if(other.gameObject.layer == LayerMask.NameToLayer("Roof")) {
			enabled = false;
			Bubble bubble = gameObject.GetComponent<Bubble>();
			BubblesGridController gridController = bubble.getGridController();
			gridController.addMovingBubble(this, null);
		}
	}
}

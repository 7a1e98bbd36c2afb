/*
 * Moves a bubble that has dropped off the grid. After a random 0.1 to 0.3 s delay it is moved
 * under the falling parent, and FixedUpdate then moves it by hand: it drifts in a random sideways
 * direction, turns back at the side walls, and is destroyed when it enters the FallingDestroyer
 * layer. The Rigidbody is kinematic, so physics never moves it, but trigger events still arrive.
 */
using UnityEngine;

public class FallingBubble : MonoBehaviour {

	#region Variables
	public Bubble bubble {
		get {
			if(_bubble == null) {
				_bubble = GetComponent<Bubble>();
			}
			return _bubble;
		}
	}

	private Bubble _bubble;

	private float _forceX;
	private float _forceY;
	private Vector3 _speed = Vector3.zero;
	private float course;
	#endregion Variables

	private void Start() {
		float timeForDelay = Random.Range(0.1f, 0.3f);
		// Invoke finds the method by its string name, so renaming startFalling silently stops the
		// fall. Until that call runs, _forceX, _forceY and _speed are zero, so FixedUpdate leaves
		// the bubble where it is.
		Invoke("startFalling", timeForDelay);
	}

	private void startFalling() {
		transform.parent = GameObjectStorages.runtime.FallingBubblesParent;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		bubble.changeLayer("Falling");
		bubble.sprite.ParentHasChanged();
		bubble.label.ParentHasChanged();
		bubble.sprite.depth = NGUIDepthConsts.FallingBubble;

		if(Random.Range(0, 2) == 0) {
			course = -1;
		} else {
			course = 1;
		}

        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		if(rb == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}

		rb.useGravity = false;
		rb.isKinematic = true;
		_forceX = Random.Range(0.9f, 1.1f);
		_forceY = Random.Range(2.3f, 2.38f);

		// Example: _forceX 1.0 and _forceY 2.35 give an initial step of (0.07, -0.1645) per fixed
		// update.
		_speed = new Vector3(_forceX, -_forceY, 0) * 0.07f;
	}

	private void FixedUpdate() {
		transform.position += new Vector3(_speed.x * course, _speed.y, 0);
		// Each fixed step adds _forceX to the sideways speed and _forceY squared to the downward
		// speed. The sideways part is multiplied by course only when the position moves.
		_speed += new Vector3(_forceX, -_forceY * _forceY, 0) * Time.fixedDeltaTime * 0.01f;
	}

	private void OnTriggerEnter(Collider other) {
		if(!enabled) {
			return;
		}

		if(other.gameObject.layer == LayerMask.NameToLayer("Walls")) {
			// Turns back only when moving toward the wall that was touched, so a bubble already
			// heading away keeps its direction.
			if((other.gameObject.name == "leftWallsCollider" && course < 0) || (other.gameObject.name == "rightWallsCollider" && course > 0)) {
				course *= -1;
			}
		} else if(other.gameObject.layer == LayerMask.NameToLayer("FallingDestroyer")) {
			gameObject.GetComponent<Bubble>().simpleDestroy(Random.Range(0f, 0.3f), true, true, false);
		}
	}
}

/*
 * Throws a bubble upward in a random arc and then pops it for points. The pop happens when its
 * lifetime ends, or when it touches the FallingDestroyer trigger while falling. Each pop spawns a
 * falling particle and a score label and plays a pop sound. init sets the score tier and starts
 * the lifetime timer. enabled also marks the bubble as already popped, so the two pop paths cannot
 * both run destroy.
 */
using System.Collections;
using UnityEngine;

public class FireworkBubble : MonoBehaviour {

	#region Variables
	private float _course;
	private float _forceX;
	private float _forceY;
	private Vector3 _speed;

	private bool forDestroy;

	private Bubble _bubble;
	private int _score;
	#endregion Variables

	private void Awake() {
        // Needs a Rigidbody to be on the object already; it is made kinematic so only FixedUpdate
        // moves the bubble.
        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		rb.useGravity = false;
		rb.isKinematic = true;

		_course = 1;
		_forceY = 36f;
		// A negative value is folded into _course so that _speed.x stays non-negative. Example: -5
		// gives _course -1 and a sideways speed of 5. The range leans toward moving right.
		float forceX = Random.Range(-8f, 30f);

		if(forceX < 0) {
			_course *= -1;
			forceX *= -1;
		}

		float forceY = Random.Range(36f, 49f);

		_speed = new Vector3(forceX, forceY, 0);

		_bubble = GetComponent<Bubble>();
	}

	/// <summary>
	/// index 0 to 2 scores 350, 3 to 5 scores 450, and 6 or more scores 550. A negative index falls
	/// into the 350 tier.
	/// </summary>
	public void init(float lifeTime, int index) {
		if(index < 3) {
			_score = 350;
		} else if(index < 6) {
			_score = 450;
		} else {
			_score = 550;
		}

		StartCoroutine(destroyWithDelay(lifeTime));
	}

	private IEnumerator destroyWithDelay(float lifeTime) {
		yield return new WaitForSeconds(lifeTime);

		if(enabled) {
			enabled = false;
			destroy();
		}

	}

	private void destroy() {

		ParticleCreator.runtime.createParticle(
			_bubble.particleFalling, GameObjectStorages.runtime.FallingBubblesParent, transform, 0);
		ScoreCreator.runtime.createSimpleScore(_score, gameObject.layer, transform.parent, transform.localPosition);
		SoundController.SoundPlay("bubble_pop", false, false);
		Destroy(gameObject);
	}

	private void FixedUpdate() {
		transform.localPosition += new Vector3(_speed.x * _course, _speed.y, 0);
		// Takes 36 × fixedDeltaTime off the upward step each update. With a 0.02 s step that is
		// 0.72 per update, so a launch speed of 36 stops rising after about 50 updates.
		_speed -= new Vector3(0, _forceY, 0) * Time.fixedDeltaTime;

		// The flag is set once the bubble starts falling, so the destroyer trigger is ignored on
		// the way up.
		if(!forDestroy && _speed.y < 0) {
			forDestroy = true;
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(!enabled) {
			return;
		}

		if(other.gameObject.layer == LayerMask.NameToLayer("Walls")) {
			if((other.gameObject.name == "leftWallsCollider" && _course < 0) || (other.gameObject.name == "rightWallsCollider" && _course > 0)) {
				_course *= -1;
			}
		}

		if(forDestroy && other.gameObject.layer == LayerMask.NameToLayer("FallingDestroyer")) {
			enabled = false;
			destroy();
		}
	}
}

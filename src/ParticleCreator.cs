/*
 * Spawns particle effects from a pool through a singleton that is created on first use. The first
 * read of runtime builds a holder GameObject with this component and a ParticlePool, then stocks
 * the pool. Each spawn takes an instance from the pool, puts it under the given parent shifted by
 * ParticleIndent, plays its particle systems and hands it to its ParticleItem, which pushes it
 * back after its lifetime. The delayed versions run as coroutines on the holder.
 */
using System.Collections;
using UnityEngine;

public class ParticleCreator : MonoBehaviour {
	#region Variables
	/// <summary>
	/// Added to every requested position, shifting each particle 10 units along -z in its parent's
	/// space.
	/// </summary>
	private static readonly Vector3 ParticleIndent = new Vector3(0, 0, -10);

	private static ParticleCreator _runtime;

	public static ParticleCreator runtime {
		get {
			if(_runtime == null) {
				GameObject holder = new GameObject();
				_runtime = holder.AddComponent<ParticleCreator>();
				_particlePool = holder.AddComponent<ParticlePool>();
				_particlePool.init();
				holder.name = _runtime.GetType().ToString();
			}
			return _runtime;
		}
	}

	private static ParticlePool _particlePool;
	#endregion Variables

	public void init() {
	}

	/// <summary>
	/// A null prefab spawns nothing and returns null.
	/// </summary>
	public GameObject createParticle(GameObject patricle, Transform parent, Vector3 position) {
		if(patricle == null) {
			return null;
		}

		return create(patricle, parent, position);
	}

	public void createParticle(GameObject patricle, Transform parent, Vector3 position, float delay) {
		if(patricle == null) {
			return;
		}

		StartCoroutine(createWithDelay(patricle, parent, position, delay));
	}

	/// <summary>
	/// With a delay of 0 the coroutine body runs inside StartCoroutine. The transform's position is
	/// therefore read before the caller continues, even if the caller destroys the object straight
	/// after.
	/// </summary>
	public void createParticle(GameObject patricle, Transform parent, Transform transformPosition, float delay = 0) {
		if(patricle == null) {
			return;
		}

		StartCoroutine(createWithDelay(patricle, parent, transformPosition, delay));
	}

	private IEnumerator createWithDelay(GameObject patricle, Transform parent, Transform transformPosition, float delay) {
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}

		// Unity's == treats a destroyed Transform as null, so a transform destroyed during the
		// delay spawns nothing.
		if(transformPosition != null) {
			create(patricle, parent, transformPosition.localPosition);
		}
	}

	private IEnumerator createWithDelay(GameObject patricle, Transform parent, Vector3 position, float delay) {
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}

		create(patricle, parent, position);
	}

	private GameObject create(GameObject patricle, Transform parent, Vector3 position) {
		GameObject particle = _particlePool.Pop(patricle);

		// Setting transform.parent keeps the world transform and changes localScale. Restoring
		// localScale afterwards keeps the prefab's own scale under the new parent.
		Vector3 localScale = particle.transform.localScale;

		particle.transform.parent = parent;
		particle.transform.localScale = localScale;
		particle.transform.localPosition = position + ParticleIndent;
		particle.SetActive(true);

		ParticleSystem particleSystem = particle.GetComponent<ParticleSystem>();

		// Play(true) on a root system also plays its children. Without a root system, each child
		// system is played on its own.
		if(particleSystem != null) {
			particleSystem.Play(true);
		} else {
			ParticleSystem[] particleSystems = particle.GetComponentsInChildren<ParticleSystem>();

			foreach(var system in particleSystems) {
				system.Play();
			}
		}

		// Without a ParticleItem, the error is logged and the instance never goes back to the
		// pool.
		ParticleItem particleItem = particle.GetComponent<ParticleItem>();

		if(particleItem == null) {
			Debug.LogError("Particle Item not found!");
		} else {
			particleItem.init(patricle, _particlePool);
		}

		return particle;
	}
}

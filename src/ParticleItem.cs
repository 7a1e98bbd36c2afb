/*
 * Sends a spawned particle back to its pool, filed under the prefab it came from, timeLife seconds
 * after init; a timeLife of 0 or less leaves it active until destroy is called.
 */
using UnityEngine;

public class ParticleItem : MonoBehaviour {
	#region Variables
	public float timeLife;

	private ParticlePool _particlePool;
	private GameObject _type;
	#endregion Variables

	public void init(GameObject type, ParticlePool particlePool) {
		_type = type;
		_particlePool = particlePool;

		if(timeLife > 0) {
			Invoke("destroy", timeLife);
		}
	}

	public void destroy() {
		_particlePool.Push(_type, this.gameObject);
	}
}

/*
 * Holds inactive particle instances per prefab, keyed by the prefab reference. init creates a
 * fixed stock for each prefab from ParticleStorage. Pop takes the last free instance, or makes a
 * new inactive one when none is free. Push deactivates an instance and parks it under the pool
 * object. A popped instance belongs to the caller until it is pushed back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlePool : MonoBehaviour {

	private Dictionary<GameObject, List<GameObject>> freeParticles = new Dictionary<GameObject, List<GameObject>>();

	public void init() {
		GameObject[] particleKeys = new GameObject[] {
			ParticleStorage.runtime.DestroyLightning,
			ParticleStorage.runtime.DestroyIce,
			ParticleStorage.runtime.DestroyBubble,
			ParticleStorage.runtime.DestroyStoneBreaker,
			ParticleStorage.runtime.DestroyTnt,
			ParticleStorage.runtime.Hit,
			ParticleStorage.runtime.IdleBats,
			ParticleStorage.runtime.IdleDoom,
			ParticleStorage.runtime.IdleIce,
			ParticleStorage.runtime.IdlePrison
		};

		// Paired by index with particleKeys. If the lengths differ, an error is logged and only
		// the shorter length is used.
		int[] particleValuesInStock = new int[] {
			11,
			22,
			121,
			3,
			1,
			2,
			1,
			1,
			1,
			1
		};

		int minLength = Mathf.Min(particleKeys.Length, particleValuesInStock.Length);

		if(particleKeys.Length != particleValuesInStock.Length) {
			Debug.LogError("Not valide array lengthes");
		}

		for(int i = 0; i < minLength; i++) {
			GameObject key = particleKeys[i];

			// Dictionary.Add throws if a prefab appears twice in particleKeys, or if a storage
			// entry is null.
			freeParticles.Add(key, new List<GameObject>());

			for(int j = 0; j < particleValuesInStock[i]; j++) {
				GameObject instance = create(key);
				freeParticles[key].Add(instance);
			}
		}
	}

	public GameObject Pop(GameObject type) {
		if(freeParticles.ContainsKey(type) && freeParticles[type].Count > 0) {
			// Taking from the end means no elements are shifted on removal.
			int lastIndex = freeParticles[type].Count - 1;
			GameObject instance = freeParticles[type][lastIndex];

			freeParticles[type].RemoveAt(lastIndex);

			return instance;
		}

		// An unknown prefab or an empty stock gives a new inactive instance; it is not added to
		// the stock.
		return create(type);
	}

	public void Push(GameObject type, GameObject instance) {
		instance.SetActive(false);

		// Keeps the instance's scale across the change of parent, as create does.
		Vector3 localScale = instance.transform.localScale;

		instance.transform.parent = transform;
		instance.transform.localScale = localScale;
		instance.transform.localPosition = Vector3.zero;

		// Adds a list for prefabs that were not stocked in init, so the pool grows as they come
		// back.
		if(!freeParticles.ContainsKey(type)) {
			freeParticles.Add(type, new List<GameObject>());
		}

		freeParticles[type].Add(instance);
	}

	private GameObject create(GameObject patricle) {
		GameObject instance = Instantiate(patricle) as GameObject;
		Vector3 localScale = instance.transform.localScale;

		instance.transform.parent = gameObject.transform;
		instance.transform.localScale = localScale;
		instance.transform.localPosition = Vector3.zero;
		instance.SetActive(false);

		return instance;
	}
}

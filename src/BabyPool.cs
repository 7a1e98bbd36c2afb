/*
 * Keeps inactive baby objects under GameObjectStorages' FallingBabyParent for reuse. Pop takes the
 * most recently pushed object and builds a new instance when the list is empty, so init's count is
 * a starting size, not a cap. Push deactivates an object and parks it back in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BabyPool : MonoBehaviour
{
    private List<GameObject> freeBabies = new List<GameObject>();
    public void init(int count)
    {
        for (int i = 0; i < count; i++)
        {
            freeBabies.Add(createBaby());
        }
    }

    public GameObject Pop()
    {
        if (freeBabies.Count > 0)
        {
            int index = freeBabies.Count - 1;
            GameObject filo = freeBabies[index];
            freeBabies.RemoveAt(index);
            return filo;
        }

        return createBaby();
    }

    public void Push(GameObject go_baby)
    {
        go_baby.SetActive(false);
        // Assigning transform.parent preserves world scale, so the local scale is saved first and
        // restored after the move; createBaby does the same.
        Vector3 scale = go_baby.transform.localScale;

        go_baby.transform.parent = GameObjectStorages.runtime.FallingBabyParent;
        go_baby.transform.localPosition = Vector3.zero;

        go_baby.transform.localScale = scale;
        freeBabies.Add(go_baby);
    }

    private GameObject createBaby()
    {
        GameObject child = Instantiate(PrefabsStorage.runtime.DefaultBaby) as GameObject;
        child.SetActive(false);
        Vector3 scale = child.transform.localScale;
        child.transform.parent = GameObjectStorages.runtime.FallingBabyParent;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = scale;
        return child;
    }
}

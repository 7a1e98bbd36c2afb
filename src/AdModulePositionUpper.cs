using UnityEngine;

public class AdModulePositionUpper : MonoBehaviour {

	// должен висеть на каждом объекте, который находится внутри GameObject и UIRoot, но на верхнем уровне относительно их
    void Start()
    {
        // Runs once at Start, so later changes to banner height are not reapplied.
        transform.localPosition += new Vector3(0, AdController.getHeight(), 0);
    }
}

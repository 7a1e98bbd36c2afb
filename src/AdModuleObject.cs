/*
 * Shows the ad when initialized and hides it when destroyed.
 */
using UnityEngine;

public class AdModuleObject : MonoBehaviour {
	
	public static void init()
	{
        AdController.Show();
    }
	
	void OnDestroy () 
	{
		AdController.Hide();
	}

}

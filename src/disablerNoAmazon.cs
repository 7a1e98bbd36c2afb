/*
 * Removes the whole GameObject when AmazonChecker reports Amazon, otherwise only this component.
 */
using UnityEngine;


public class disablerNoAmazon : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		AmazonChecker p31amz = AmazonChecker.getInstance();
		if(p31amz.isAmazon()){
			Destroy(this.gameObject);
		}else{
			Destroy(this);
		}

	}
}

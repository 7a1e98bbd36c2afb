/*
 * Shows one goal's text and, when completed, switches on its completion mark sprite.
 */
using UnityEngine;

public class GoalsItem : MonoBehaviour {
	public UILabel message;
    public UISprite complete;
    
    public void init(string text, bool isCompleted)
	{
		message.text = text;
        if(isCompleted)
            complete.gameObject.SetActive(true);
	}
}

using UnityEngine;

/// <summary>
/// Counts the label up from 0 to count in about 30 frames.
/// </summary>
public class TextCounter : MonoBehaviour {

	public int count;
	private UILabel lable;
	private float startCount;
	private float deltaCount;

	public float timeDelay=0.05f;
	// Use this for initialization
	void Start () {
		this.lable = this.transform.GetComponent<UILabel>();
		this.Restart();
	}

	public void Restart (){
		// Integer division: a count below 30 gives 0, hence the fallback step below. E.g. 95 / 30
		// = 3, which is clamped to 95 on the last step.
		deltaCount = count / 30;
		
		if(deltaCount==0 && count !=0) deltaCount = 1f;		// если цифра хвоста из 1-го рабляда не меняется, нужно сделать приращение широким
		startCount = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// A count of zero leaves the label text as it is.
		if(count != 0 && startCount!=count){
			startCount = startCount + deltaCount;
			if(startCount>count) startCount = count;
			lable.text = ((int) startCount)+"";
		} 	
	}
}

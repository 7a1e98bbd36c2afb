/*
 * Rescales this object's layout once, on Awake, from a 768×1024 reference to the current screen.
 * It stores the per-axis factors and the aspect ratio relative to 3:4 in static fields; isPopUp
 * must be set before Awake to pick the stricter uniform factor. A childless object scales only
 * itself. Otherwise each direct child is scaled and repositioned, except those tagged DontScale.
 * Children holding a UIDraggablePanel keep their own scale, get a resized clip range, and have
 * their own children scaled instead.
 */
using UnityEngine;

public class UIRootScale : MonoBehaviour {
	
	public static float scaleX;
	public static  float scaleY;
	public static float originalScaleX;
	public static float originalScaleY;
	public static float aspectsRatio;	
	public static float curAspect;

	public static bool isPopUp;
	// Use this for initialization
	void Awake () {		
		// For example, 1536×2048 gives 2 and 2, and 1080×1920 gives about 1.406 and 1.875.
		originalScaleX = scaleX = Screen.width/768.0f;
		originalScaleY = scaleY = Screen.height/1024.0f;

		float originalRatio = 0.75f;
		curAspect = (float)Screen.width/(float)Screen.height;

		// For 1080×1920, 0.5625 / 0.75 gives 0.75.
		aspectsRatio = curAspect/originalRatio;

		if(!isPopUp){
			// Normal layouts use the average (1.64 in the 1080×1920 case) so both axes scale
			// alike; pop-ups use the smaller factor (1.406) so they stay within both screen edges.
			scaleX = scaleY = (originalScaleX+originalScaleY)/2;
		}else{
			scaleX = scaleY = Mathf.Min(originalScaleX, originalScaleY);
		}

		if(this.transform.childCount==0){
			this.transform.localScale = new Vector3( this.transform.localScale.x*scaleX, this.transform.localScale.y*scaleY	, this.transform.localScale.z);
			return;
		}		
		
		UIPanel panel = this.GetComponent<UIPanel>();
		// Keeps the clip centre and scales only its width and height.
		if(panel!=null && panel.clipping!=UIDrawCall.Clipping.None) panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y, panel.clipRange.z*scaleX
		                                                                                           , panel.clipRange.w*scaleY);
		
		for(int i=0;i<this.transform.childCount;i++){
			Transform child = this.transform.GetChild(i);
			
			if(child.GetComponent<UIDraggablePanel>()==null){
				if(child.tag!="DontScale"){		// из-за того что любой объект 2д масштабируется, делаем новый тэг, который нужно добавить для ремаркано разметки
					float scaleZ = child.transform.localScale.z;
					// A child holding a draggable panel deeper down has its z scale set to its
					// scaled x scale instead of kept.
					if(child.GetComponentInChildren<UIDraggablePanel>()!=null)
						scaleZ = child.transform.localScale.x*scaleX;
					
					child.transform.localScale = new Vector3(
						child.transform.localScale.x*scaleX, 
						child.transform.localScale.y*scaleY , 
						scaleZ);
					child.transform.localPosition = new Vector3(
						child.transform.localPosition.x*scaleX, 
						child.transform.localPosition.y*scaleY , 
						child.transform.localPosition.z);
				}
				
			}else{
				UIPanel panelChild = child.GetComponent<UIPanel>();
				// The clip centre is scaled and the size set to the full screen in pixels, while
				// only the panel's direct children are scaled below.
				panelChild.clipRange = new Vector4(panelChild.clipRange.x*scaleX, panelChild.clipRange.y*scaleY, Screen.width, Screen.height);
				
				for(int j=0;j<child.childCount;j++){
					Transform subchild = child.GetChild(j);
					subchild.transform.localScale = new Vector3(
						subchild.transform.localScale.x*scaleX, 
						subchild.transform.localScale.y*scaleY , 
						subchild.transform.localScale.z);
					subchild.transform.localPosition = new Vector3(
						subchild.transform.localPosition.x*scaleX, 
						subchild.transform.localPosition.y*scaleY , 
						subchild.transform.localPosition.z);
				}
			}
		}
	}
}

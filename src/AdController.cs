using UnityEngine;

public class AdController : MonoBehaviour {
	

	private static AndroidJavaObject _jo;

    static AdController () 
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
#if UNITY_ANDROID && !UNITY_EDITOR
        if (!PlayerPrefs.HasKey("AdBuy"))
        {
            using (var unityPlayerClass = new AndroidJavaClass("com.daltarix.admodule.AdModulePlugin"))
                _jo = unityPlayerClass.CallStatic<AndroidJavaObject>("instance");
            Hide();
        }
#endif
    }

    public static void Show()
	{
        if (Application.platform != RuntimePlatform.Android)
            return;
		if (!PlayerPrefs.HasKey("AdBuy"))
		{
			if(_jo != null)
				_jo.Call("show");
		}
	}
	
	public static void Hide()
	{
        if (Application.platform != RuntimePlatform.Android)
            return;
		if (!PlayerPrefs.HasKey("AdBuy"))
		{
			if(_jo != null)
				_jo.Call("hide");
		}
	}

    public static int getHeight() 
    {
        int adHeight;
        float curScreenHeight = Screen.height;
        if (curScreenHeight < 800)
            adHeight = 50;
        else if (curScreenHeight < 960)
            adHeight = 75;
        else if (curScreenHeight < 1480)
            adHeight = 100;
        else 
            adHeight = 150;
        float sceneDifference = GameScreenConsts.HeightScene / Screen.height;
        return (int)(adHeight * sceneDifference);
    }

}

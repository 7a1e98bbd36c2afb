/*
 * Grants two one-time gem bonuses, 20 at first start and 40 for Facebook. Each pending amount
 * lives under its own PlayerPrefs key and is zeroed and saved with the new total, so any repeat
 * call finds 0 and adds nothing.
 */
using UnityEngine;

public class bonusControll : MonoBehaviour {


	public static void addFirstStartingBonus(){

		int firstGemsBonus = PlayerPrefs.GetInt("firstGemsBonus", 20);

		if(firstGemsBonus != 0){
			PlayerPrefs.SetInt("firstGemsBonus", 0);
			GlobalDataKeeper.runtime.gems += firstGemsBonus;
			PlayerPrefs.SetInt("gems", GlobalDataKeeper.runtime.gems);
			PlayerPrefs.Save();
		}

	}

	public static void addFirstFacebookBonus(){

		int firstGemsBonus = PlayerPrefs.GetInt("firstGemsFacebookBonus", 40);

		if(firstGemsBonus != 0){
			PlayerPrefs.SetInt("firstGemsFacebookBonus", 0);
			GlobalDataKeeper.runtime.gems += firstGemsBonus;
			PlayerPrefs.SetInt("gems", GlobalDataKeeper.runtime.gems);
			PlayerPrefs.Save();
		}
		
	}

}

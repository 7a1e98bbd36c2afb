/*
 * Shows the end-of-level result window, whether won or lost. The static setUp must run before the
 * window starts, because Start reads the outcome, score and star count it stores. Start awards
 * bananas, stars, energy and a new high score, unlocks the next level and logs the result. Update
 * counts the labels up over time. The button handlers reload a scene according to the level to
 * play.
 */
using System.Collections.Generic;
using UnityEngine;
using IFacebook;
using com.daltarix.madagascar.flurry;

public class WinWin : BaseWindow {
	/// <summary>
	/// Seconds the score and banana labels take to count up.
	/// </summary>
	private const float animTime = 1.5f;
	
	// UI objects
	public UILabel lbl_score;
	public UILabel lbl_bananas;
	public UILabel lbl_highscore;
	public UILabel lbl_energy;
	public UISprite sprite_header;
	public UISprite sprite_lemur;
	public UISprite sprite_star1;
	public UISprite sprite_star2;
	public UISprite sprite_star3;
	public GameObject highscore;
	public GameObject newHighscore;
	public GameObject btnNext;
	
	// static
	private static int _gainedStar = 1;
	
	//Own
	private float timeSinceActivated;
	private int gainedBananas;
	private LevelInfo curLvl;
	private static bool _isLoose;
	private static int _score;
	
	/// <summary>
	/// The star count is the highest threshold the score reaches, searched from the top down;
	/// thresholds of 100, 200 and 300 with a score of 250 give 2. It stays 1 even when no threshold
	/// is reached.
	/// </summary>
	public static void setUp(bool isWin, int score) {
		_isLoose = !isWin;
		_score = score;
		// Determine gained stars
		_gainedStar = 1;
		List<XMLStarInfo> starList = GlobalDataKeeper.runtime.selectedLevel.staticInfo.stars;
		for(int i = starList.Count-1; i >= 0; i--) {
			XMLStarInfo star = starList[i];
			if(star.nedeedPoints <= score) {
				_gainedStar = i+1;
				break;
			}
		}
	}

	protected override  void Start () {
		curLvl = GlobalDataKeeper.runtime.selectedLevel;
		// Compares against the old high score, before any update to it below.
		if (!_isLoose) {
			if (curLvl.playerHighScore < _score)
				SoundController.SoundPlay("new_high_score");
			else
				SoundController.SoundPlay("win");
		}
		else
			SoundController.SoundPlay("lose");
		base.Start();
		// Determine gained bananas
		gainedBananas = 0;
		if (! _isLoose) {
			// Star counts are one-based, while the stars list is zero-based.
			gainedBananas = curLvl.staticInfo.stars[_gainedStar-1].gainedBananas;
			if(curLvl.gainedStars < _gainedStar)
				curLvl.gainedStars = _gainedStar;
			// Add to saving
			GlobalDataKeeper.runtime.bananas += gainedBananas;
		}
		
		// Show main info
		lbl_bananas.text = gainedBananas.ToString();
		// Shows the high score held before this run, since it is updated only further down.
		lbl_highscore.text = curLvl.playerHighScore.ToString();
		
		// unlock new level
		int levelToUnlockNumber = curLvl.num + 1;
		// Clamped so the last level never tries to unlock a level 61.
		levelToUnlockNumber = Mathf.Min(levelToUnlockNumber, OverallConsts.CountLevels);
		// Moves levelToPlay forward only when it lies behind the next level, so replaying an
		// earlier level unlocks nothing and is logged as a replay.
		if ((GlobalDataKeeper.runtime.levelToPlay == null || GlobalDataKeeper.runtime.levelToPlay.num < levelToUnlockNumber) && !_isLoose) {
			FlurryHandler.Instance.EventPlayedLevel("win");
			GlobalDataKeeper.runtime.levelToPlay = GlobalDataKeeper.runtime.levels[levelToUnlockNumber - 1];
            GlobalDataKeeper.newLevelOpened = true;
		}
		else if (!_isLoose)
			FlurryHandler.Instance.EventPlayedLevel("replay");
		
		if (_isLoose) {
			FlurryHandler.Instance.EventPlayedLevel("lose");
			sprite_star1.spriteName = "empty-star";
			sprite_star2.spriteName = "empty-star";
			sprite_star3.spriteName = "empty-star";
			// Removing the tweens keeps the empty stars from animating on a loss.
			Destroy(sprite_star1.GetComponent<TweenScale>());
			Destroy(sprite_star2.GetComponent<TweenScale>());
			Destroy(sprite_star3.GetComponent<TweenScale>());
			sprite_star1.MakePixelPerfect();
			sprite_star2.MakePixelPerfect();
			sprite_star3.MakePixelPerfect();
			sprite_header.spriteName = "header_lose";
			sprite_lemur.spriteName = "lose-lemur-head";
			newHighscore.SetActive(false);
			btnNext.SetActive(false);
		} else {
			sprite_star1.spriteName = _gainedStar > 0 ? "star" : "empty-star";
			sprite_star2.spriteName = _gainedStar > 1 ? "star" : "empty-star";
			sprite_star3.spriteName = _gainedStar > 2 ? "star" : "empty-star";
			// Only earned stars bounce; the rest scale linearly.
			sprite_star1.GetComponent<TweenScale>().method = _gainedStar > 0 ? UITweener.Method.Bounce : UITweener.Method.Linear;
			sprite_star2.GetComponent<TweenScale>().method = _gainedStar > 1 ? UITweener.Method.Bounce : UITweener.Method.Linear;
			sprite_star3.GetComponent<TweenScale>().method = _gainedStar > 2 ? UITweener.Method.Bounce : UITweener.Method.Linear;
			sprite_header.spriteName = "header_won";
			sprite_lemur.spriteName = "win-lemur-head";
			
			// show if player has HighScore
			if (curLvl.playerHighScore < _score) {
				highscore.SetActive(false);
				newHighscore.SetActive(true);
				SoundController.SoundPlay("new_high_score", false, true);
				// The high score is stored before uploading, because uploadMeScore reads
				// playerHighScore from the levels list.
				GlobalDataKeeper.runtime.addPlayerHighscore(curLvl, _score);
				if (GlobalDataKeeper.runtime.isSignedIn)
					LeaderboardHandler.Instance.uploadMeScore();
			}
			else {
				highscore.SetActive(true);
				newHighscore.SetActive(false);
			}
			
			// reward player
			EnergyRewarder rewarder = new EnergyRewarder(curLvl.num);
			int reward = rewarder.getRewardEnergy(_gainedStar);
			GlobalDataKeeper.runtime.energy += reward;
			// A reward of zero is shown as -1.
			lbl_energy.text = reward == 0 ? "-1" : reward.ToString();
			// if no levels then disable Next button
			if (curLvl.num >= OverallConsts.CountLevels)
				btnNext.SetActive(false);
		}
		timeSinceActivated = 0;
	}

	private void btnCloseClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.WinBubbling);
		// Levels below 5 reload the current scene, on a win selecting levels[num - 1], which is
		// the level to play. Later levels go back to the interface scene.
		int levelNumber = GlobalDataKeeper.runtime.levelToPlay.num;
		if (levelNumber < 5) {
			if(!_isLoose)
				GlobalDataKeeper.runtime.selectedLevel = GlobalDataKeeper.runtime.levels[levelNumber - 1];
			GlobalDataKeeper.runtime.loadLevel(Application.loadedLevelName);
		} else {
			GlobalDataKeeper.runtime.loadLevel("interface");
			Destroy(gameObject);
		}
	}

	private void btnNextClick(BaseButton btn) {
        int levelNumber = GlobalDataKeeper.runtime.levelToPlay.num;
        // Levels below 5 behave exactly like the close button.
        if (levelNumber < 5) {
			btnCloseClick(btn);
			return;
		}
		MenuController.runtime.OpenWindow(MenuController.Window.WinBubbling);
		gameObject.SetActive(false);
        GlobalDataKeeper.fromRestart = true;
		levelNumber = GlobalDataKeeper.runtime.lastPlayedLevel.num;
		// Level numbers are one-based, so index num is the level after the last one played.
		GlobalDataKeeper.runtime.lastPlayedLevel = GlobalDataKeeper.runtime.levels[levelNumber];
		GlobalDataKeeper.runtime.selectedLevel = GlobalDataKeeper.runtime.levels[levelNumber];
		GlobalDataKeeper.runtime.loadLevel("interface");
	}

	private void btnRestartClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.WinBubbling);
		int levelNumber = GlobalDataKeeper.runtime.levelToPlay.num;
		// Levels up to 5 restart by reloading the current scene.
		if (levelNumber <= 5) {
			GlobalDataKeeper.runtime.loadLevel(Application.loadedLevelName, true);
			return;
		}
		
		gameObject.SetActive(false);
		GlobalDataKeeper.fromRestart = true;
        // Stores the level number when levelToPlay opens a pack, as 1, 7 or 13 do.
        if (GlobalDataKeeper.runtime.levelToPlay.num % OverallConsts.CountLevelsInPack == 1)
            PlayerPrefs.SetInt("lemur_head_animation_showed_onLevel", GlobalDataKeeper.runtime.levelToPlay.num);

		GlobalDataKeeper.runtime.loadLevel("interface");
	}
	
	void Update() {
		if (timeSinceActivated <= animTime) {
			// Counts up linearly; a score of 900 shows 300 at half a second.
			lbl_score.text = (_score*timeSinceActivated/animTime).ToString("F0");
			lbl_bananas.text = (gainedBananas*timeSinceActivated/animTime).ToString("F0");
			timeSinceActivated += Time.deltaTime;
		}
		else {
			// float.MaxValue marks that the final values have been written, so they are set only
			// once.
			if (timeSinceActivated != float.MaxValue) {
				lbl_score.text = _score.ToString();
				lbl_bananas.text = gainedBananas.ToString();
				timeSinceActivated = float.MaxValue;
			}
		}
		// Escape closes the window only while it is on top of the open-window stack.
		if (Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform) {
			btnCloseClick(null);
		}
	}
}

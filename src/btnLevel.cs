using UnityEngine;

/// <summary>
/// A level button of the level picker (its BaseButton is on the same object, named "btnLvl_NN" by
/// the picker): levels above the one to play are locked, open ones show their stars.
/// </summary>
public class btnLevel : MonoBehaviour
{
    public BaseButton btn;
    public FriendsAvatars friendsAvatars;
    public UISprite[] stars;

    public void SetLable(string text)
    {
        btn.label.text = text;
    }

    /// <summary>
    /// Reads the level number from the object's name, as the picker's click handler does.
    /// </summary>
    public void CheckLevelStatus()
    {
        int num = int.Parse(name.Substring(name.IndexOf('_') + 1));
        bool locked = num > GlobalDataKeeper.runtime.levelToPlay.num || num > GlobalDataKeeper.runtime.levels.Count;
        int gainedStars = locked ? 0 : GlobalDataKeeper.runtime.levels[num - 1].gainedStars;

        btn.enabled = !locked;
        btn.ApplySprite();
        btn.label.gameObject.SetActive(!locked);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(!locked);
            stars[i].spriteName = gainedStars > i ? "star" : "empty-star";
        }
    }
}

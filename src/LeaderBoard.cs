/*
 * Builds the leaderboard row for the selected level on Awake, filling it with either friends'
 * scores or five fixed NPC entries. Friend scores come from LeaderboardStorage, keyed by a
 * zero-based level index, so the one-based level number is reduced by one. Each slot is a prefab
 * instance laid out left to right by addAvatar. Where a real photo is available, the slot's sprite
 * is hidden and a generated avatar object is drawn over it.
 */
using UnityEngine;
using IFacebook;
using System.Collections.Generic;

public class LeaderBoard : MonoBehaviour {

    /// <summary>
    /// Horizontal spacing, in local units, between neighbouring slots.
    /// </summary>
    private const float _distanceBetween = 150;
    public GameObject ojParentAvatars;
    public GameObject prefabAvatar;
    /// <summary>
    /// Slots in creation order; its count gives the next slot's x offset.
    /// </summary>
    private List<LeaderBoard_Avatar> _avatars = new List<LeaderBoard_Avatar>();
    /// <summary>
    /// NPC names, picked by a level-dependent rotation.
    /// </summary>
    private string[] _npcNames = new string[] { "Paul", "Marie", "John", "Andrew", "Emily", "Anna", "Tyler" };

    private void Awake()
    {
        // The && binds tighter than ||, so friends are shown when there are two or more entries,
        // or exactly one while the player has a nonzero high score; otherwise the NPC board is
        // used.
        if (LeaderboardStorage.Instance.getFirstUserOnLevel(GlobalDataKeeper.runtime.selectedLevel.num - 1).Count == 1 && 
            GlobalDataKeeper.runtime.selectedLevel.playerHighScore != 0 ||
            LeaderboardStorage.Instance.getFirstUserOnLevel(GlobalDataKeeper.runtime.selectedLevel.num - 1).Count > 1)
            showFriends();
        else
            showNPC();

    }

    //NPC
    private void showNPC()
    {
        // Fills exactly five slots from the first five entries of the level's scoreBoard, in that
        // order.
        for (int i = 0; i < 5; i++)
        {
            addAvatar();
            LeaderBoard_Avatar cur = _avatars[_avatars.Count - 1];
            cur.score.text = GlobalDataKeeper.runtime.selectedLevel.scoreBoard[i].score.ToString();
            
            // The player's own entry gets a yellow score and, if available, the player's photo, or
            // the icon5 sprite otherwise.
            if (GlobalDataKeeper.runtime.selectedLevel.scoreBoard[i].playerName == GlobalDataKeeper.runtime.playerName)
            {
                cur.score.color = Color.yellow;
                if (WinMap.runtime.playerAvatar != null)
                {
                    cur.picture.spriteName = "icon-user";
                    cur.picture.MakePixelPerfect();
                    GameObject avatar = WinMap.runtime.createPlayerAvatarGO(cur.transform, WinMap.runtime.playerAvatar);
                    avatar.transform.FindChild("bg").gameObject.SetActive(true);
                    avatar.transform.localPosition = cur.picture.transform.localPosition;
                    avatar.transform.localScale = Vector3.one;
                    avatar.transform.FindChild("bg").transform.localScale = cur.picture.transform.localScale;
                    avatar.transform.FindChild("avatar").transform.localScale = cur.picture.transform.localScale * 0.9f;
                    cur.picture.gameObject.SetActive(false);
                }
                else
                {
                    cur.picture.spriteName = "icon5";
                    cur.picture.MakePixelPerfect();
                }
            }
            else
            {
                // Rotates through icon1 to icon4 by level; for example, level 3 and slot 2 give
                // (2+3)%4 = 1, so icon2.
                cur.picture.spriteName = "icon" + (1 + (i + GlobalDataKeeper.runtime.selectedLevel.num) % 4);
                // The same rotation over seven names; level 3 and slot 2 give index 5, so Anna.
                cur.nameLabel.text = _npcNames[(i + GlobalDataKeeper.runtime.selectedLevel.num) % _npcNames.Length];
                cur.nameLabel.color = Color.white;
                cur.picture.MakePixelPerfect();
            }

        }
    }

    //Friends
    private void showFriends()
    {
        // Works on a copy, so removing friends as they are placed leaves the stored dictionary
        // unchanged.
        Dictionary<UserInformation, int> _friends = new Dictionary<UserInformation, int>(LeaderboardStorage.Instance.getFirstUserOnLevel(GlobalDataKeeper.runtime.selectedLevel.num - 1));
        int playerScore = GlobalDataKeeper.runtime.selectedLevel.playerHighScore;
        int j = 0;
        // Fills at most ten slots, each time taking the highest remaining friend score; j keeps
        // the number of slots used.
        for (; j < 10 && _friends.Count > 0; j++)
        {
            addAvatar();
            LeaderBoard_Avatar cur = _avatars[_avatars.Count - 1];
            int maxScore = 0;
            UserInformation topFriend = new UserInformation();
            // A friend is picked only with a score strictly above zero, and on ties the first one
            // met wins.
            foreach (KeyValuePair<UserInformation, int> pair in _friends)
                if (maxScore < pair.Value) 
                {
                    maxScore = pair.Value;
                    topFriend = pair.Key;
                }
            // The player takes this slot when their score beats the best remaining friend; for
            // example, friends 300 and 100 and player 200 give the order 300, 200, 100.
            if (playerScore > maxScore)
            {
                cur.score.color = Color.yellow;
                cur.score.text = playerScore.ToString();
                if (WinMap.runtime.playerAvatar != null)
                {
                    cur.picture.spriteName = "icon-user";
                    cur.picture.MakePixelPerfect();
                    GameObject avatar = WinMap.runtime.createPlayerAvatarGO(cur.transform, WinMap.runtime.playerAvatar);
                    avatar.transform.FindChild("bg").gameObject.SetActive(true);
                    avatar.transform.localPosition = cur.picture.transform.localPosition;
                    avatar.transform.localScale = Vector3.one;
                    avatar.transform.FindChild("bg").transform.localScale = cur.picture.transform.localScale;
                    avatar.transform.FindChild("avatar").transform.localScale = cur.picture.transform.localScale * 0.9f;
                    cur.picture.gameObject.SetActive(false);
                }
                // Marks the player as placed, so the player is inserted only once and no friend is
                // consumed this round.
                playerScore = -1;
            }
            else
            {
                // Shows only the part of the name before the first space.
                int spaceIndex = topFriend.name.IndexOf(' ');
                cur.nameLabel.text = spaceIndex >= 0 ? topFriend.name.Remove(spaceIndex) : topFriend.name;
                cur.nameLabel.color = Color.white;
                cur.score.text = maxScore.ToString();
                cur.picture.color = Color.white;
                cur.picture.spriteName = "icon-user";
                cur.picture.MakePixelPerfect();
                GameObject avatar = WinMap.runtime.createPlayerAvatarGO(cur.transform, topFriend.avatar);
                avatar.transform.FindChild("bg").gameObject.SetActive(true);
                avatar.transform.localPosition = cur.picture.transform.localPosition;
                avatar.transform.localScale = Vector3.one;
                avatar.transform.FindChild("bg").transform.localScale = cur.picture.transform.localScale;
                avatar.transform.FindChild("avatar").transform.localScale = cur.picture.transform.localScale * 0.9f;
                cur.picture.gameObject.SetActive(false);
                // Removes the placed friend so the next round finds the next best score.
                _friends.Remove(topFriend);
            }
        }
        // If the player was never placed because every friend scored higher, the player is
        // appended at the end, but only when a slot below ten remains.
        if (playerScore > 0)
        {
            if (j != 10)
            {
                addAvatar();
                LeaderBoard_Avatar cur = _avatars[_avatars.Count - 1];
                cur.score.color = Color.yellow; 
                cur.score.text = playerScore.ToString();
                if (WinMap.runtime.playerAvatar != null)
                {
                    cur.picture.spriteName = "icon-user";
                    cur.picture.MakePixelPerfect();
                    GameObject avatar = WinMap.runtime.createPlayerAvatarGO(cur.transform, WinMap.runtime.playerAvatar);
                    avatar.transform.FindChild("bg").gameObject.SetActive(true);
                    avatar.transform.localPosition = cur.picture.transform.localPosition;
                    avatar.transform.localScale = Vector3.one;
                    avatar.transform.FindChild("bg").transform.localScale = cur.picture.transform.localScale;
                    avatar.transform.FindChild("avatar").transform.localScale = cur.picture.transform.localScale * 0.9f;
                    cur.picture.gameObject.SetActive(false);
                }
            }
        }
    }

    //Common action

    private void addAvatar() 
    {
        // Local position and scale are read before reparenting, because setting transform.parent
        // keeps the world transform and changes the local values.
        GameObject obj = (GameObject)Object.Instantiate(prefabAvatar, prefabAvatar.transform.localPosition, prefabAvatar.transform.localRotation);
        Vector3 position = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        Vector3 scale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        obj.transform.parent = ojParentAvatars.transform;
        obj.transform.localPosition = position;
        obj.transform.localScale = scale;
        // Shifts each new slot along x by its index; the third slot, for instance, is placed 300
        // units right of the prefab position.
        obj.transform.localPosition += new Vector3(_distanceBetween, 0, 0) * _avatars.Count;
        _avatars.Add(obj.GetComponent<LeaderBoard_Avatar>());
    }
}

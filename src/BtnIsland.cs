/*
 * Island button widgets; hides its letter label as soon as it wakes.
 */
using UnityEngine;

public class BtnIsland : MonoBehaviour
{
    public UILabel lbl_starsCount;
    public UILabel lbl_LatinLetter;

    public FriendsAvatars friendsAvatars;

    void Awake()
    {
        lbl_LatinLetter.enabled = false;
    }
}

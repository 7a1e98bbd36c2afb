/*
 * Holds the sprite and labels that fill one leaderboard slot.
 */
using UnityEngine;
using IFacebook;

public class LeaderBoard_Avatar : MonoBehaviour
{
    public UISprite picture;
    public UILabel score;
    public UILabel nameLabel;
}

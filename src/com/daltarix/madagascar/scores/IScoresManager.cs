/*
 * Declares a scores contract: the save and request methods return void, while the two events give
 * subscribers either a list of PlayerDescription or a single integer.
 */
using System.Collections.Generic;

namespace com.daltarix.madagascar.scores
{
    //define delegation methods for call back function
    public delegate void RequestFriendsScoresEventHandler(List<PlayerDescription> scores);
    public delegate void RequestPlayerScoresEventHandler(int score);

    public interface IScoresManager
    {
        event RequestFriendsScoresEventHandler onGetFriendsScores;
        event RequestPlayerScoresEventHandler onGetPlayerScore;
        void savePlayerProgress(int score);
        void requestPlayerScore();
        void requestFriendsScores();
    }
}

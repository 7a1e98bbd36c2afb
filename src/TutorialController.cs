#if UNITY_EDITOR || UNITY_ANDROID || UNITY_STANDALONE
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour {

    public TutorialGameObject tutorialGameObject;

    private Tutorial _curTutorial ;

    Dictionary<int, Tutorial> _tutorials = new Dictionary<int, Tutorial>();

    void Awake()
    {
        _curTutorial = new TutorialEmpty();
        _tutorials.Add(1, new Tutorial1());
        _tutorials.Add(2, new Tutorial2());
        _tutorials.Add(3, new Tutorial3());
        _tutorials.Add(4, new Tutorial4());
        _tutorials.Add(13, new Tutorial13());
        _tutorials.Add(19, new Tutorial19());
        _tutorials.Add(25, new Tutorial25());
        _tutorials.Add(31, new Tutorial31());
        _tutorials.Add(37, new Tutorial37());
        _tutorials.Add(43, new Tutorial43());
        _tutorials.Add(49, new Tutorial49());
        _tutorials.Add(55, new Tutorial55());

        if (tutorialGameObject == null)
            Debug.LogError("Tutorial GameObject not choised");
    }

    public void init(BubblesGridController gridController, BirdController birdController, int levelNumber)
    {
        if (_tutorials.ContainsKey(levelNumber))
            _curTutorial = _tutorials[levelNumber];
        _curTutorial.init(tutorialGameObject, birdController, gridController);
        _curTutorial.nextStep();
    }

    public void shootHandler()
    {
        _curTutorial.shootHandler();
    }
}
#endif

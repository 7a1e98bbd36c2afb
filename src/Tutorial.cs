#if UNITY_EDITOR || UNITY_ANDROID || UNITY_STANDALONE
using UnityEngine;
using System.Collections.Generic;

public abstract class Tutorial
{
    protected TutorialGameObject _tutorialGameObject;
    private TutorialStep.Type _curType = TutorialStep.Type.delay;
    private List<GameObject> _objects = new List<GameObject>();
    protected List<TutorialStep> _steps = new List<TutorialStep>();

    protected Tutorial()
    {
    }

    public virtual void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        _tutorialGameObject = tutorialGameObject;
    }

    public virtual void nextStep()
    {
        _tutorialGameObject.deactivation();

        foreach (var obj in _objects)
            _tutorialGameObject.DestroyObject(obj);
        _objects.Clear();

        if (_steps.Count == 0)
            return;

        var curStep = _steps[0];
        _steps.RemoveAt(0);

        _curType = curStep.getType();
        _tutorialGameObject.setMessge(curStep.getMessage(), curStep.getHeightMessage());
        
        var arrow = curStep.popArrow();
        while (arrow != null)
        {
            var createdArrow = ArrowCreator.runtime.createArrow(
                arrow.position, arrow.rotation, 
                arrow.indent, arrow.delta, 
                LayerMask.NameToLayer("Interface"),
                _tutorialGameObject.transform);
                _objects.Add(createdArrow);
            arrow = curStep.popArrow();
        }

        _tutorialGameObject.activation();
        if (_curType == TutorialStep.Type.delay)
        {
            _tutorialGameObject.delayNextStep(this, 6f);
        }
    }

    public virtual void shootHandler()
    {
        if (_curType == TutorialStep.Type.shoot)
        {
            _tutorialGameObject.deactivation();
            if (_steps.Count != 0)
                _tutorialGameObject.delayNextStep(this, 0.4f);
        }
    }
}
#endif

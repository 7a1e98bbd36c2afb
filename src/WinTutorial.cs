using UnityEngine;

/// <summary>
/// The shop's tutorial on the levels LastTutorial names: one child object per step, shown from
/// LastTutorial.curStep (the shop sets it to 0); "next" moves on and the last step closes it.
/// </summary>
public class WinTutorial : ClosableWindow
{
    public GameObject[] steps;

    protected override void Start()
    {
        base.Start();
        showStep();
    }

    void showStep()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(i == LastTutorial.curStep);
        }
    }

    void btnNextClick(BaseButton btn)
    {
        LastTutorial.curStep++;
        if (LastTutorial.curStep >= steps.Length)
            btnCloseClick(btn);
        else
            showStep();
    }
}

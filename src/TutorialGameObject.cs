#if UNITY_EDITOR || UNITY_ANDROID || UNITY_STANDALONE
using UnityEngine;

public class TutorialGameObject : MonoBehaviour {

    public GameObject Bird;
    public UILabel message;
    public UISprite spriteBG;

    private Tutorial _tutorial;

    public void setMessge(string newMessage, float y)
    {
        message.text = newMessage;

        Bird.transform.localPosition = new Vector3(0, y, 0);
        spriteBG.transform.localScale = new Vector3(message.relativeSize.x * message.transform.localScale.x + 70f, message.relativeSize.y * message.transform.localScale.x + 70f, 1);
    }

    public void activation()
    {
        gameObject.SetActive(true);
    }

    public void deactivation()
    {
        gameObject.SetActive(false);
    }

    public void DestroyObject(GameObject go)
    {
        Destroy(go);
    }

    public void delayNextStep(Tutorial tutorial, float time)
    {
        if (_tutorial != null)
            return;
        _tutorial = tutorial;
        Invoke("nextStep", time);
    }

    private void nextStep()
    {
        var tutorial = _tutorial;
        _tutorial = null;
        tutorial.nextStep();
    }
}
#endif

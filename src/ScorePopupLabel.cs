using UnityEngine;

/// <summary>
/// The floating score over a popped bubble (on the SimpleScore prefab with its UILabel): shows the
/// text, rises and fades for lifeTime seconds, then goes back to its pool.
/// </summary>
public class ScorePopupLabel : MonoBehaviour
{
    public float lifeTime = 0.8f;
    public float riseSpeed = 60f;

    private ScorePool _pool;
    private UILabel _label;
    private float _time;

    public void init(string text, ScorePool pool)
    {
        _pool = pool;
        _label = GetComponent<UILabel>();
        _label.text = text;
        Color color = _label.color;
        color.a = 1f;
        _label.color = color;
        _time = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (_pool == null)
            return;
        _time += Time.deltaTime;
        transform.localPosition += new Vector3(0, riseSpeed * Time.deltaTime, 0);
        Color color = _label.color;
        color.a = Mathf.Clamp01(1f - _time / lifeTime);
        _label.color = color;
        if (_time >= lifeTime)
        {
            ScorePool pool = _pool;
            _pool = null;
            pool.Push(gameObject);
        }
    }
}

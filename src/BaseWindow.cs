using System.Reflection;
using UnityEngine;

public class BaseWindow: MonoBehaviour
{
    protected virtual void Start()
    {
        Init();
    }

    private void Init()
    {
        // Subscribes to every child BaseButton once, in Start.
        BaseButton[] buttons = GetComponentsInChildren<BaseButton>();
        foreach (var btn in buttons)
        {
            btn.event_buttonClick += onButtonClick;
        }
    }

    public void onButtonClick(BaseButton btn)
    {
        // если собственный обработчик клика(у наследующего класса) то вызовем его, иначе перейдем на уровень предка.
        // call own onbuttonclick handler, if exist(not null)
        System.Type matchType = this.GetType();
        MethodInfo methodInfo = null;
        while (methodInfo == null && matchType != typeof (BaseWindow).BaseType)
        {
            // The handler name is the button name up to its first "_" plus "Click": "btnAdd_1"
            // calls btnAddClick(btn). A name without "_" throws. The search stops after
            // BaseWindow.
            methodInfo = matchType.GetMethod(btn.name.Substring(0, btn.name.IndexOf("_")) + "Click", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            matchType = matchType.BaseType;
        }

        if (methodInfo != null)
        {
            methodInfo.Invoke(this, new object[] {btn});
        }
    }
}

using UnityEngine;

/// <summary>
/// Key and value used to tag saved data with its format version.
/// </summary>
public class SaveConsts : MonoBehaviour
{
    public static readonly string StringSaveVersion = "SaveVersion"; // для проверки текущей версии сохранения

    public static readonly int CurrentLevelVersion = 2; // последняя версия сохранения игры
}

using UnityEngine;

/**
 * Contains type of model
**/
public class TypeHolder : MonoBehaviour
{
    /// <summary>
    /// A serialized field, so the value is set per instance in the editor.
    /// </summary>
    public PrimitiveType type;
}

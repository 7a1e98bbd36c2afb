// Stand-in for NGUI's UIRoot: marks the top object of a user interface. The scaling is done by the
// project's own UIRootScale, so this only marks.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

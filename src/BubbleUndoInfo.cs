/// <summary>
/// Holds two public integers, index and enshrined, copied by value.
/// </summary>
public struct BubbleUndoInfo
{
	public int index;
	public int enshrined;
}

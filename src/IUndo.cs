/// <summary>
/// Declares a parameterless pair of methods, saveState and revertState, neither returning a value.
/// </summary>
public interface IUndo
{
	void saveState();
	void revertState();
}

/// <summary>
/// Declares a single method taking no arguments and returning an ItemContext.
/// </summary>
public interface ItemCreator
{
    ItemContext Create();
}

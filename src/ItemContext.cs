/// <summary>
/// What one item of the game data needs to come to life; ItemsFactory hands out a fresh one per
/// call. Each kind of item (bubbles: BubbleContext) derives from it.
/// </summary>
public class ItemContext
{
}

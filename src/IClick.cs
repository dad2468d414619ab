/*
 * Marks the level items the player can click (hooks, blocks, levers). Each declares its own
 * clicked(Vector2); nothing calls it through this interface.
 */
public interface IClick
{
}

/*
 * Marks an item that a trigger switches on and off (HookActivate).
 */
namespace Assets.Script.Item
{
    public interface IActiveable
    {
    }
}

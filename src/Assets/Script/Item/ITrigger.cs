/*
 * Marks what switches an activable hook (a lever, a player button); HookActivate is told which one
 * did it.
 */
namespace Assets.Script.Item
{
    public interface ITrigger
    {
    }
}

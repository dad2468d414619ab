/*
 * Marks an item driven by a value from 0 to 1 (a drawbridge turned by a hook gear).
 */
namespace Assets.Script.Item
{
    public interface IZeroOne
    {
    }
}

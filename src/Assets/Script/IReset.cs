/*
 * Something the level puts back as it was when it restarts: Level.reset calls reset on each.
 */
namespace Assets.Script
{
    public interface IReset
    {
        void reset();
    }
}

/*
 * Marks the level items that a saved level keeps with their own settings (each declares
 * getCreator; nothing calls it through this interface).
 */
namespace Assets.Script.LevelSaving
{
    public interface ISaveable
    {
    }
}

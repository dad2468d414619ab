/*
 * The world a level belongs to: it picks the background, the music and the colours.
 */
namespace Assets.Script.LevelSaving
{
    public enum WorldType
    {
        Tutorial,
        Forest,
        Desert,
        Graveyard,
        Dungeon,
        Inferno
    }
}

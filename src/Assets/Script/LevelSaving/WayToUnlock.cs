/*
 * The rule that unlocks a level or a character (see WayToUnlockExtend and CharacterInformation).
 */
namespace Assets.Script.LevelSaving
{
    public enum WayToUnlock
    {
        AlwaysUnlock,
        RedGem,
        BlueGem,
        MedalTime,
        GemTrophy,
        UnlockWithPrevious,
        Facebook
    }
}

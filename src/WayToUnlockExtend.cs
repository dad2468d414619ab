/*
 * Decides whether a level is unlocked under a given unlock rule and gives each rule a display
 * color. Count rules compare the level's nbParamToUnlock with the player's current total of the
 * matching item; the previous-level rule asks the global level data whether the linked level is
 * locked.
 */
using UnityEngine;
using Assets.Script.LevelSaving;

public static class WayToUnlockExtend
{
    public static bool isUnlock(this WayToUnlock way, LevelAll levelAll)
    {
        LevelDescription levelDesc = levelAll.levelDescription;
        switch (way)
        {
            case WayToUnlock.AlwaysUnlock:
                return true;
            case WayToUnlock.RedGem:
                // Inclusive threshold: a level needing 12 unlocks when exactly 12 red gems are
                // left.
                return levelDesc.nbParamToUnlock <= PlayerInformation.Instance().getNumberRedGemsLeft(); 
            case WayToUnlock.BlueGem:
                return levelDesc.nbParamToUnlock <= PlayerInformation.Instance().getNumberGems(); 
            case WayToUnlock.MedalTime:
                return levelDesc.nbParamToUnlock <= PlayerInformation.Instance().getNumberMedalTime(); 
            case WayToUnlock.GemTrophy:
                return levelDesc.nbParamToUnlock <= PlayerInformation.Instance().getNumberGemTrophy();
            case WayToUnlock.UnlockWithPrevious:
                // -1 marks a level with no previous level, which counts as unlocked.
                if (levelAll.idPreviousLevel == -1)
                    return true;
                // Any exception during the lookup is logged and the level is reported as locked.
                try
                {
                    return !GameData.Instance.WorldsAndLevels.getLevelWithId(levelAll.idPreviousLevel).levelDescription.isLocked();
                }
                catch (System.Exception e)
                {
                    
                    Debug.LogError("[Unlock with Previous failed]" +e);
                }
                    return false;
                
            // Unlisted rules count as locked.
            default:
                return false;
        }
    }


    public static Color CreateColor(float r, float g, float b)
    {
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
    }
    public static Color color(this WayToUnlock type)
    {
        switch (type)
        {
            case WayToUnlock.AlwaysUnlock:
                return CreateColor(154, 243, 164);
            case WayToUnlock.BlueGem:
                return CreateColor(170, 241, 243);
            case WayToUnlock.RedGem:
                return CreateColor(243, 134, 125);
            case WayToUnlock.MedalTime:
                return CreateColor(243, 233, 188);
            case WayToUnlock.GemTrophy:
                return CreateColor(250, 250, 188);
            case WayToUnlock.UnlockWithPrevious:
                return CreateColor(255, 254, 126);
            // Rules not listed above fall back to gray.
            default:
                return Color.gray;
        }
    }
}

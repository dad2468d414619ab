/*
 * Boss version of the level button: only the red gem icon can appear, the medal icons stay hidden,
 * and showWing is never called. The static sprite names hide the base fields, so the inherited
 * setUnlock picks them up only through the overridden getters. Both names are the same, so
 * finishing a boss level leaves its icon unchanged.
 */
using UnityEngine;

public class UI_ButtonLevelBoss : UI_ButtonLevel
{
    public static string SPRITE_LEVEL_ICON_INCOMPLETE = "UI_bossicon";
    public static string SPRITE_LEVEL_ICON_COMPLETE = "UI_bossicon";
    public override void showIcons(LevelDescription level)
    {
        UI_icon_red_gem.gameObject.SetActive(level.playerHasRedGem());
        UI_icon_medal_gem.gameObject.SetActive(false);
        UI_icon_medal_time.gameObject.SetActive(false);
    }
    protected override void hideEverythings()
    {
        UI_textName.gameObject.SetActive(false);

        UI_icon_red_gem.gameObject.SetActive(false);
        UI_icon_medal_gem.gameObject.SetActive(false);
        UI_icon_medal_time.gameObject.SetActive(false);
    }
    public override string getSpriteLevelIconNotDone()
    {
        return SPRITE_LEVEL_ICON_INCOMPLETE;
    }
    public override string getSpriteLevelIconDone()
    {
        return SPRITE_LEVEL_ICON_COMPLETE;
    }
    public override void hideHicons()
    {
        UI_icon_medal_gem.gameObject.SetActive(false);
        UI_icon_medal_time.gameObject.SetActive(false);
        UI_icon_red_gem.gameObject.SetActive(false);
    }
}

/*
 * Race version of the level button. In place of the medal icons it shows three red gem icons, one
 * for each index from 0 to 2 passed to playerHasRedGem. None of these overrides touch the
 * inherited medal icons. The race sprite name is used whether or not the level is finished, and
 * the inherited setUnlock reaches it only through the overridden getters, because the static
 * fields merely hide the base ones.
 */
using UnityEngine;

public class UI_ButtonLevelRace : UI_ButtonLevel
{
    public static string SPRITE_LEVEL_ICON_INCOMPLETE = "UI_map_raceicon";
    public static string SPRITE_LEVEL_ICON_COMPLETE = "UI_map_raceicon";

    public tk2dSprite UI_icon_redGem1;
    public tk2dSprite UI_icon_redGem2;

    public override void showIcons(LevelDescription level)
    {
        UI_icon_red_gem.gameObject.SetActive(level.playerHasRedGem(0));
        UI_icon_redGem1.gameObject.SetActive(level.playerHasRedGem(1));
        UI_icon_redGem2.gameObject.SetActive(level.playerHasRedGem(2));
    }
    protected override void hideEverythings()
    {
        UI_textName.gameObject.SetActive(false);

        UI_icon_red_gem.gameObject.SetActive(false);
        UI_icon_redGem1.gameObject.SetActive(false);
        UI_icon_redGem2.gameObject.SetActive(false);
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
        UI_icon_red_gem.gameObject.SetActive(false);
        UI_icon_redGem1.gameObject.SetActive(false);
        UI_icon_redGem2.gameObject.SetActive(false);
    }
}

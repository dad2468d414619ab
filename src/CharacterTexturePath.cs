/*
 * Unlocks each listed character that is still locked and whose canUnlock check passes, given
 * whether the player has paid for the game, each time Update is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Shop;

public class CharacterTexturePath : ScriptableObject
{
    public List<CharacterInformation> characterInformation;

    public void Update()
    {
        bool hasPayForGame = ShopManager.PlayerHasPaidTheGame();
        foreach (CharacterInformation character in characterInformation)
        {
            if (character.canUnlock(hasPayForGame) && !character.getUnlocked())
            {
                character.unlock();
            }
        }
    }
}

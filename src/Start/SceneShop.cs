// The shop scene (4: ShopManager with its character icons, preview, stars, tick and buttons) and the
// challenge scene (5: UI_Challenge with MenuGooglePlay).
using System.Collections.Generic;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builds the shop and challenge scenes. Each method makes its camera, background and manager,
    /// then fills the manager's nested settings objects with the buttons and texts it makes.
    /// </summary>
    public static class SceneShop
    {
        public static void Shop()
        {
            Make.Camera("Main Camera", 0, 0, -10);
            Make.Sprite("shop_background", null, "CS_background", 0, 0, 5);
            ShopManager shop = Make.Obj("ShopManager").AddComponent<ShopManager>();
            // The buy button sits at (7, -4.5), with the label key button_shop_unlock.
            shop.payStuff = new ShopManager.PayStuff { button_paying = Scenes.Labelled("button_buy_game", null, "CS_button_buy", "button_shop_unlock", 7, -4.5f) };
            // lockReason holds both the reason text and the Facebook button, so turning it off
            // hides both.
            GameObject lockReason = Make.Obj("lock_reason", null, 4, -3);
            shop.buttonShop = new ShopManager.ButtonShop
            {
                button_Equip = Scenes.Labelled("button_equip", null, "CS_button_equip", "button_equip", 4, -3),
                text_infoConnection = Make.Text("text_info_connection", null, "", 0, -5),
                text_lockReason = Make.Text("text_lock_reason", lockReason, ""),
                lockReason = lockReason,
                buttonFacebook = Make.Button("button_facebook_share", lockReason, "CS_button_facebook", 0, -1)
            };
            shop.button_quit = Scenes.Labelled("button_quit", null, "CS_button_quit", "Quit", -8, -4.5f);
            shop.playerInformation = new ShopManager.PlayerInformationText { text_numberRedGem = Make.Text("text_red_gems", null, "", 8, 4.5f) };
            shop.previewCharacter = new ShopManager.Preview_Character
            {
                text_description = Make.Text("text_description", null, "", 4, -1),
                text_name = Make.Text("text_name", null, "", 4, 4),
                iconCharacterCurrent = Make.Obj("icon_current", null, 4, 3),
                prefabCharacterIcon = Icon()
            };
            // description and informationConnection are the same text objects held by
            // previewCharacter and buttonShop, not copies, so each text is one object held in two
            // fields.
            shop.description = shop.previewCharacter.text_description;
            // The selection frame and the tick are made once, at the origin. They sit at z -0.05
            // and -0.08, in front of the icons.
            shop.iconCharacterSelected = Make.Sprite("selection_frame", null, "CS_selection", 0, 0, -0.05f).gameObject;
            shop.tick = Make.Sprite("tick", null, "CS_tick", 0, 0, -0.08f).gameObject;
            shop.informationConnection = shop.buttonShop.text_infoConnection;
            shop.thresoldStar = new ShopManager.ThresoldStar { starsLimit = new List<ShopManager.ThresoldStar.StarLimit>() };
            // Five thresholds: valueJump is 0.5, 0.625, 0.75, 0.875 and 1.0, with empty stars at x
            // 2.5, 3.3, 4.1, 4.9 and 5.7 on y -2.
            for (int i = 0; i < 5; i++)
            {
                shop.thresoldStar.starsLimit.Add(new ShopManager.ThresoldStar.StarLimit
                {
                    valueJump = 0.5f + 0.125f * i,
                    star = Make.Sprite("star_" + i, null, "CS_star_empty", 2.5f + 0.8f * i, -2)
                });
            }
            shop.preview = Make.Obj("preview", null, 4, 1);
            Make.AddSprite(shop.preview, "player");
            Prefabs.Bones(shop.preview);
            shop.preview_lock = Make.Sprite("preview_lock", shop.preview, ShopIconCharacter.LOCK_GEM_PREVIEW, 0, 0, -0.1f);
            shop.preview_lock_text = Make.Text("preview_lock_text", shop.preview_lock.gameObject, "", 0, -0.5f, -0.1f);
            // A 4 by 4 grid with 2.2 between icons spans three steps, 6.6 units, each way from
            // startPosition (-8, 3).
            shop.positionIcon = new ShopManager.PositionIcon
            {
                startPosition = new Vector2(-8, 3),
                spaceBetween = new Vector2(2.2f, 2.2f),
                nbIconByLine = 4,
                nbIconByColumns = 4
            };
            // IconNames waits for the ShopManager instance before renaming the icons.
            Make.Obj("icon_names").AddComponent<IconNames>();
            CFX_Demo_RotateCamera orbit = Make.Sprite("crystal", null, "CS_crystal", 6, 1, -0.5f).gameObject.AddComponent<CFX_Demo_RotateCamera>();
            // The crystal turns around the preview's transform at speed 45.
            orbit.rotationCenter = shop.preview.transform;
            orbit.speed = 45;
        }

        // The character icon: its avatar, the lock mark and the exclamation shown the first time.
        static GameObject Icon()
        {
            GameObject go = Make.Obj("character_icon");
            Make.AddSprite(go, "CS_avatar_player");
            Make.Box(go, 2, 2, false);
            go.AddComponent<tk2dUIItem>();
            ShopIconCharacter icon = go.AddComponent<ShopIconCharacter>();
            icon.prefabIcon = Make.Sprite("lock", go, ShopIconCharacter.LOCK_GEM, 0.6f, -0.6f, -0.1f);
            // The exclamation is a separate object made into its own prefab, not a child of the
            // icon.
            GameObject mark = Make.Obj("exclamation");
            Make.Sprite("exclamation_mark", mark, "CS_exclamation", 0.6f, 0.6f);
            icon.prefab_exclamationMark = Make.Prefab(mark);
            return Make.Prefab(go);
        }

        // Names each shop icon after its character (icon_NAME) once the shop has made them.
        public class IconNames : MonoBehaviour
        {
            /// <summary>
            /// Polls every frame until ShopManager.instance is set, then renames every icon in one
            /// pass and destroys itself. Icons added after that pass keep their old names.
            /// </summary>
            void Update()
            {
                if (ShopManager.instance == null)
                {
                    return;
                }
                foreach (ShopIconCharacter icon in ShopManager.instance.characterIcons)
                {
                    // For example, a character named Blue gives icon_blue. ToLower uses the
                    // current culture.
                    icon.name = "icon_" + icon.chara.name.ToLower();
                }
                Destroy(gameObject);
            }
        }

        public static void Challenge()
        {
            Make.Camera("Main Camera", 0, 0, -10);
            Make.Sprite("challenge_background", null, "challenge_background", 0, 0, 5);
            Prefabs.Local(Make.Text("text_title", null, "", 0, 4.5f), "challenge_title");
            UI_Challenge ui = Make.Obj("UI_Challenge").AddComponent<UI_Challenge>();
            // The challenge manager is read once, at build time.
            ui.challengeManager = ChallengeManager.Instance;
            ui.button = new UI_Challenge.ButtonChallenge
            {
                button_next_challenge = Make.Button("button_next", null, "UI_arrow_right", 7, 0, 1, 1),
                button_previous_challenge = Make.Button("button_previous", null, "UI_arrow_left", -7, 0, 1, 1),
                button_play = Scenes.Labelled("button_play", null, "UI_button_go", "Start", 0, -3),
                button_quit = Scenes.Labelled("button_quit", null, "UI_button_quit", "Quit", -8, -4.5f),
                button_google = Make.Button("button_google", null, "UI_button_google", 8, 4.5f, 1, 1),
                button_leaderboard = Scenes.Labelled("button_leaderboard", null, "UI_button_leaderboard", "challenge_leaderboard", 4, -3)
            };
            ui.preview = Make.Sprite("challenge_preview", null, "challenge_preview_1", 0, 0.5f);
            ui.info_nameChallenge = Make.Text("text_challenge_name", null, "", 0, 3);
            ui.info_yourTime = Make.Text("text_your_time", null, "", 0, -1.5f);
            Prefabs.Local(Make.Text("text_your_time_label", null, "", -3, -1.5f), "challenge_your_time");
            ui.info_nbChallenge = Make.Text("text_challenge_number", null, "", 0, 2.2f);
            ui.text_positionLeaderboard = Make.Text("text_position", null, "", 4, -2);
            Prefabs.Local(Make.Text("text_position_label", null, "", 2.5f, -2), "challenge_position");
            // textDebug holds the object of the text labelled with the key connection_nok.
            ui.textDebug = Prefabs.Local(Make.Text("text_google_info", null, "", 6, 4.5f), "connection_nok").gameObject;
            ui.google = Make.Obj("MenuGooglePlay").AddComponent<MenuGooglePlay>();
            // A separate connect button at the top left carries ButtonGooglePlayTest.
            Make.Button("button_google_connect", null, "UI_button_google_play", -8, 4.5f, 1, 1).gameObject.AddComponent<ButtonGooglePlayTest>();
            tk2dUIItem achievements = Scenes.Labelled("button_achievements", null, "UI_button_achievement", "challenge_achievement", -4, -3);
            // The achievements button sends onClickAchievements to UI_Challenge's object.
            achievements.sendMessageTarget = ui.gameObject;
            achievements.SendMessageOnClickMethodName = "onClickAchievements";
        }
    }
}

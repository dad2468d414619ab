// The map scene: the scrolled map with one button per level of the main path, the bottom panel with
// Go and Close (a click on the map closes it too), the info bar, the toolbar with its options, the mask,
// the map intro, remove-ads and the shop notification.
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builds the map scene in code, making each object and setting each component's fields as it
    /// goes; Build is the only public entry apart from Mask, and the private helpers below each
    /// fill one part of the scene.
    /// </summary>
    public static class SceneMap
    {
        /// <summary>
        /// The map's world rectangle, centred on the origin: x runs from -12 to 12 and y from -20
        /// to 20. The map's RectCamera, the clickable background box and every cloud's rectangle
        /// all take this one value, so changing it changes all three together.
        /// </summary>
        public static readonly Rect Bounds = new Rect(-12, -20, 24, 40);
        /// <summary>
        /// Horizontal positions for the level buttons, taken in turn by level index. With twelve
        /// entries, level 12 takes -6 again, so the path zigzags left and right while y climbs.
        /// </summary>
        static readonly float[] columns = { -6, -2, 3, 6, 2, -3, -6, -2, 3, 6, 2, -3 };

        public static void Build()
        {
            Camera camera = Make.Camera("Main Camera", 0, 0, -10);
            GameObject map = Make.Obj("map");
            Make.AddSprite(map, "map_background").transform.localPosition = new Vector3(0, 0, 2);
            // The buttons container, the links, the clouds, the hills and the click box are all
            // made as children of map, so they move with it.
            map.AddComponent<RectCamera>().rectangle = Bounds;

            UI_MapScroll scroll = Make.Obj("map_scroll").AddComponent<UI_MapScroll>();
            scroll.map = map;
            // The scroll gets a UI_Manager of its own, made here. The controller's manager is a
            // different one, read from Game.instance below.
            scroll.managerScroll = Make.Obj("UI_Manager").AddComponent<UI_Manager>();
            scroll.listButtonContainer = Make.Obj("buttons", map);
            scroll.worldAndLevelManager = Content.World;
            scroll.audioClipSoundMap = Make.Clip("map_scroll", 0.5f);
            scroll.myCamera = camera;
            // Only the first path of the world gets buttons. An empty pathsLevel makes this
            // indexing throw.
            PathLevel path = Content.World.pathsLevel[0];
            // This entry shares listButtonContainer with the scroll. Its buttons list is filled in
            // level order by the loop below, so buttons[i] belongs to path.levels[i].
            var pathButtons = new UI_MapScroll.PathButtons
            {
                pathLevelID = path.id,
                path = path,
                buttonsContainer = scroll.listButtonContainer,
                buttons = new List<UI_ButtonLevel>()
            };
            scroll.paths.Add(pathButtons);
            // previous holds the last button made. Each button after the first gets a link back to
            // it, and the first level gets none.
            UI_ButtonLevel previous = null;
            for (int i = 0; i < path.levels.Count; i++)
            {
                LevelAll level = path.levels[i];
                // Worked example: level 0 sits at (-6, -17), level 1 at (-2, -13.3) and level 5 at
                // (-3, 1.5). The top edge of Bounds, y 20, is reached at level 10.
                UI_ButtonLevel button = LevelButton(level, scroll.listButtonContainer, columns[i % columns.Length], -17 + 3.7f * i);
                if (previous != null)
                {
                    // Link reads both buttons' transform positions, so both must already be
                    // placed. LevelButton places each button when it makes it.
                    button.link = Link(map, previous, button);
                }
                pathButtons.buttons.Add(button);
                previous = button;
            }

            UI_MapWorldController controller = Make.Obj("map_controller").AddComponent<UI_MapWorldController>();
            Make.Audio(controller.gameObject, Make.Clip("level_click", 0.3f));
            controller.map = scroll;
            // When no Game is running, Game.instance is null and the controller gets a null
            // manager instead of failing here.
            controller.manager = Game.instance == null ? null : Game.instance.UI_Manager;
            // The window is a HUD object held by the camera. Panel puts the bottom panel under it
            // later, so this must be set before Panel is called.
            controller.window = Scenes.Hud(camera, "window", 0, 0);
            controller.effectLevelSelectedPrefab = Prefabs.LevelSelected;
            controller.timeBottomToShow = 0.5f;
            controller.layer = Mask(camera);
            // A box the size of Bounds (24 by 40) at local z 1 on the map. It takes clicks and
            // sends mapClicked to the controller's object.
            tk2dUIItem background = Make.Obj("map_background", map, 0, 0, 1).AddComponent<tk2dUIItem>();
            Make.Box(background.gameObject, Bounds.width, Bounds.height, false);
            background.sendMessageTarget = controller.gameObject;
            background.SendMessageOnClickMethodName = "mapClicked";
            // Panel reads controller.window and fills the controller's panel fields, so it runs
            // after the window is assigned.
            Panel(camera, controller);

            InfoBar(camera);
            // Options returns the shop button's object, and the notification sprite is made as its
            // child so it shows on that button.
            GameObject shopButton = Options(camera);
            GameObject notification = Make.Sprite("notification_shop", shopButton, "UI_notification", 0.6f, 0.5f, -0.1f).gameObject;
            Make.Anim(notification, "notification_pop", 1f, WrapMode.Loop);
            // The notification starts hidden. The controller keeps the reference so it can show it
            // later.
            notification.SetActive(false);
            controller.notification_shop_characterUnlocked = notification;

            GameObject noAds = Make.Button("button_remove_ads", Scenes.Hud(camera, "remove_ads", 8.5f, 3.5f), "UI_button_noads", 0, 0).gameObject;
            // The label starts empty and is passed to Prefabs.Local with the key button_noads, as
            // every other label in these scenes is.
            Prefabs.Local(Make.Text("button_remove_ads_text", noAds, "", 0, 0, -0.1f), "button_noads");
            noAds.AddComponent<ButtonRemoveAds>();

            Scenery(map);
            // The map asks for the Menu music name, not a name of its own.
            Scenes.Switcher("Menu");

            UI_Intro_Map intro = Make.Obj("map_intro_controller").AddComponent<UI_Intro_Map>();
            intro.prefabIntroMap = Prefabs.IntroMap;
            intro.parent = camera.gameObject;
            // The intro is held by the camera at z 9, one unit nearer the camera than the HUD
            // default of 10.
            intro.position = new Vector3(0, 0, 9);
            intro.scale = Vector3.one;
        }

        // Clouds drifting over the map and hills moving behind it at their depth.
        static void Scenery(GameObject map)
        {
            // Four clouds start on a diagonal, from cloud 0 at (-10, -15) to cloud 3 at (8, 12).
            // Their set speeds are 0.3, 0.5, 0.7 and 0.9, and randomSpeed is on with a range of
            // 0.3 to 1.
            for (int i = 0; i < 4; i++)
            {
                CloudRectangle cloud = Make.Sprite("cloud_" + i, map, "map_cloud", -10 + 6 * i, -15 + 9 * i, -1).gameObject.AddComponent<CloudRectangle>();
                cloud.rectangle = Bounds;
                cloud.randomY = true;
                cloud.randomSpeed = true;
                cloud.rangeSpeed = new CloudRectangle.RangeFloat { min = 0.3f, max = 1f };
                cloud.speed = 0.3f + 0.2f * i;
                // Both magnet sides are NONE, so the cloud is tied to neither edge of its
                // rectangle.
                cloud.horizontal = RectCamera.SIDE_MAGNET_HORIZONTAL.NONE;
                cloud.vertical = RectCamera.SIDE_MAGNET_VERTICAL.NONE;
            }
            for (int i = 0; i < 2; i++)
            {
                // Two hills, at (-6, -10) and (6, 10), sit at local z 4, deeper than the
                // background at z 2. Parallax is turned off on x.
                ParallaxItem hills = Make.Sprite("hills_" + i, map, "map_hills", -6 + 12 * i, -10 + 20 * i, 4).gameObject.AddComponent<ParallaxItem>();
                hills.z = 0.3f;
                hills.parallaxX = false;
            }
        }

        /// <summary>
        /// Makes one level button at (x, y) under parent. The button type depends on the level:
        /// boss, race or plain. Only the boss and race cases add anything of their own.
        /// </summary>
        static UI_ButtonLevel LevelButton(LevelAll level, GameObject parent, float x, float y)
        {
            GameObject go = Make.Obj("level_" + level.id, parent, x, y);
            // Every button starts with the locked icon sprite.
            Make.AddSprite(go, UI_ButtonLevel.SPRITE_LEVEL_ICON_LOCKED);
            // A 1.6 by 1.6 box and a tk2dUIItem make the button clickable.
            Make.Box(go, 1.6f, 1.6f, false);
            go.AddComponent<tk2dUIItem>();
            UI_ButtonLevel button;
            // The boss test runs first, so a boss level whose description name contains race still
            // gets the boss button.
            if (level.id == Game.ID_LEVEL_BOSS)
            {
                button = go.AddComponent<UI_ButtonLevelBoss>();
            }
            else if (level.levelDescription.name.Contains("race"))
            {
                // A race level is found by the substring race in its description name.
                // string.Contains is ordinal, so the match is case-sensitive.
                UI_ButtonLevelRace race = go.AddComponent<UI_ButtonLevelRace>();
                race.UI_icon_redGem1 = Make.Sprite("red_gem_1", go, "UI_redgem", 0, 0.9f, -0.1f);
                race.UI_icon_redGem2 = Make.Sprite("red_gem_2", go, "UI_redgem", 0.6f, 0.9f, -0.1f);
                // Both red gems start hidden.
                race.UI_icon_redGem1.gameObject.SetActive(false);
                race.UI_icon_redGem2.gameObject.SetActive(false);
                button = race;
            }
            else
            {
                button = go.AddComponent<UI_ButtonLevel>();
            }
            button.ID = level.id;
            button.UI_textName = Make.Text("name", go, "", 0, 0, -0.1f);
            button.UI_textNumberGemNeeded = Make.Text("need", go, "", 0, -0.2f, -0.1f);
            UI_ButtonLevelRace isRace = button as UI_ButtonLevelRace;
            // On a race button, the medal slots reuse its two red gem sprites, so no time medal or
            // trophy sprite is made. Other buttons get new medal sprites at (-0.6, 0.9) and (0.6,
            // 0.9).
            button.UI_icon_medal_time = isRace != null ? isRace.UI_icon_redGem1 : Make.Sprite("medal_time", go, "UI_timemedal", -0.6f, 0.9f, -0.1f);
            button.UI_icon_medal_gem = isRace != null ? isRace.UI_icon_redGem2 : Make.Sprite("medal_gem", go, "UI_gemtrophy", 0.6f, 0.9f, -0.1f);
            // Every button gets its own red_gem sprite, placed at the same spot as the time medal
            // slot.
            button.UI_icon_red_gem = Make.Sprite("red_gem", go, "UI_redgem", -0.6f, 0.9f, -0.1f);
            // The wing sits at z 0.1, behind the button's other sprites, and starts hidden.
            button.wing = Make.Sprite("wing", go, "UI_wing", 0, 0, 0.1f).gameObject;
            button.wing.SetActive(false);
            button.unlockEffect_prefab = Prefabs.UnlockEffect;
            button.unlockEffectMedalTime_prefab = Prefabs.UnlockTime;
            button.unlockEffectGemTrophy_prefab = Prefabs.UnlockTrophy;
            // This uses the same test as the boss branch above, so it is true exactly when a
            // UI_ButtonLevelBoss was added.
            button.isFinalLevel = level.id == Game.ID_LEVEL_BOSS;
            return button;
        }

        // The path segment from the previous level's button to this one.
        static GameObject Link(GameObject map, UI_ButtonLevel from, UI_ButtonLevel to)
        {
            // The link takes its name from the destination button (link_level_ plus the level id)
            // and sits at local z 1 on the map.
            GameObject link = Make.Obj("link_" + to.name, map, 0, 0, 1);
            Ferr2D_Path path = link.AddComponent<Ferr2D_Path>();
            // Two vertices give one straight segment, from the previous button to this one.
            path.pathVerts.Add(from.transform.position);
            path.pathVerts.Add(to.transform.position);
            Ferr2DT_PathTerrain terrain = link.AddComponent<Ferr2DT_PathTerrain>();
            terrain.createCollider = false;
            // Each link gets a new Diffuse material of its own.
            terrain.TerrainMaterial = new Material(Shader.Find("Diffuse")) { name = "map_path" };
            // RecreatePath runs last, after the vertices, the collider flag and the material are
            // set, so it builds from all three.
            terrain.RecreatePath();
            return link;
        }

        /// <summary>
        /// Builds a dark HUD layer at z 11 and returns its UI_Mask, with the object left inactive.
        /// </summary>
        public static UI_Mask Mask(Camera camera)
        {
            GameObject mask = Scenes.Hud(camera, "mask", 0, 0, 11);
            // The colour starts as black with alpha 0, so the layer is invisible until something
            // changes it.
            Make.AddSprite(mask, "UI_mask").color = new Color(0, 0, 0, 0);
            // It is scaled 30 by 20 so it spreads over the view.
            mask.transform.localScale = new Vector3(30, 20, 1);
            UI_Mask layer = mask.AddComponent<UI_Mask>();
            mask.SetActive(false);
            return layer;
        }

        static void Panel(Camera camera, UI_MapWorldController controller)
        {
            // The bottom panel is a child of controller.window, at y -3.5 and z -1.
            GameObject panel = Make.Sprite("panel_bottom", controller.window, "UI_panel_bottom", 0, -3.5f, -1).gameObject;
            // Time sits on the left at x -3, gems in the centre and the time medal text at x 3.
            // The locked text shares the centre with gems. The icons sit at x -5, 5 and 6.5.
            var info = new UI_MapWorldController.Info_PanelBottom
            {
                gameObject = panel,
                textNameLevel = Make.Text("text_level_name", panel, "", 0, 1f, -0.1f),
                textTime = Make.Text("text_time", panel, "", -3, 0, -0.1f),
                textGems = Make.Text("text_gems", panel, "", 0, 0, -0.1f),
                textTimeMedal = Make.Text("text_time_medal", panel, "", 3, 0, -0.1f),
                textInfoLocked = Make.Text("text_locked", panel, "", 0, 0, -0.1f),
                icon_redGem = Make.Sprite("icon_red_gem", panel, "UI_redgem", -5, 0, -0.1f).gameObject,
                icon_medalTime = Make.Sprite("icon_medal_time", panel, "UI_timemedalpedestal", 5, 0, -0.1f).gameObject,
                icon_medalGem = Make.Sprite("icon_medal_gem", panel, "UI_gemrophypedestal", 6.5f, 0, -0.1f).gameObject
            };
            controller.info_panelBottom = info;
            // Close is a 1 by 1 button at the panel's top right, (7.5, 1.2).
            controller.buttonClose = Make.Button("button_close", panel, "UI_button_close", 7.5f, 1.2f, 1, 1, -0.1f).gameObject;
            // Go is a HUD object of its own at z 9, not a child of the panel. It is a 2 by 2
            // button at the centre.
            controller.buttonGo = Make.Button("button_go", Scenes.Hud(camera, "go", 0, 0, 9), "UI_button_go", 0, 0, 2, 2).gameObject;
        }

        static void InfoBar(Camera camera)
        {
            UI_InfoBar bar = Scenes.Hud(camera, "info_bar", 0, 0).AddComponent<UI_InfoBar>();
            // The toolbar is a button 8 by 1.2 at (4, 5), and its RectCamera rectangle has the
            // same size.
            GameObject toolbar = Make.Button("info_toolbar", bar.gameObject, "UI_infobar", 4, 5, 8, 1.2f).gameObject;
            toolbar.AddComponent<RectCamera>().rectangle = new Rect(0, 0, 8, 1.2f);
            bar.toolbar = toolbar;
            // The four counters sit 2 units apart, from x -3 to 3.
            bar.text_blueGem = Make.Text("text_gems", toolbar, "", -3, 0, -0.1f);
            bar.text_redGem = Make.Text("text_red_gems", toolbar, "", -1, 0, -0.1f);
            bar.text_timeMedal = Make.Text("text_time_medals", toolbar, "", 1, 0, -0.1f);
            bar.text_gemTrophy = Make.Text("text_gem_trophies", toolbar, "", 3, 0, -0.1f);
            bar.animation_time = 0.5f;
            bar.animation_easeType = iTween.EaseType.easeOutCubic;
            bar.ratioScreenBarForSize = 0.4f;
        }

        // The toolbar and its option menu; gives the shop button (it holds the notification).
        static GameObject Options(Camera camera)
        {
            UI_MapOption option = Scenes.Hud(camera, "map_option", 0, 0).AddComponent<UI_MapOption>();
            GameObject toolbar = Make.Sprite("option_toolbar", option.gameObject, "UI_toolbar", -6, -5).gameObject;
            toolbar.AddComponent<RectCamera>().rectangle = new Rect(0, 0, 8, 1.2f);
            option.toolbar = toolbar;
            // The four toolbar buttons sit at x -3, -1, 1 and 3, each 1.8 wide.
            option.button_challenge = Scenes.Labelled("button_challenge", toolbar, "UI_button_challenge", "button_challenge", -3, 0, 1.8f);
            option.button_achievement = Scenes.Labelled("button_achievement", toolbar, "UI_button_achievement", "button_achievement", -1, 0, 1.8f);
            option.button_shop = Scenes.Labelled("button_shop", toolbar, "UI_button_shop", "button_shop", 1, 0, 1.8f);
            option.button_option = Scenes.Labelled("button_option", toolbar, "UI_button_settings", "button_settings", 3, 0, 1.8f);
            // The option menu sits at (-6, -2.5), above the toolbar at y -5.
            GameObject menu = Make.Sprite("option_menu", option.gameObject, "UI_option_menu", -6, -2.5f).gameObject;
            option.toolbar_option = menu;
            // The sound and music sprites are chosen from MusicManager's state at build time.
            option.button_option_sound = Make.Button("button_option_sound", menu, Scenes.SoundSprite(), -1.2f, 0, 1, 1);
            option.button_option_music = Make.Button("button_option_music", menu, Scenes.MusicSprite(), 0, 0, 1, 1);
            option.button_option_exit = Make.Button("button_option_exit", menu, "UI_button_exit_map", 1.2f, 0, 1, 1);
            option.animation_time = 0.4f;
            option.animation_easeType = iTween.EaseType.easeOutCubic;
            return option.button_shop.gameObject;
        }
    }
}

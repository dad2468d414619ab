// The rigs that tutorial levels 1 to 3 and the boss level hold as items: their managers with the
// elder and its record, the dialogue system with its data and panel, the plateform, the skip button,
// the boss with its arms and weak spots, and the mini-boss and door animations.
using System.Collections.Generic;
using Assets.Script.Dialogue;
using Assets.Script.Tutorial;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// Builds four rigs and registers each of them with Prefabs.Item.
    /// </summary>
    public static class Rigs
    {
        /// <summary>
        /// Tutorial1 reads Prefabs.Items["Hook"], so a Hook entry must already be registered before
        /// this is called.
        /// </summary>
        public static void Register()
        {
            Prefabs.Item(Tutorial1());
            // Tutorials 2 and 3 each get a single dialogue, of two and three keys.
            Prefabs.Item(Tutorial(2, new[] { new[] { "tutorial_2_0", "tutorial_2_1" } }));
            Prefabs.Item(Tutorial(3, new[] { new[] { "tutorial_3_0", "tutorial_3_1", "tutorial_3_2" } }));
            Prefabs.Item(Boss());
        }

        // A dialogue system holding one DialogueData per list of keys (ids in order), with its panel.
        static DialogueSystem Dialogues(GameObject rig, string[][] dialogues)
        {
            // The dialogue system lives on a child of the rig.
            DialogueSystem system = Make.Obj("dialogue_system", rig).AddComponent<DialogueSystem>();
            system.dialogues = new List<DialogueData>();
            for (int i = 0; i < dialogues.Length; i++)
            {
                DialogueData data = ScriptableObject.CreateInstance<DialogueData>();
                // The name combines the rig's name and the index, as in "Tutorial2_dialogue_0".
                // The id is the list index, so ids run 0 to n-1 in order.
                data.name = rig.name + "_dialogue_" + i;
                data.id = i;
                // The keys are copied into a new list, so the caller's array is not shared.
                data.texts = new List<string>(dialogues[i]);
                system.dialogues.Add(data);
            }
            GameObject panel = Make.Button("dialogue_panel", rig, "UI_dialogue_panel", 0, -2.5f, 12, 2, -1).gameObject;
            DialoguePanel dialoguePanel = panel.AddComponent<DialoguePanel>();
            dialoguePanel.text = Make.Text("dialogue_text", panel, "", 0, 0, -0.1f);
            // The panel takes its button from the tk2dUIItem on the object Make.Button returned.
            dialoguePanel.button = panel.GetComponent<tk2dUIItem>();
            system.dialogPanel = dialoguePanel;
            return system;
        }

        static GameObject Plateform(GameObject rig)
        {
            GameObject plateform = Make.Sprite("plateform", rig, "plateform", 0, -0.6f).gameObject;
            // The plateform's box is tagged "Terrain". The same object is then handed to the
            // managers' step infos.
            Make.Box(plateform, 2, 0.3f, false).gameObject.tag = "Terrain";
            return plateform;
        }

        // The board slides in once the cinematic is over.
        static void Board(GameObject rig, string key)
        {
            // The board starts at (0, 8, 1), the same point as show.from, and BoardShow moves it
            // toward (-6, 4, 1).
            GameObject board = Make.Sprite("board", rig, "board", 0, 8, 1).gameObject;
            // The board text is localised by key, and every caller passes "board_key".
            Prefabs.Local(Make.Text("board_text", board, "", 0, 0, -0.1f), key);
            BoardShow show = board.AddComponent<BoardShow>();
            show.from = new Vector3(0, 8, 1);
            show.to = new Vector3(-6, 4, 1);
        }

        static GameObject Tutorial1()
        {
            GameObject rig = Make.Obj("Tutorial1");
            TutorialManager_tuto01 manager = rig.AddComponent<TutorialManager_tuto01>();
            manager.elder = SceneStory.Elder("Elder", rig, -5, -0.5f);
            Dialogues(rig, new[]
            {
                new[] { "tutorial_1_0", "tutorial_1_1" },
                new[] { "tutorial_1_2", "tutorial_1_3", "tutorial_1_4", "tutorial_1_5" },
                new[] { "tutorial_1_6" }
            });
            // The jump-button effect is a looping particle object made into a prefab. MoverCircle
            // is added afterwards, with local motion, radius 1 and speed 4.
            GameObject effect = Make.Obj("effect_button_jump");
            Make.Particles(effect, true).loop = true;
            Make.Prefab(effect);
            MoverCircle circle = effect.AddComponent<MoverCircle>();
            circle.isLocal = true;
            circle.radius = 1;
            circle.speed = 4;
            manager.effectButton_prefab = effect;
            // The skip button sits at (7, 4) on the rig, and the manager keeps both its object and
            // its tk2dUIItem.
            manager.gameobject_buttonSkip = Scenes.Labelled("button_skip", rig, "UI_button_skip", "button_skip", 7, 4).gameObject;
            manager.buttonSkip = manager.gameobject_buttonSkip.GetComponent<tk2dUIItem>();
            // Step 2 places hooks from prefabHook at the two end points (-3, 2) and (3, 2). The
            // start-position and hook lists begin empty.
            manager.step2Info = new TutorialManager_tuto01.Step2Info
            {
                yDiff = 5,
                time = 2,
                positionHookEnd = new List<Vector2> { new Vector2(-3, 2), new Vector2(3, 2) },
                prefabHook = Prefabs.Items["Hook"],
                positionHookStart = new List<Vector2>(),
                listHook = new List<IObject>()
            };
            // Step 3 needs 3 gems and uses the rig's plateform.
            manager.step3Info = new TutorialManager_tuto01.Step3Info { plateform = Plateform(rig), nbGemNeeded = 3 };
            manager.lockCameraPosition = new Vector2(0, 1);
            Board(rig, "board_key");
            return rig;
        }

        /// <summary>
        /// Number 2 builds a tuto02 manager and any other number a tuto03; the callers pass only 2
        /// and 3. Both kinds get the camera point (0, 1) and the plateform.
        /// </summary>
        static GameObject Tutorial(int number, string[][] dialogues)
        {
            GameObject rig = Make.Obj("Tutorial" + number);
            Elder elder = SceneStory.Elder("Elder", rig, -5, -0.5f);
            GameObject plateform = Plateform(rig);
            var camera = new Vector2(0, 1);
            if (number == 2)
            {
                TutorialManager_tuto02 manager = rig.AddComponent<TutorialManager_tuto02>();
                manager.elder = elder;
                manager.step1Info = new TutorialManager_tuto02.Step1Info { positionCamera = camera };
                manager.step2Info = new TutorialManager_tuto02.Step2Info { plateform = plateform };
            }
            else
            {
                TutorialManager_tuto03 manager = rig.AddComponent<TutorialManager_tuto03>();
                manager.elder = elder;
                manager.step1Info = new TutorialManager_tuto03.Step1Info { positionCamera = camera };
                manager.step2Info = new TutorialManager_tuto03.Step2Info { plateform = plateform };
            }
            // The manager is not handed this dialogue system; both simply sit on the same rig.
            Dialogues(rig, dialogues);
            Board(rig, "board_key");
            return rig;
        }

        static GameObject Boss()
        {
            GameObject rig = Make.Obj("BossManager");
            BossManager manager = rig.AddComponent<BossManager>();
            manager.step1Info = new BossManager.Step1Info { positionCamera = new Vector2(0, 2) };
            manager.step2Info = new BossManager.Step2Info { plateform = Plateform(rig) };
            // BossManager never hides it: a little lower, the swing passes over it.
            manager.step2Info.plateform.transform.localPosition = new Vector3(0, -0.8f, 0);
            // The boss camera is placed at z = -15.
            manager.Z_CameraPosition = -15;
            manager.miniBossAnimation = Make.Anim(Make.Sprite("mini_boss", rig, "mini_boss", 4, 0).gameObject, "mini_boss_leave", 1f);
            manager.doorAnimation = Make.Anim(Make.Sprite("boss_door", rig, "boss_door", 8, 0).gameObject, "boss_door_open", 1f);
            Dialogues(rig, new[] { new[] { "boss_0_0" }, new[] { "boss_0_1" } });

            // The boss sprite starts at (0, 7, 1) and takes 4 hits of health.
            GameObject bossObject = Make.Sprite("boss", rig, "boss", 0, 7, 1).gameObject;
            Boss boss = bossObject.AddComponent<Boss>();
            boss.health = 4;
            // The explosion prefab holds three bursts at x = -1, 0 and 1, lasting 0.5, 0.7 and 0.9
            // seconds. Each burst carries its own auto-destruct component, and the root carries
            // CFX_AutodestructWhenNoChildren.
            boss.prefabExplosion = Make.Obj("effect_boss_explosion");
            boss.prefabExplosion.AddComponent<CFX_AutodestructWhenNoChildren>();
            for (int i = 0; i < 3; i++)
            {
                GameObject burst = Make.Obj("burst_" + i, boss.prefabExplosion, i - 1, 0);
                Make.Particles(burst, true).duration = 0.5f + 0.2f * i;
                burst.AddComponent<CFX_AutoDestructShuriken>();
            }
            // Make.Prefab is called only after all three bursts are attached.
            Make.Prefab(boss.prefabExplosion);
            // The arms stand at x = ±5 and the eyes at x = ±1.5, mirrored about the boss.
            boss.armLeft = Arm(rig, "arm_left", -5);
            boss.armRight = Arm(rig, "arm_right", 5);
            boss.weakSpot_left = Eye(rig, "eye_left", -1.5f);
            boss.weakSpot_right = Eye(rig, "eye_right", 1.5f);
            manager.boss = boss;
            return rig;
        }

        // An arm that kills on touch, attacking from its wait positions.
        static BossArm Arm(GameObject rig, string name, float x)
        {
            BossArm arm = Prefabs.Thing<BossArm>(name, "boss_arm", 0.8f);
            arm.transform.parent = rig.transform;
            arm.gameObject.AddComponent<Spike>();
            Make.Audio(arm.gameObject);
            arm.attackInfo = new BossArm.AttackInfo();
            // The arm starts at its default position (x, 6, 0).
            arm.defaultPosition = new Vector3(x, 6, 0);
            arm.transform.localPosition = arm.defaultPosition;
            // For the left arm (x = -5), the first attack waits at (-5, 7) and strikes (-3, 0);
            // the second waits at (-2.5, 7) and strikes (-1, 1). The right arm mirrors these
            // points.
            arm.attackPositions = new List<BossArm.PositionAttack>
            {
                new BossArm.PositionAttack { positionWait = new Vector3(x, 7, 0), positionAttack = new Vector3(x * 0.6f, 0, 0) },
                new BossArm.PositionAttack { positionWait = new Vector3(x * 0.5f, 7, 0), positionAttack = new Vector3(x * 0.2f, 1, 0) }
            };
            arm.clip_boss_attack = Make.Clip("boss_attack", 0.5f);
            arm.clip_boss_prepare = Make.Clip("boss_prepare", 1f);
            return arm;
        }

        static WeakSpot Eye(GameObject rig, string name, float x)
        {
            WeakSpot eye = Prefabs.Thing<WeakSpot>(name, WeakSpot.spriteEyeOpen, 0.5f);
            eye.transform.parent = rig.transform;
            eye.transform.localPosition = new Vector3(x, 4.6f, 0);
            // The pupil and its start point both sit 0.1 in front of the eye. The pupil moves
            // within a radius of 0.2.
            eye.positionPupilStart = Make.Obj("pupil_start", eye.gameObject, 0, 0, -0.1f).transform;
            eye.pupil = Make.Sprite("pupil", eye.gameObject, "boss_pupil", 0, 0, -0.1f).transform;
            eye.pupilRadius = 0.2f;
            eye.effectHitByPlayer = Make.Effect("effect_boss_hit", 0.5f);
            // The shoot-back bumps with force 6 along (0, -1), straight down.
            eye.shootBackInfo = new WeakSpot.ShootBackInfo { bumperForce = 6, vectorForce = new Vector2(0, -1) };
            return eye;
        }
    }
}

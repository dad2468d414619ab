// The level editor's scene (by name, no index): a Level holding a few items, EditorManager with the
// item prefabs, DragManager, and UI_ToolsController with its toolbox (Create), play and stop. The camera
// is 5 units from the level, the depth at which EditorManager and DragManager place what they move.
using System.Collections.Generic;
using UnityEngine;

namespace GameStart
{
    public static class SceneEditor
    {
        public const string Name = "Editor";

        public static void Build()
        {
            Camera camera = Make.Camera("Main Camera", 0, 0, -5);
            GameObject levelObject = Make.Obj("Level");
            Level level = levelObject.AddComponent<Level>();
            level.infoLevel = new Level.InfoLevel(0, "editor", new Rect(-12, -8, 36, 24));
            level.levelEventInfo = new Level.LevelEventInfo { reaper = Prefabs.Reaper, timeBeforeSpawningReaper = 999 };
            level.redGemCollected = new List<int>();
            Place("Hook", levelObject, -3, 2);
            Place("Gem", levelObject, 0, 2.5f);

            EditorManager editor = Make.Obj("EditorManager").AddComponent<EditorManager>();
            editor.prefabs = new List<GameObject>(Prefabs.Items.Values);
            editor.defaultPrefab = Prefabs.Items["Hook"];
            editor.camera = camera;
            editor.level = level;
            DragManager drag = Make.Obj("DragManager").AddComponent<DragManager>();
            drag.camera = camera;

            GameObject tools = Scenes.Hud(camera, "UI_Tools", 0, 0, 4);
            GameObject window = Make.Sprite("toolbox", tools, "UI_toolbox", -7, 0).gameObject;
            UI_ToolsController controller = tools.AddComponent<UI_ToolsController>();
            controller.window = window;
            controller.buttonCreatePrefabDefault = Make.Button("button_create", window, "UI_button_create", 0, 2);
            controller.buttonToolsBox = Make.Button("button_toolbox", tools, "UI_button_toolbox", -9, 5, 1, 1);
            controller.buttonToolsPlayLevel = Make.Button("button_play", tools, "UI_button_play", 9, 5, 1, 1);
            controller.buttonToolsPlayLevel.gameObject.AddComponent<Assets.Script.GUI_System.SetCameraCorner>();
            camera.gameObject.AddComponent<RTTest>();
            controller.editorManager = editor;
            controller.dragManager = drag;
            // The toolbox is 4 units in front of the camera: laid out for 10, scaled down.
            tools.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            Make.Obj("DebugHelper").AddComponent<DebugHelper>();
        }

        // An item already in the level, draggable.
        static void Place(string prefab, GameObject level, float x, float y)
        {
            GameObject go = Object.Instantiate(Prefabs.Items[prefab], new Vector3(x, y, 0), Quaternion.identity) as GameObject;
            go.name = prefab;
            go.transform.parent = level.transform;
            go.AddComponent<Drag>();
        }
    }
}

// The level devices and hazards as prefabs (hooks with behaviours, movers, spikes, bumpers, bee nest,
// blocks, terrain) and the levels that hold them, their settings carried by the component creators.
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;
using static GameStart.Levels;

namespace GameStart
{
    /// <summary>
    /// Register builds the device prefabs into Prefabs.Items. Forest2, Desert1, Graveyard1 and
    /// Dungeon1 place them with Levels.At and, where a setting differs from the prefab, with a
    /// creator taken from that prefab.
    /// </summary>
    public static class Devices
    {
        // Movers without a creator hold world positions: these are where their levels put them.
        static readonly Vector2 pendulumPivot = new Vector2(20, 7), spikePivot = new Vector2(9, 6);

        /// <summary>
        /// Must run before the level builders: Prefab&lt;T&gt; and Prefabs.Items look devices up by
        /// the names registered here.
        /// </summary>
        public static void Register()
        {
            Dictionary<string, GameObject> items = Prefabs.Items;
            // One explosion effect is shared by the bomb hook and the bumper.
            GameObject explosion = Make.Effect("effect_explosion", 1f);

            HookGear gear = Prefabs.Hook<HookGear>("HookGear", "hook_gear");
            // The gear's moving part is a child sprite object.
            gear.gear = Make.Sprite("gear", gear.gameObject, "gear", 0, 0, 0.1f).gameObject;
            gear.goBothWay = true;
            Prefabs.Item(gear.gameObject);
            // The bridge has a 4 by 0.5 box and the Terrain tag, like the blocks and the terrain
            // below.
            GameObject bridge = Make.Obj("Drawbridge");
            Make.AddSprite(bridge, "drawbridge");
            Make.Box(bridge, 4, 0.5f, false);
            bridge.tag = "Terrain";
            bridge.AddComponent<Drawbridge>();
            Prefabs.Item(bridge);

            GameObject lever = Make.Obj("LeverHook");
            Lever l = Make.Sprite("lever", lever, "lever").gameObject.AddComponent<Lever>();
            Make.Box(l.gameObject, 1, 1, true);
            // The lever's hook is a child placed 2 right and 2 up from it. This hook has a timer
            // of 4; the button's hook below has none.
            l.activeable = Prefabs.Hook<HookActivate>("hook_activate", "hook_activate_off");
            l.activeable.transform.parent = lever.transform;
            l.activeable.transform.localPosition = new Vector3(2, 2, 0);
            l.activeable.useTimer = true;
            l.activeable.timeTimer = 4;
            Prefabs.Item(lever);
            GameObject button = Make.Obj("ButtonHook");
            // The button is also a child of its holder, so both are placed as one item.
            ButtonPlayer b = Prefabs.Thing<ButtonPlayer>("button_player", "button_player", 0.5f);
            b.playerCanGoThrowItem = true;
            b.transform.parent = button.transform;
            b.activeable = Prefabs.Hook<HookActivate>("hook_button", "hook_activate_off");
            b.activeable.transform.parent = button.transform;
            b.activeable.transform.localPosition = new Vector3(2, 2, 0);
            Prefabs.Item(button);

            HookBomb bomb = Prefabs.Hook<HookBomb>("HookBomb", "hook_bomb");
            // The fuse clip lasts 3 s, the same as the fuse sound and timeBeforeBoom.
            bomb.gameObject.AddComponent<SmoothMoves.BoneAnimation>().AddClip("fuse", 3f, 30);
            bomb.effectBomb = new HookBomb.EffectBomb { spark_prefab = Make.Effect("effect_spark", 3f).GetComponent<ParticleSystem>() };
            bomb.effect = explosion.GetComponent<ParticleSystem>();
            bomb.prefabLitSound = Make.Effect("sound_fuse", 3f);
            // playOnAwake makes the fuse sound start as soon as its effect object is created.
            Make.Audio(bomb.prefabLitSound, Make.Clip("fuse", 3f)).playOnAwake = true;
            bomb.timeBeforeBoom = 3;
            Prefabs.Item(bomb.gameObject);
            HookOneWay oneWay = Prefabs.Hook<HookOneWay>("HookOneWay", "hook_oneway");
            oneWay.clockwise = true;
            Prefabs.Item(oneWay.gameObject);
            HookShooter shooter = Prefabs.Hook<HookShooter>("HookShooter", "hook_shooter");
            // Shot from the player's place: with a collider it would hit the player at once.
            GameObject shot = Make.Effect("projectile", 1.5f);
            Make.AddSprite(shot, "projectile");
            // The projectile spins about the z axis while it flies.
            shot.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 360);
            shooter.projectil_prefab = shot.AddComponent<HookShooterProjectil>();
            Prefabs.Item(shooter.gameObject);

            Bumper bumper = Prefabs.Thing<Bumper>("Bumper", "bumper", 0.5f);
            bumper.effect = explosion.GetComponent<ParticleSystem>();
            // The prefab's force. Desert1's creator sets 10 for its bumper.
            bumper.bumperForce = 8;
            Make.Anim(bumper.gameObject, "bump", 0.3f);
            Make.Audio(bumper.gameObject, Make.Clip("bump", 0.3f));
            Prefabs.Item(bumper.gameObject);

            Hook pathHook = Prefabs.Hook<Hook>("HookPath");
            // A single waypoint at the origin. Desert1 sets a two-point path through the creator.
            pathHook.gameObject.AddComponent<MoverPath>().waypoints = new List<Vector2> { Vector2.zero };
            Prefabs.Item(pathHook.gameObject);
            GameObject circle = Make.Obj("HookCircle");
            Hook onCircle = Prefabs.Hook<Hook>("hook_circle");
            // The hook is a child of an empty holder, and its MoverCircle is local with radius 2,
            // so the circle follows where the holder is placed.
            onCircle.transform.parent = circle.transform;
            MoverCircle round = onCircle.gameObject.AddComponent<MoverCircle>();
            round.isLocal = true;
            round.radius = 2;
            Prefabs.Item(circle);
            MoverPendulum swing = Prefabs.Hook<Hook>("HookPendulum").gameObject.AddComponent<MoverPendulum>();
            // A world position, which is why Desert1 places this item at pendulumPivot itself.
            swing.positionPivot = pendulumPivot;
            swing.radius = 3;
            Prefabs.Item(swing.gameObject);
            Hook follow = Prefabs.Hook<Hook>("HookFollow");
            follow.gameObject.AddComponent<MoverFollow>().speed = 0.5f;
            Prefabs.Item(follow.gameObject);
            // The fireball carries a Spike component and adds a MoverFireBall with these timings.
            // Desert1 changes only time, to 1.2.
            Spike fire = Prefabs.Thing<Spike>("FireBall", "fireball", 0.4f);
            MoverFireBall fall = fire.gameObject.AddComponent<MoverFireBall>();
            fall.diff = new Vector2(0, 4);
            fall.time = 1;
            fall.timeFall = 1;
            fall.waitTime = 1;
            Prefabs.Item(fire.gameObject);

            SpikeMoving moving = Prefabs.Thing<SpikeMoving>("SpikeMoving", "spike", 0.4f);
            // Two waypoints 4 apart at y = -2.5, travelled at speed 2.
            moving.waypoints = new List<Vector2> { new Vector2(-2, -2.5f), new Vector2(2, -2.5f) };
            moving.speed = 2;
            Prefabs.Item(moving.gameObject);
            SpikePendulum pendulum = Prefabs.Thing<SpikePendulum>("SpikePendulum", "spike_ball", 0.5f);
            // Also a world position, matched by Graveyard1's placement at spikePivot.
            pendulum.positionPivot = spikePivot;
            pendulum.radius = 2.5f;
            Prefabs.Item(pendulum.gameObject);
            BeeNest nest = Prefabs.Thing<BeeNest>("BeeNest", "bee_nest", 0.5f);
            // Each bee is made from a Spike thing. The squared radii 16 and 49 are distances of 4
            // and 7.
            nest.beePrefab = Make.Prefab(Prefabs.Thing<Spike>("bee", "bee", 0.2f).gameObject);
            nest.radiusSquaredAssault = 16;
            nest.radiusSquaredLeaveAlone = 49;
            nest.speedBee = 2;
            nest.bees = new List<GameObject>();
            Prefabs.Item(nest.gameObject);
            GameObject block = Make.Obj("Block");
            Make.AddSprite(block, "block");
            Make.Box(block, 1, 1, false).gameObject.tag = "Terrain";
            block.AddComponent<Block>();
            Prefabs.Item(block);
            GameObject spam = Make.Obj("BlockSpam");
            Make.AddSprite(spam, "block_spam");
            Make.Box(spam, 1, 1, false).gameObject.tag = "Terrain";
            // Unlike Block, BlockSpam is set with nbHit 2.
            spam.AddComponent<BlockSpam>().nbHit = 2;
            Prefabs.Item(spam);
            Prefabs.Item(Prefabs.Thing<BlockHit>("BlockHit", "block_hit", 0.5f).gameObject);

            GameObject terrain = Make.Obj("Terrain");
            terrain.tag = "Terrain";
            // A default two-vertex path, 4 long. Graveyard1 gives its own through
            // CreateComponentTerrain.
            terrain.AddComponent<Ferr2D_Path>().pathVerts = new List<Vector2> { new Vector2(-2, 0), new Vector2(2, 0) };
            terrain.AddComponent<Ferr2DT_PathTerrain>();
            terrain.AddComponent<Fer2DComponenent>();
            Prefabs.Item(terrain);

            // Bats flying over the graveyard along a path, one after the other.
            GameObject bats = Make.Obj("BatPath");
            iTweenPath flight = bats.AddComponent<iTweenPath>();
            flight.pathName = "bats";
            // World positions for the path. Graveyard1 places BatPath at (14, 7), the first node.
            flight.nodes = new List<Vector3> { new Vector3(14, 7, 0), new Vector3(17, 9, 0), new Vector3(20, 7, 0) };
            MoverPathSimple mover = bats.AddComponent<MoverPathSimple>();
            // Each bat is a Spike thing, sent along the path every 3 s by MoverPathSimple.
            mover.prefab = Make.Prefab(Prefabs.Thing<Spike>("bat", "bat", 0.3f).gameObject);
            mover.time = 3;
            Prefabs.Item(bats);
        }

        /// <summary>
        /// Gets component T from a registered prefab. It throws KeyNotFoundException if the name
        /// was never registered.
        /// </summary>
        static T Prefab<T>(string name) where T : Component
        {
            return Prefabs.Items[name].GetComponent<T>();
        }

        // Gear 7 turns the drawbridge 7; a lever and a player button switch their hooks; bomb,
        // one-way and shooter hooks.
        public static void Forest2()
        {
            Wide();
            // The gear and the bridge share ID 7, which links them. The gear turns at speed 0.01.
            At("HookGear", 9, 3, Gear(7, 0.01f));
            // The bridge's start position matches where it is placed. It moves to 4 above, and
            // goDown lets it return at speed 0.3.
            At("Drawbridge", 12, -2, Bridge(7, new Vector2(12, -2), new Vector2(12, 2)));
            At("LeverHook", 4, 5);
            At("ButtonHook", 15, 0);
            At("HookBomb", 20, 3);
            At("HookOneWay", 24, 3);
            At("HookShooter", 28, 3);
            // One gem 2.5 above each of the three device hooks.
            At("Gem", 20, 5.5f);
            At("Gem", 24, 5.5f);
            At("Gem", 28, 5.5f);
        }

        // The first swing of Levels.Basic, then room to the right for the devices.
        static void Wide()
        {
            // Basic(0, 0) from Levels gives the first swing.
            Basic(0, 0);
            // The camera is limited to x from -12 to 36 and y from -8 to 16, room for devices out
            // to x = 28.
            Info.limitLevelCamera = new Rect(-12, -8, 48, 24);
        }

        static ICreateComponent Gear(int id, float speed)
        {
            // The cast needs getCreator to return this creator type; any other type throws
            // InvalidCastException.
            var c = (HookGear.CreateComponentHookGear)Prefab<HookGear>("HookGear").getCreator();
            c.ID = id;
            c.speed = speed;
            return c;
        }

        static ICreateComponent Bridge(int id, Vector2 from, Vector2 to)
        {
            var c = (Drawbridge.CreateComponentDrawBridge)Prefab<Drawbridge>("Drawbridge").getCreator();
            c.ID = id;
            // Positions are stored as Vector2Serialize, the serializable form the creators keep.
            c.startPosition = new Vector2Serialize(from);
            c.endPosition = new Vector2Serialize(to);
            c.goDown = true;
            c.speedGoDown = 0.3f;
            return c;
        }

        // A bumper under the player's first fall, the movers (path, circle, pendulum, follow) and a fireball.
        public static void Desert1()
        {
            Wide();
            var bump = (Bumper.CreateComponentBumper)Prefab<Bumper>("Bumper").getCreator();
            bump.force = 10;
            // A bumper right under the start, turned -30 through az, with force 10 instead of the
            // prefab's 8.
            At("Bumper", 0, -3.5f, bump).az = -30;
            var path = (MoverPath.CreateMoverPathComponent)Prefab<MoverPath>("HookPath").getCreator();
            // The path starts where the hook is placed, (8, 3), and runs 3 to the right.
            path.path = Vector2Serialize.toListVector2Serialize(new List<Vector2> { new Vector2(8, 3), new Vector2(11, 3) });
            path.speed = 1.5f;
            At("HookPath", 8, 3, path);
            At("HookCircle", 15, 3);
            At("HookPendulum", pendulumPivot.x, pendulumPivot.y);
            // This creator is built directly from the prefab rather than taken from getCreator.
            // Its speed of 0.3 replaces the prefab's 0.5.
            At("HookFollow", 24, 6, new CreateComponentMoverFollow(Prefabs.Items["HookFollow"]) { speed = 0.3f });
            var fire = (MoverFireBall.CreateMoverFireBallComponent)Prefab<MoverFireBall>("FireBall").getCreator();
            fire.time = 1.2f;
            At("FireBall", 6, -4, fire);
            At("Gem", 9.5f, 5);
            At("Gem", 15, 6);
            At("Gem", 20, 3);
        }

        // Moving and pendulum spikes, the blocks, a combo gem and terrain; the third hook swings by the
        // bee nest, the pendulum spike and the BlockHit.
        public static void Graveyard1()
        {
            Wide();
            At("Combo", 0, 4.5f);
            Ring("Gem", 0, 2, 2.5f, 120, 60, 2);
            At("SpikeMoving", 0, -2);
            // Placed at its own pivot, as the pendulum hook is in Desert1.
            At("SpikePendulum", spikePivot.x, spikePivot.y);
            At("BeeNest", 12, 5);
            At("BatPath", 14, 7);
            At("Block", 7, 4);
            At("BlockSpam", 8, 4);
            // The BlockHit sits at (10, 0), 2.5 under the hook at (10, 2.5).
            At("BlockHit", 10, 0);
            At("Hook", 10, 2.5f);
            var ground = new CreateComponentTerrain(Prefabs.Items["Terrain"]);
            // An 18-wide ground from x = -4 to 14, placed at y = -6.
            ground.pathVertex = Vector2Serialize.toListVector2Serialize(new List<Vector2> { new Vector2(-4, 0), new Vector2(14, 0) });
            At("Terrain", 0, -6, ground);
        }

        // A plain level with a scaled block (CreateComponentSize).
        public static void Dungeon1()
        {
            Basic(0, 3);
            // CreateComponentSize(3, 0.5f) gives the 1-by-1 block a size of 3 by 0.5.
            At("Block", 3, -3, new CreateComponentSize(3, 0.5f));
            At("Spike", 6, -3);
        }
    }
}

// The start's scenes: the menu, end and credits scenes (levels 0, 6 and 7) and the play level (every
// other level), built from the game's scripts with the inspector values that they need here.
// Art and sound are blank placeholders: named clips with a length, sprites and materials.
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Levels 0, 6 and 7 get only what Common makes. Any other number, including negatives or
    /// values above 7, builds the full play level, so Build(3) gives the same scene as Build(1).
    /// </summary>
    public static void Build(int level)
    {
        if (level == 0 || level == 6 || level == 7)
        {
            // The End object that Common returns stays at the origin here with no trigger
            // collider. Only the play level moves it and gives it one.
            Common();
            return;
        }

        // The ground, with a hole where the collapsing floor lies.
        Solid(Make("Ground", new Vector3(0, -0.5f, 7.5f), new Vector3(40, 1, 25)), "Level");
        Solid(Make("Ground South", new Vector3(0, -0.5f, -15.5f), new Vector3(40, 1, 9)), "Level");
        // Together the pieces span x from -20 to 20 with their tops at y 0. In the strip z -11 to
        // -5, West covers x -20 to -12 and East covers x -4 to 20, which leaves an 8 by 6 gap
        // centred on x -8, z -8; the Floor below has exactly that position and scale.
        Solid(Make("Ground West", new Vector3(-16, -0.5f, -8), new Vector3(8, 1, 6)), "Level");
        Solid(Make("Ground East", new Vector3(8, -0.5f, -8), new Vector3(24, 1, 6)), "Level");

        GameObject player = Make("Player", new Vector3(0, 1, 0), new Vector3(1, 1, 1));
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Rigidbody>();
        // The ground's top is at y 0 (centre -0.5, height 1). With the player's centre at y 1,
        // this 2-unit-tall collider reaches exactly down to it, and groundCheckDistance 1.1 is 0.1
        // more than that gap from centre to ground.
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        Player body = player.AddComponent<Player>();
        body.MaxSpeed = 8;
        body.groundCheckDistance = 1.1f;
        // item1 gets the spooker's parent object, not its thrown ball.
        body.item1 = Spooker();
        body.item2 = Switch();
        // Clips numbers its names from 1, so this gives jump 1 and jump 2, each 0.5 s long.
        body.thejump = Clips("jump", 2, 0.5f);
        body.walk = Clips("walk", 2, 0.5f);
        body.land = Clips("land", 2, 0.3f);
        body.jumpgrunt = Clips("jump grunt", 2, 0.5f);
        body.landgrunt = Clips("land grunt", 2, 0.5f);
        body.jumpgruntvolume = body.landgruntvolume = 0.5f;
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.ItemSprites = new[] { new Sprite("Spooker"), new Sprite("Switch") };
        controller.vertThrowoffset = 0.5f;
        Make("Player Mesh", new Vector3(0, 1, 0), new Vector3(1, 2, 1), player.transform).AddComponent<SkinnedMeshRenderer>();

        GameObject camera = Make("Main Camera", new Vector3(0, 2.7f, -3), new Vector3(1, 1, 1));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ThirdPersonCamera>().player = player.transform;

        Transform ui = Canvas("UI", true);
        Make("Item Image", Vector3.zero, new Vector3(1, 1, 1), ui).AddComponent<Image>();
        Make("Crosshair", Vector3.zero, new Vector3(1, 1, 1), ui).AddComponent<Image>().enabled = false;
        Canvas("Menu", false);

        // Two boards, the first on top; Back makes a new first board from its prefab.
        Transform boards = Canvas("Tutorials", true);
        // The prefab has no parent, unlike the two boards under the Tutorials canvas. Every board
        // script, the prefab's own included, gets it as tutorial1.
        GameObject firstBoard = Prefab("Tutorial 1", Vector3.zero, new Vector3(1, 1, 1), null);
        firstBoard.AddComponent<tutorial>().tutorial1 = firstBoard;
        Make("Tutorial 2", Vector3.zero, new Vector3(1, 1, 1), boards).AddComponent<tutorial>().tutorial1 = firstBoard;
        // Tutorial 1 is added after Tutorial 2, which makes it the later child of the canvas, the
        // order that puts it on top. Swapping these two lines would put Tutorial 2 on top instead.
        Make("Tutorial 1", Vector3.zero, new Vector3(1, 1, 1), boards).AddComponent<tutorial>().tutorial1 = firstBoard;

        // The door's 2 by 2 by 2 trigger surrounds (-8, 1, 0). Its thin Deur child sits 1 unit
        // further along z, and each of the two has its own Animation.
        GameObject door = Make("Door", new Vector3(-8, 1, 0), new Vector3(1, 1, 1));
        Trigger(door, new Vector3(2, 2, 2));
        door.AddComponent<Animation>();
        door.AddComponent<DoorOpen>();
        Make("Deur", new Vector3(-8, 1, 1), new Vector3(2, 2, 0.2f), door.transform).AddComponent<Animation>();

        // The eye sits at (8, 2, -6). The barrier trigger at (8, 1, 0) is about 6.1 units from it,
        // and the player's start is about 10.
        EyeTracker eye = Make("Eye", new Vector3(8, 2, -6), new Vector3(1, 1, 1)).AddComponent<EyeTracker>();
        eye.player = player;
        eye.maxAngle = 45;
        eye.maxDistance = 15;
        eye.layers = 1;
        // On the layer that the eye's rays leave out, so that the eye sees the player inside it.
        GameObject gate = Make("Barrier Trigger", new Vector3(8, 1, 0), new Vector3(1, 1, 1));
        gate.layer = 2;
        Trigger(gate, new Vector3(2, 2, 2));
        ObstructionTrigger barriers = gate.AddComponent<ObstructionTrigger>();
        barriers.eye = eye;
        // Both barrier roots line up with the gate at x 8, z 0. The top one is 10 units above the
        // gate's centre; the bottom one is 6 below, spanning y -6 to -4, wholly under the ground's
        // top.
        barriers.obstructionRootTop = Make("Barrier Top", new Vector3(8, 11, 0), new Vector3(2, 2, 0.5f));
        barriers.obstructionRootBottom = Make("Barrier Bottom", new Vector3(8, -5, 0), new Vector3(2, 2, 0.5f));

        // Floor gets a trigger but no solid collider. Its unit trigger, scaled by 8, 1, 6, spans
        // the whole gap in the ground.
        GameObject floor = Make("Floor", new Vector3(-8, -0.1f, -8), new Vector3(8, 1, 6));
        floor.AddComponent<MeshRenderer>();
        Trigger(floor, new Vector3(1, 1, 1));
        FloorScript collapse = floor.AddComponent<FloorScript>();
        collapse.tile1 = Tile("Tile A");
        collapse.tile2 = Tile("Tile B");
        collapse.tileLife = 2;

        // The smasher hangs 5.5 units up over Ground East, just beside the gap. Its kinematic
        // Rigidbody keeps gravity and forces from moving it.
        GameObject smasher = Make("Smasher", new Vector3(0, 5.5f, -8), new Vector3(2, 1, 2));
        Trigger(smasher, new Vector3(1, 1, 1));
        smasher.AddComponent<Rigidbody>().isKinematic = true;
        SmasherObject hammer = smasher.AddComponent<SmasherObject>();
        hammer.StartTime = 1;
        hammer.timer = 2;
        // This is the player's start position.
        hammer.resetPos = new Vector3(0, 1, 0);
        hammer.deathsquelch = new AudioClip("death squelch", 1);
        hammer.death_inbetween = new AudioClip("death in between", 1);

        Mover<HorizontalMovement>("HorizontalMovement", new Vector3(0, 2.5f, 7), new Vector3(3, 3, 1), 2, 3);
        GrowMovement grow = Mover<GrowMovement>("GrowMovement", new Vector3(-6, 0.5f, 10), new Vector3(2, 1, 2), 0.02f, 3);
        grow.shrink = 2;
        Mover<WoblyMovement>("WoblyMovement", new Vector3(6, 0.5f, 10), new Vector3(2, 1, 2), 2, 10);

        // End is moved onto Ground East at (8, 1, -8) and given a 2 by 2 by 2 trigger, which it
        // lacks in the other levels.
        GameObject end = Common();
        end.transform.position = new Vector3(8, 1, -8);
        Trigger(end, new Vector3(2, 2, 2));
    }

    // What every scene holds: the load screen, the level end, the music and the mute toggles.
    static GameObject Common()
    {
        Make("Mute", Vector3.zero, new Vector3(1, 1, 1)).AddComponent<Mute>();
        Make("Loading Text", Vector3.zero, new Vector3(1, 1, 1), Canvas("Loadscreen", false)).AddComponent<Text>();
        GameObject end = Make("End", Vector3.zero, new Vector3(1, 1, 1));
        end.AddComponent<EndTrigger>();
        end.AddComponent<AudioDoorCreak>().possiblesounds = Clips("door creak", 2, 1);
        GameObject music = Make("Music", Vector3.zero, new Vector3(1, 1, 1));
        music.AddComponent<AudioSource>().volume = 0.5f;
        music.AddComponent<AudioMusic>().possiblesounds = Clips("music", 3, 3);
        return end;
    }

    /// <summary>
    /// T must derive from ObjectMovement, which holds speed and distance. The object ends up with a
    /// solid box collider from Solid, a second collider that is a trigger, and a Rigidbody without
    /// gravity.
    /// </summary>
    static T Mover<T>(string name, Vector3 position, Vector3 scale, float speed, float distance) where T : ObjectMovement
    {
        GameObject mover = Make(name, position, scale);
        Solid(mover, "Interactable");
        // Drag stands in for the ground's friction, so that a ghost does not slide away.
        Rigidbody rig = mover.AddComponent<Rigidbody>();
        rig.useGravity = false;
        rig.drag = 5;
        Trigger(mover, new Vector3(1, 1, 1));
        mover.AddComponent<ParticleSystem>();
        T movement = mover.AddComponent<T>();
        movement.speed = speed;
        movement.distance = distance;
        return movement;
    }

    // The spooker: a parent with a child that is thrown.
    static GameObject Spooker()
    {
        // Both the parent and the ball are made as prefabs, with the ball under the parent. Only
        // the ball is tagged Item and carries the scripts.
        GameObject spooker = Prefab("Spooker", Vector3.zero, new Vector3(1, 1, 1), null);
        GameObject ball = Prefab("Spooker Ball", Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), spooker.transform);
        ball.tag = "Item";
        Rigidbody rig = ball.AddComponent<Rigidbody>();
        rig.useGravity = false;
        rig.drag = 1;
        ball.AddComponent<MeshCollider>().enabled = false;
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<Animation>();
        Unghoster ghost = ball.AddComponent<Unghoster>();
        ghost.start = new AudioClip("spooker start", 0.5f);
        ghost.bounce = Clips("bounce", 2, 0.3f);
        ghost.slurp = Clips("slurp", 2, 0.5f);
        ghost.powerdown = Clips("powerdown", 2, 1);
        ghost.throwForce = 15;
        ghost.timer = 3;
        ghost.materials = new[] { new Material("Spooker Green"), new Material("Spooker Blue") };
        return spooker;
    }

    // The switch, a sweets dispenser that shoots Pez.
    static GameObject Switch()
    {
        // The dispenser and its Pez are separate prefabs. The Pez is not a child and is reachable
        // only through ghostSwitch.pez; both are tagged Item.
        GameObject dispenser = Prefab("Switch", Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), null);
        dispenser.tag = "Item";
        dispenser.AddComponent<Animation>();
        GhostSwitch ghostSwitch = dispenser.AddComponent<GhostSwitch>();
        ghostSwitch.shootaudio = Clips("shot", 2, 0.3f);
        ghostSwitch.switched = Clips("switched", 2, 1);
        ghostSwitch.shootaudiovolume = 0.8f;
        GameObject pez = ghostSwitch.pez = Prefab("Pez", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), null);
        pez.tag = "Item";
        pez.AddComponent<Rigidbody>().useGravity = false;
        pez.AddComponent<BoxCollider>();
        pez.AddComponent<AudioSource>();
        Pez sweet = pez.AddComponent<Pez>();
        sweet.speed = 20;
        sweet.flying = Clips("pez flying", 1, 1);
        sweet.audiohit = Clips("pez hit", 2, 0.5f);
        sweet.doublehit = Clips("pez double hit", 1, 0.5f);
        return dispenser;
    }

    /// <summary>
    /// Each tile is a solid 2 by 0.2 by 2 prefab tagged Level like the ground, with a kinematic
    /// Rigidbody and its Tile script disabled.
    /// </summary>
    static GameObject Tile(string name)
    {
        GameObject tile = Prefab(name, Vector3.zero, new Vector3(2, 0.2f, 2), null);
        Solid(tile, "Level");
        tile.AddComponent<Rigidbody>().isKinematic = true;
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<Tile>().enabled = false;
        return tile;
    }

    static Transform Canvas(string name, bool enabled)
    {
        GameObject canvas = Make(name, Vector3.zero, new Vector3(1, 1, 1));
        canvas.AddComponent<Canvas>().enabled = enabled;
        return canvas.transform;
    }

    /// <summary>
    /// Scale is set first, then position, and only then the parent. With a null parent the object
    /// stays at the scene root.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Vector3 scale, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.localScale = scale;
        go.transform.position = position;
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Every caller passes a zero position, and only the spooker ball has a parent.
    /// </summary>
    static GameObject Prefab(string name, Vector3 position, Vector3 scale, Transform parent)
    {
        GameObject go = Make(name, position, scale, parent);
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// The BoxCollider keeps its default size. A later Trigger call on the same object adds a
    /// second collider rather than changing this one.
    /// </summary>
    static void Solid(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider>();
    }

    static void Trigger(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
    }

    /// <summary>
    /// Clips("music", 3, 3) gives music 1, music 2 and music 3, each 3 s long. A count of 0 gives
    /// an empty array.
    /// </summary>
    static AudioClip[] Clips(string name, int count, float length)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + " " + (i + 1), length);
        return clips;
    }
}

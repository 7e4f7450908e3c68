/*
 * Plays one scripted run from the command line. Main picks the stage and ending from the
 * arguments, and BuildScene wires the objects and references the game's scripts read. Main then
 * signs in, raises the start event, presses and releases the mouse button, and steps frames until
 * the game-over event fires or 1000 frames pass. Each Step runs one engine frame, then applies
 * gravity, landing and contact messages to the mouse itself. The static fields are set once by
 * BuildScene and shared by Step, Contact, Overlaps and Status, so BuildScene must run before any
 * frame is stepped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays one run of the game with the stand-in engine, doing the host's part. It builds
/// the scene's objects with the game's classes, signs in, taps to start, holds and releases a
/// click, moves the mouse under gravity and delivers its contacts, then posts the stage's jumps
/// and prints the leaderboard.
/// Usage: dotnet run --project example -- [LivingRoom|Kitchen|KitchenTestScene|Junkyard] [home|floor|trap]
/// </summary>
public static class Program
{
    /// <summary>
    /// Ground boxes go on this layer, and the ground check's mask is 1 &lt;&lt; 8 = 256, so the
    /// check circle finds only ground. The other boxes sit on layer 0 and reach the mouse only
    /// through the contacts table.
    /// </summary>
    const int GroundLayer = 8;
    /// <summary>
    /// These references are null until BuildScene fills them, and every Step and Status call reads
    /// them.
    /// </summary>
    static PlayerScript mouse;
    static Rigidbody2D body;
    static Parallex world;
    static CatController cat;
    // What the mouse touches, and whether each one is a trigger; the host delivers its contacts.
    static readonly Dictionary<GameObject, bool> contacts = new Dictionary<GameObject, bool>();
    /// <summary>
    /// HashSet.Add returns true only the first time, so each object sends its enter message once.
    /// Nothing is ever removed, so no exit message or second enter is sent for these objects.
    /// </summary>
    static readonly HashSet<GameObject> touching = new HashSet<GameObject>();
    /// <summary>
    /// Holds the ground object under the mouse, or null while airborne. Its change from null to an
    /// object and back is what sends the ground's enter and exit messages.
    /// </summary>
    static GameObject ground;
    static PlayerController controller;

    public static void Main(string[] args)
    {
        // The stage name is matched ignoring case, so kitchen selects Kitchen. A name outside the
        // enum makes Enum.Parse throw, and with no arguments LivingRoom is used.
        Singletone.SelectedStage = args.Length > 0 ? Enum.Parse<Singletone.Stages>(args[0], true) : Singletone.Stages.LivingRoom;
        // Any ending but floor builds one unbroken ground. Home and trap add their box at x 11 in
        // the world's frame, and any other word, such as xyz, leaves only the ground and the
        // cheese.
        string ending = args.Length > 1 ? args[1] : "home";
        Console.WriteLine($"Stage {Singletone.SelectedStage}, ending: {ending}");
        BuildScene(ending);

        var online = new GameObject("OnlineServicesManager").AddComponent<OnlineServicesManager>();
        online.TitleID = "MouseRunner";
        online.LoginInEditor();
        // One frame runs before the tap, so scripts that add their listeners in Start have done so
        // before OnGameStart is raised.
        Engine.Frame();
        Status("scene started");

        Console.WriteLine("Tap: the run starts");
        EventManager.Instance.OnGameStart.Invoke();
        Frames(10);
        Input.SetMouseButton(0, true);
        Status("click pressed");
        Frames(6);
        Input.SetMouseButton(0, false);
        Frames(1);
        Status("click released");

        bool over = false;
        // The won or lost argument is ignored here; any game over ends the loop below.
        EventManager.Instance.OnGameOver.AddListener(b => over = true);
        // At most 1000 steps, so a run that never ends still stops; the 200 frames after it run
        // whatever the outcome.
        for (int i = 0; i < 1000 && !over; i++) Step();
        Frames(200);
        Status("run ended");
        Console.WriteLine($"The cat ate the mouse: {(cat.RatGameObject.activeSelf ? "yes" : "no")}");

        var data = GameManager.Instance.gamedata;
        // The count comes from the per-stage GameData, not from GameManager's LivingJumps-style
        // fields that Status prints. KitchenTestScene has no field of its own and posts 0.
        int jumps = Singletone.SelectedStage == Singletone.Stages.LivingRoom ? data.LivingRoomJumps
            : Singletone.SelectedStage == Singletone.Stages.Kitchen ? data.KitchenJumps
            : Singletone.SelectedStage == Singletone.Stages.Junkyard ? data.JunkyardJumps : 0;
        // The statistic name is the stage name plus Jumps, for example JunkyardJumps, so each
        // stage has its own leaderboard.
        string stat = Singletone.SelectedStage + "Jumps";
        Console.WriteLine($"Posting {stat} = {jumps}");
        online.UpdatePlayerStat(stat, jumps);
        online.GetLeaderboard(stat);
    }

    static void BuildScene(string ending)
    {
        var events = new GameObject("EventManager").AddComponent<EventManager>();
        events.OnNewUserCreatedEvent.AddListener(() => Console.WriteLine("Login: a new account"));
        events.OnUserAlreadyExistEvent.AddListener(() => Console.WriteLine("Login: a returning account"));
        events.OnLoginFailedEvent.AddListener(() => Console.WriteLine("Login failed"));
        events.OnGameStart.AddListener(() => Console.WriteLine("Game start"));
        events.OnGameOver.AddListener(won => Console.WriteLine($"Game over: {(won ? "won" : "lost")}"));
        events.OnUpdateStatSucessEvent.AddListener(() => Console.WriteLine("Statistic posted"));
        events.OnUpdateStatFailedEvent.AddListener(() => Console.WriteLine("Statistic not posted"));
        events.OnLeaderboardEmptyEvent.AddListener(() => Console.WriteLine("Leaderboard: empty"));
        events.OnLeaderboardReadyEvent.AddListener((stat, rows) =>
        {
            Console.WriteLine($"Leaderboard {stat}:");
            // Position is printed plus one, so the row at 0 shows as 1; a row with no display name
            // shows (no name).
            foreach (var row in rows)
                Console.WriteLine($"  {row.Position + 1}. {row.DisplayName ?? "(no name)"} {row.PlayFabId} ({row.Origination}): {row.Score}");
        });

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.soundSource = Source("Music");
        audio.GameOverSound = new AudioClip { name = "GameOver" };
        audio.JumpSound = new AudioClip { name = "Jump" };
        audio.JumpSoundSource = Source("Jump");
        audio.FootStepSound = new AudioClip { name = "FootStep" };
        audio.FootStepSource = Source("FootStep");
        audio.SteelTapclip = new AudioClip { name = "SteelTap" };
        audio.SteelTapSound = Source("SteelTap");
        audio.ObjectCollectionSound = new AudioClip { name = "ObjectCollection" };
        audio.ObjectCollect = Source("ObjectCollect");
        audio.TrapSource = Source("Trap");
        audio.CameraEffect = new AudioClip { name = "CameraEffect" };
        audio.ZdepthSource = Source("Zdepth");

        // Tagged MainCamera so that Camera.main, which looks up that tag, finds it.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowScript>();

        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.StaminaSlider = new GameObject("Stamina").AddComponent<Slider>();
        // Stamina starts at 10. The spatter stays hidden until GameManager.ShowBloodSpatter moves
        // it and switches it on.
        game.StaminaSlider.value = 10;
        game.BloodSpatter = new GameObject("BloodSpatter");
        game.BloodSpatter.SetActive(false);

        // The mouse stands at (0, -2) on ground whose top is at -2.5.
        var m = new GameObject("Mouse") { tag = "Player" };
        m.transform.position = new Vector3(0, -2, 0);
        Child(m, "Visual", true);
        // The check sits 0.5 below the mouse, at y -2.5, which is the top of the ground box
        // centred at -3 with height 1. OverlapCircle's vertical gap there is max(|-2.5 + 3| - 0.5,
        // 0) = 0, within the 0.1 radius, so the mouse starts supported.
        var groundCheck = Child(m, "GroundCheck", true).transform;
        groundCheck.localPosition = new Vector3(0, -0.5f, 0);
        body = m.AddComponent<Rigidbody2D>();
        m.AddComponent<BoxCollider2D>();
        var animator = m.AddComponent<Animator>();

        cat = new GameObject("Cat").AddComponent<CatController>();
        cat.transform.position = new Vector3(-3, -1.5f, 0);
        cat.catAnimator = cat.gameObject.AddComponent<Animator>();
        cat.RatGameObject = new GameObject("CaughtRat");
        cat.MouseTransform = m.transform;
        cat.MinY = -3;
        cat.MaxY = -1.5f;
        var catRenderer = cat.gameObject.AddComponent<SpriteRenderer>();
        catRenderer.color = new Color(1, 1, 1, 0);

        mouse = m.AddComponent<PlayerScript>();
        mouse.PlayerAnimator = animator;
        mouse.CatAnimator = cat.catAnimator;
        mouse.Shadow = Child(m, "Shadow", false);
        mouse.DeathShadow = Child(m, "DeathShadow", true);
        mouse.Trap = Child(m, "Trap", false);
        mouse.PoofEffect = Child(m, "Poof", false);
        controller = m.AddComponent<PlayerController>();
        controller.PlayerAnimator = animator;
        controller.groundCheck = groundCheck;
        controller.groundCheckRadius = 0.1f;
        controller.whatIsGround = 1 << GroundLayer;
        controller.jumpForce = 5;
        controller.jumpTime = 0.3f;

        // The world scrolls left under the mouse; what it carries comes to the mouse.
        world = new GameObject("World").AddComponent<Parallex>();
        world.Speed = 3;
        world.CatRenderer = catRenderer;
        world.EndPosition = new GameObject("EndPosition").transform;
        world.EndPosition.position = new Vector3(-30, 0, 0);
        // On the floor ending the ground has a gap from 10 to 12, with the floor under it.
        if (ending != "floor") Box("Ground", "Ground", new Vector3(10, -3, 0), new Vector2(60, 1), GroundLayer);
        else
        {
            // In the world's frame the left ground spans x -20 to 10 and the right one 12 to 42.
            // The check circle at x 0 leaves the left piece once the world has scrolled past x
            // -10.1. The floor is on layer 0, so reaching it sends a collision message but does
            // not stop the fall.
            Box("Ground", "Ground", new Vector3(-5, -3, 0), new Vector2(30, 1), GroundLayer);
            Box("Ground", "Ground", new Vector3(27, -3, 0), new Vector2(30, 1), GroundLayer);
            contacts[Box("Floor", "Floor", new Vector3(11, -5, 0), new Vector2(2, 1), 0)] = false;
        }
        // The cheese is a trigger contact. At the mouse's height it overlaps while the world x is
        // between -7.75 and -6.25, since |0 - (7 + x)| must be under (1 + 0.5) / 2 = 0.75.
        contacts[Box("Cheese", "Cheese", new Vector3(7, -2, 0), new Vector2(0.5f, 0.5f), 0)] = true;
        if (ending == "home") contacts[Box("Home", "Home", new Vector3(11, -2, 0), new Vector2(1, 2), 0)] = false;
        if (ending == "trap") contacts[Box("MouseTrap", "Trap", new Vector3(11, -2.3f, 0), new Vector2(0.5f, 0.4f), 0)] = true;
    }

    static AudioSource Source(string name) => new GameObject(name).AddComponent<AudioSource>();

    /// <summary>
    /// An inactive child is inactive in the hierarchy too, so Shadow, Trap and Poof start hidden
    /// until a script switches them on.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>A box the world carries.</summary>
    static GameObject Box(string name, string tag, Vector3 position, Vector2 size, int layer)
    {
        var box = new GameObject(name) { tag = tag, layer = layer }.AddComponent<BoxCollider2D>();
        box.size = size;
        // The box is parented to the world and placed by local position. It moves as the world
        // scrolls, and the given position is in the world's frame.
        box.transform.parent = world.transform;
        box.transform.localPosition = position;
        return box.gameObject;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Step();
    }

    /// <summary>
    /// A frame, then the host's physics: gravity on the mouse's body, landing on the ground and the
    /// mouse's contacts with what the world carries.
    /// </summary>
    static void Step()
    {
        Engine.Frame();
        // Once the mouse is switched off, neither physics nor contacts run.
        if (!mouse.gameObject.activeInHierarchy) return;
        // A body that a script stops simulating or makes kinematic gets no gravity or landing, but
        // the contacts below are still checked.
        if (body.simulated && !body.isKinematic)
        {
            var support = Physics2D.OverlapCircle(controller.groundCheck.position, controller.groundCheckRadius, controller.whatIsGround);
            // Only a falling or resting body lands. A rising one takes the else branch even while
            // the circle touches ground, so the first frame of a jump sends the exit message.
            if (support && body.velocity.y <= 0)
            {
                // Landing zeroes vertical speed but does not snap the position, so where the mouse
                // rests depends on the frame it lands in.
                body.velocity = new Vector2(body.velocity.x, 0);
                if (ground == null)
                {
                    ground = support.gameObject;
                    Contact("OnCollisionEnter2D", ground);
                }
            }
            else
            {
                if (ground != null)
                {
                    Contact("OnCollisionExit2D", ground);
                    ground = null;
                }
                // Velocity is updated before position. With a 0.02 s frame the fall speed grows by
                // 0.1962 each frame, and the mouse moves by the new speed times 0.02. Only y is
                // integrated; horizontal motion comes from the world scrolling.
                body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * Time.deltaTime);
                mouse.transform.position += new Vector3(0, body.velocity.y * Time.deltaTime, 0);
            }
        }
        // The matching objects are collected before any message is sent, so a handler that hides
        // an object does not change this frame's list. Hidden objects are skipped.
        foreach (var other in contacts.Keys.Where(o => o.activeInHierarchy && Overlaps(o)).ToList())
        {
            if (touching.Add(other))
                Contact(contacts[other] ? "OnTriggerEnter2D" : "OnCollisionEnter2D", other);
        }
    }

    static void Contact(string message, GameObject other)
    {
        // Trigger messages carry the other object's BoxCollider2D, and collision messages carry a
        // Collision2D built from the object. SendMessage calls the method of that name on every
        // script on the mouse.
        mouse.gameObject.SendMessage(message, message.StartsWith("OnTrigger") ? other.GetComponent<BoxCollider2D>() : new Collision2D(other));
        Status($"{message} {other.name}");
    }

    static bool Overlaps(GameObject other)
    {
        var a = mouse.GetComponent<BoxCollider2D>();
        var b = other.GetComponent<BoxCollider2D>();
        // Centres come from transform positions, so collider offsets are ignored. The test is
        // strict, so boxes whose edges just meet do not overlap.
        Vector3 d = a.transform.position - b.transform.position;
        return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2;
    }

    static void Status(string what)
    {
        // The time is the unscaled clock, so it keeps counting while the game is paused.
        var game = GameManager.Instance;
        Console.WriteLine($"{Time.unscaledTime,5:0.00}s {what}: world x {world.transform.position.x:0.00}, cat ({cat.transform.position.x:0.00}, {cat.transform.position.y:0.00}), "
            + $"mouse ({mouse.transform.position.x:0.00}, {mouse.transform.position.y:0.00}), jumps {game.LivingJumps}/{game.KitchenJumps}/{game.JunkyardJumps}, stamina {game.StaminaSlider.value}");
    }
}

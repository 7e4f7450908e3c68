/*
 * Gives every test class a fresh scene. Derived tests add objects with Make, which creates a new
 * object holding just one component, and with Child, which parents a new object and sets its
 * active state. Run steps time in whole frames counted at 0.02 s each. The game-over listener
 * tallies results into Won and Lost, so tests can read the outcome without their own subscription.
 * BuildRun must be called by tests that need the mouse, the ground, the cat or the game manager.
 */
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Clears the stand-in engine and the game's statics that keep the first instance, then builds
/// what every scene has: the event hub, the sound manager with a clip and a source for each
/// sound, and the main camera. BuildRun adds the mouse, the ground, the game manager and the cat.
/// </summary>
public abstract class SceneTest
{
    protected readonly EventManager Events;
    protected readonly AudioManager Audio;
    protected PlayerScript Mouse;
    protected CatController Cat;
    protected GameObject Ground;
    protected int Won, Lost;

    protected SceneTest()
    {
        Engine.Clear();
        // The instance fields are nulled so the new managers can take the first-instance slot
        // again. The static flags and stage are reset so one test's state never reaches the next.
        AudioManager.instance = null;
        AudioManager.isSoundOn = AudioManager.isMusicOn = true;
        OnlineServicesManager.Instance = null;
        CatController.IsMouseTrapped = CatController.IsDown = false;
        PlayerController.grounded = false;
        Singletone.SelectedStage = Singletone.Stages.LivingRoom;

        Events = Make<EventManager>("EventManager");
        Events.OnGameOver.AddListener(won => { if (won) Won++; else Lost++; });
        Audio = Make<AudioManager>("AudioManager");
        // Reflection gives each public AudioClip field its own clip named after the field; for
        // example, the KitchenSound field gets a clip named KitchenSound.
        foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(Audio, new AudioClip { name = f.Name });
        // Each public AudioSource field not marked HideInInspector gets its own source object
        // named after the field; hidden ones stay unset.
        foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource) && !f.IsDefined(typeof(HideInInspector), false)))
            f.SetValue(Audio, Make<AudioSource>(f.Name));
        // The MainCamera tag makes it Camera.main, under which the sound tests expect missing
        // sources to be created.
        Make<Camera>("Main Camera").tag = "MainCamera";
    }

    protected static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    protected static void Run(float seconds)
    {
        // Frames equal seconds divided by 0.02, rounded, so Run(0.5f) steps 25 frames and
        // Run(1.02f) steps 51. A duration near 0.01 s or less steps none.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Frame();
    }

    /// <summary>The mouse at (0, -2) standing on the ground, and the cat 3 units behind it.</summary>
    protected void BuildRun()
    {
        var mouse = new GameObject("Mouse") { tag = "Player" };
        mouse.transform.position = new Vector3(0, -2, 0);
        Child(mouse, "Visual");
        var groundCheck = Child(mouse, "GroundCheck").transform;
        // The check point sits 0.5 below the mouse, at y -2.5. The ground box at y -3 with height
        // 1 spans -3.5 to -2.5, so the check touches it from the start.
        groundCheck.localPosition = new Vector3(0, -0.5f, 0);
        mouse.AddComponent<Rigidbody2D>();
        mouse.AddComponent<BoxCollider2D>();
        var animator = mouse.AddComponent<Animator>();

        Cat = Make<CatController>("Cat");
        Cat.transform.position = new Vector3(-3, -1.5f, 0);
        Cat.catAnimator = Cat.gameObject.AddComponent<Animator>();
        Cat.RatGameObject = new GameObject("CaughtRat");
        Cat.MouseTransform = mouse.transform;
        Cat.MinY = -3;
        Cat.MaxY = -1.5f;

        Mouse = mouse.AddComponent<PlayerScript>();
        Mouse.PlayerAnimator = animator;
        Mouse.CatAnimator = Cat.catAnimator;
        // Shadow, Trap and Poof start hidden, and DeathShadow starts shown.
        Mouse.Shadow = Child(mouse, "Shadow", false);
        Mouse.DeathShadow = Child(mouse, "DeathShadow");
        Mouse.Trap = Child(mouse, "Trap", false);
        Mouse.PoofEffect = Child(mouse, "Poof", false);

        var controller = mouse.AddComponent<PlayerController>();
        controller.PlayerAnimator = animator;
        controller.groundCheck = groundCheck;
        controller.groundCheckRadius = 0.1f;
        // Bit 8 of the mask matches the ground's layer 8, so only that collider counts as ground.
        controller.whatIsGround = 1 << 8;
        controller.jumpForce = 5;
        // The jump tests assert against this force of 5 and hold time of 0.3 s.
        controller.jumpTime = 0.3f;

        var ground = Make<BoxCollider2D>("Ground");
        ground.size = new Vector2(40, 1);
        ground.transform.position = new Vector3(0, -3, 0);
        Ground = ground.gameObject;
        Ground.tag = "Ground";
        Ground.layer = 8;

        var game = Make<GameManager>("GameManager");
        // The game manager gets a stamina slider and a blood spatter object that starts hidden.
        game.StaminaSlider = Make<Slider>("Stamina");
        game.BloodSpatter = new GameObject("BloodSpatter");
        game.BloodSpatter.SetActive(false);
    }
}

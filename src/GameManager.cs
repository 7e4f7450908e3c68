using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the run's jump counts and the stamina slider, and shows the blood spatter. Other scripts
/// reach it through the static instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int LivingJumps;
    public int KitchenJumps;
    public int JunkyardJumps;
    public GameData gamedata = new GameData();

    public Slider StaminaSlider;
    public GameObject BloodSpatter;

    void Awake()
    {
        Instance = this;
    }

    public void ShowBloodSpatter(Vector3 position)
    {
        BloodSpatter.transform.position = position;
        BloodSpatter.SetActive(true);
    }
}

/// <summary>
/// The jump counts kept for each stage.
/// </summary>
public class GameData
{
    public int LivingRoomJumps;
    public int KitchenJumps;
    public int JunkyardJumps;
}

/*
 * After OnGameStart fires, moves this object toward EndPosition at Speed units per second, and
 * stops for good once OnGameOver fires.
 */
using UnityEngine;
public class Parallex : MonoBehaviour
{


    public float Speed;
    public Transform StartPosition;
    public Transform EndPosition;
    bool isGameover;

    float step;
    public Transform CameraTransform;
    bool isActivateCat;
    public SpriteRenderer CatRenderer;
    bool onstartgame;
    // Use this for initialization
    void Start()
    {
        Assets.Scripts.EventManager.Instance.OnGameOver.AddListener((b) => { isGameover = true; });
        Assets.Scripts.EventManager.Instance.OnGameStart.AddListener(() => { onstartgame = true; });
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameover) return;
        if (!onstartgame) return;
        // On the first moving frame only, makes the cat sprite fully opaque and raises OnGameStart
        // itself.
        if (!isActivateCat)
        {
            isActivateCat = true;
            CatRenderer.color = new Color(1, 1, 1, 1);
            Assets.Scripts.EventManager.Instance.OnGameStart.Invoke();

        }

        // For example, Speed 2 at 60 frames per second gives a step of about 0.033 per frame;
        // MoveTowards stops at EndPosition rather than passing it.
        step = Speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, EndPosition.position, step);
    }
}

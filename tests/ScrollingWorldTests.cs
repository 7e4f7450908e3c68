/*
 * Checks that the Parallex world stays still until a game start. After a start it raises the start
 * event once more, fades the cat sprite in, and moves left at Speed until it reaches EndPosition.
 * After game over it no longer moves.
 */
using UnityEngine;
using Xunit;

public class ScrollingWorldTests : SceneTest
{
    [Fact]
    public void StartShowsTheCatRaisesStartAgainAndMovesTheWorldUntilGameOver()
    {
        var world = Make<Parallex>("World");
        world.Speed = 2;
        world.EndPosition = new GameObject("End").transform;
        world.EndPosition.position = new Vector3(-10, 0, 0);
        world.CatRenderer = Make<SpriteRenderer>("CatSprite");
        world.CatRenderer.color = new Color(1, 1, 1, 0);
        int starts = 0;
        Events.OnGameStart.AddListener(() => starts++);
        Run(1);
        Assert.Equal(Vector3.zero, world.transform.position);

        Events.OnGameStart.Invoke();
        Run(1);
        // One start comes from the test and one more from the world, giving 2. The cat's alpha
        // goes from 0 to 1, and x moves 2 units per second.
        Assert.Equal(2, starts);
        Assert.Equal(1, world.CatRenderer.color.a);
        Assert.Equal(-2, world.transform.position.x, 3);

        Run(5);
        // After 6 s it would be at -12, but it stops at the end point, -10. Moving the end to -20
        // after game over shows the world stays put.
        Assert.Equal(-10, world.transform.position.x);
        world.EndPosition.position = new Vector3(-20, 0, 0);
        Events.OnGameOver.Invoke(true);
        Run(1);
        Assert.Equal(-10, world.transform.position.x);
    }
}

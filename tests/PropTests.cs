/*
 * Checks prop effects by sending collision and trigger messages to their objects directly and
 * stepping time with Run. DropEffect fades a sprite's alpha to 0, and hides the object at the end
 * only when the Player-tagged mouse hit it. PandolumEffect swings a spoon between two rotations on
 * a player trigger. PendolumEffect swings a car endlessly and drops a shelf with its listed
 * objects.
 */
using UnityEngine;
using Xunit;

public class PropTests : SceneTest
{
    /// <summary>
    /// Its Player tag and name set it apart from the untagged Ball and Wall objects, which the
    /// props must ignore or treat differently.
    /// </summary>
    private readonly GameObject _player = new GameObject("Mouse") { tag = "Player" };

    /// <summary>
    /// Calls OnCollisionEnter2D with a collision whose other object is the given one, so no physics
    /// contact is needed.
    /// </summary>
    private static void Hit(Component prop, GameObject other) => prop.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));

    [Fact]
    public void APlayerHitFadesAFallingPropAndHidesItWhenTheFadeEnds()
    {
        var prop = Make<DropEffect>("Plate");
        var sprite = prop.gameObject.AddComponent<SpriteRenderer>();
        Hit(prop, _player);
        Run(0.5f);
        // Halfway through the fade the alpha lies between 0.1 and 0.9 and the object still shows.
        // After 1.02 s in all (51 frames) the alpha is 0 and the object is hidden.
        Assert.InRange(sprite.material.color.a, 0.1f, 0.9f);
        Assert.True(prop.gameObject.activeSelf);
        Run(0.52f);
        Assert.Equal(0, sprite.material.color.a);
        Assert.False(prop.gameObject.activeSelf);
    }

    [Fact]
    public void AnotherHitOnlyFadesAFallingProp()
    {
        var prop = Make<DropEffect>("Plate");
        var sprite = prop.gameObject.AddComponent<SpriteRenderer>();
        Hit(prop, new GameObject("Ball"));
        Run(1.1f);
        Assert.Equal(0, sprite.material.color.a);
        // A non-player hit fades the alpha to 0 but leaves the object active.
        Assert.True(prop.gameObject.activeSelf);
    }

    [Fact]
    public void APlayerTriggerSwingsTheSpoonBackAndForthWithItsSoundAndAnotherRestartsTheSwing()
    {
        var spoon = Make<PandolumEffect>("Spoon");
        spoon.StartRotation = new Vector3(0, 0, -30);
        spoon.EndRotation = new Vector3(0, 0, 30);
        spoon.Time = 1;
        // A trigger from a collider on a non-player object does nothing, not even the sound.
        spoon.gameObject.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Wall"));
        Assert.False(Audio.SpoonCollect.isPlaying);

        spoon.gameObject.SendMessage("OnTriggerEnter2D", _player.AddComponent<BoxCollider2D>());
        Assert.True(Audio.SpoonCollect.isPlaying);
        // The first player trigger starts at StartRotation z -30 and reaches EndRotation 30 after
        // Time, 1 s.
        Assert.Equal(-30, spoon.transform.localEulerAngles.z);
        Run(1);
        Assert.Equal(30, spoon.transform.localEulerAngles.z, 3);

        // After another trigger the spoon is still at 30 one second later and back at -30 one
        // second after that.
        spoon.gameObject.SendMessage("OnTriggerEnter2D", _player.GetComponent<BoxCollider2D>());
        Run(1);
        Assert.Equal(30, spoon.transform.localEulerAngles.z, 3);
        Run(1);
        Assert.Equal(-30, spoon.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void TheCarSwingsEndlessly()
    {
        var car = Make<PendolumEffect>("Car");
        Child(car.gameObject, "Body");
        // From -10 the car reaches 10 after 51 frames. Ten seconds later it is at 10 again, which
        // is whole 2 s back-and-forth cycles, and half a second on it is near 0.
        car.EffectType = EffectType.CarPandolum;
        car.StartRotation = new Vector3(0, 0, -10);
        car.Rotation = new Vector3(0, 0, 10);
        car.Time = 1;
        Run(1.02f);
        Assert.Equal(10, car.transform.localEulerAngles.z, 3);
        Run(10);
        Assert.Equal(10, car.transform.localEulerAngles.z, 3);
        Run(0.5f);
        Assert.Equal(0, car.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void AFallObjectDropsItselfAndItsObjectsOnceOnTheFirstPlayerHitOnly()
    {
        var shelf = Make<PendolumEffect>("Shelf");
        var jar = new GameObject("Jar");
        shelf.GameObjects = new[] { jar };
        Engine.Frame();
        Hit(shelf, new GameObject("Ball"));
        Run(0.2f);
        // A non-player hit leaves the shelf where it was, at y 0.
        Assert.Equal(0, shelf.transform.localPosition.y);

        Hit(shelf, _player);
        Run(0.2f);
        Hit(shelf, _player);
        Run(0.2f);
        // Two player hits move the shelf and the jar down by 0.05 once, not twice.
        Assert.Equal(-0.05f, shelf.transform.localPosition.y, 4);
        Assert.Equal(-0.05f, jar.transform.localPosition.y, 4);
    }
}

/*
 * Drives the physics tweener against a simulated engine clock: each test resets the engine with
 * TestWorld.Fresh, starts tweens on a new object, moves time with Engine.Run or Engine.Step, and
 * checks position, scale, tween counts and Rigidbody kinematic state. Covers ending, pausing and
 * resuming, stopping by name prefix, start delays, and restoring the kinematic flag.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class TweenTests
{
    static ControlTweenForPhysic NewTweener(out GameObject go)
    {
        go = new GameObject("Crate");
        return go.AddComponent<ControlTweenForPhysic>();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Interpolated floats rarely land exactly on the target, so positions are compared within
        // 0.001 units.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void MoveToReachesThePositionOverItsTimeAndEnds()
    {
        TestWorld.Fresh();
        GameObject go;
        NewTweener(out go).MoveTo(go, new Vector3(4f, 2f, 0f), 1f);

        Engine.Run(0.5f);
        // Halfway through a one-second move to x = 4 the object should be near x = 2; the range
        // allows for frame stepping.
        Assert.InRange(go.transform.position.x, 1.5f, 2.5f);
        Assert.Equal(1, ControlTweenAbstract.Count(go));

        // 0.5 + 0.6 = 1.1 seconds passes the one-second duration, so the tween must have ended.
        Engine.Run(0.6f);
        Near(new Vector3(4f, 2f, 0f), go.transform.position);
        Assert.Equal(0, ControlTweenAbstract.Count(go));
    }

    [Fact]
    public void PauseHoldsThePositionAndResumeGoesOn()
    {
        TestWorld.Fresh();
        GameObject go;
        NewTweener(out go).MoveTo(go, new Vector3(10f, 0f, 0f), 1f);
        Engine.Run(0.3f);

        ControlTweenAbstract.Pause(go);
        Vector3 held = go.transform.position;
        // Unpaused, this second would cover the 0.7 seconds left and finish the move.
        Engine.Run(1f);
        Assert.Equal(held, go.transform.position);
        Assert.Equal(1, ControlTweenAbstract.Count(go));

        ControlTweenAbstract.Resume(go);
        Engine.Run(1f);
        Near(new Vector3(10f, 0f, 0f), go.transform.position);
        Assert.Equal(0, ControlTweenAbstract.Count(go));
    }

    [Fact]
    public void StopByTypePrefixEndsOnlyThatType()
    {
        TestWorld.Fresh();
        GameObject go;
        ControlTweenForPhysic tweener = NewTweener(out go);
        tweener.MoveTo(go, new Vector3(10f, 0f, 0f), 1f);
        tweener.ScaleTo(go, new Vector3(2f, 2f, 2f), 1f);
        Engine.Run(0.3f);
        Assert.Equal(1, ControlTweenAbstract.Count(go, "scaleto"));   // longer than "moveto"

        // The prefix "move" matches the moveto tween but not scaleto.
        ControlTweenAbstract.Stop(go, "move");
        Engine.Step();
        Assert.Equal(0, ControlTweenAbstract.Count(go, "move"));
        Assert.Equal(1, ControlTweenAbstract.Count(go, "scaleto"));
        float stoppedAt = go.transform.position.x;

        Engine.Run(1f);
        // 0.3 seconds into a one-second move to x = 10, x should be near 3.
        Assert.InRange(stoppedAt, 1f, 5f);
        Assert.Equal(stoppedAt, go.transform.position.x);
        Near(new Vector3(2f, 2f, 2f), go.transform.localScale);
    }

    [Fact]
    public void DelayWaitsBeforeMoving()
    {
        TestWorld.Fresh();
        GameObject go;
        NewTweener(out go).MoveTo(go, new Hashtable { { "position", new Vector3(0f, 3f, 0f) }, { "time", 0.5f }, { "delay", 0.6f } });

        // 0.5 seconds is still inside the 0.6-second delay.
        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, go.transform.position);
        ControlTweenAbstract.Pause(go);
        Engine.Run(1f);
        ControlTweenAbstract.Pause(go);   // a second pause keeps the wait that is left
        ControlTweenAbstract.Resume(go);
        // About 0.1 seconds of delay remain, so 0.06 seconds must not start the move.
        Engine.Run(0.06f);
        Assert.Equal(Vector3.zero, go.transform.position);

        // The rest of the delay plus the 0.5-second move fits within 0.8 seconds.
        Engine.Run(0.8f);
        Near(new Vector3(0f, 3f, 0f), go.transform.position);
    }

    [Fact]
    public void TweenedBodyIsKinematicUntilTheEndOnlyWhenTheTweenMadeItSo()
    {
        TestWorld.Fresh();
        GameObject go, kept;
        NewTweener(out go).MoveTo(go, new Vector3(0f, 5f, 0f), 0.5f);
        // The body is added after MoveTo but before the first frame, starting non-kinematic.
        Rigidbody body = go.AddComponent<Rigidbody>();
        NewTweener(out kept).MoveTo(kept, new Vector3(0f, 5f, 0f), 0.5f);
        kept.AddComponent<Rigidbody>().isKinematic = true;

        Engine.Step();
        Assert.True(body.isKinematic);
        Engine.Run(0.6f);
        Assert.Equal(0, ControlTweenAbstract.Count(go));
        Assert.False(body.isKinematic);
        // This body was kinematic before its tween, so it stays kinematic afterwards.
        Assert.True(kept.rigidbody.isKinematic);
    }
}

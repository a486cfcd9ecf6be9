// The player's two items: the spooker that makes a mover a ghost, and the switch whose Pez swap two movers.
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemsTests : GameTest
{
    /// <summary>
    /// Prefabs are kept out of the scene's object list, so a spooker prefab is never counted. The
    /// cast works because the stub builds the array with the requested element type.
    /// </summary>
    static Unghoster[] Spookers() { return (Unghoster[])Object.FindObjectsOfType(typeof(Unghoster)); }

    // Aims for two frames, releases, and waits until the aiming animation lets the spooker fly.
    static Unghoster Throw()
    {
        Type("hold Throw", "wait 2", "release Throw");
        // Single fails on zero or several unthrown spookers, so every spooker thrown earlier must
        // already be active when Throw is used again.
        Unghoster held = Spookers().Single(u => !u.active);
        // A limit of 150 frames allows 3 s of game time at the stub's 0.02 s per frame.
        Until(() => held.active, 150);
        return held;
    }

    /// <summary>
    /// A one-frame pulse on Item Select moves to the switch, and the 30 frames after it pass before
    /// any caller fires.
    /// </summary>
    static void SelectSwitch() { Type("axis Item Select 1", "wait 1", "axis Item Select 0", "wait 30"); }

    /// <summary>
    /// Movers are told apart by particle colour: the asserts below expect red on the mover the
    /// switch selected and the earlier colour once it is unselected.
    /// </summary>
    static Color Colour(string mover) { return Get<ParticleSystem>(mover).startColor; }

    [Fact]
    public void SpookerThrownAtAMoverMakesItAGhostUntilItsTimer()
    {
        Play();
        Type("hold Throw", "wait 3");
        Transform inHand = GameObject.Find("Spooker(Clone)").transform;
        // In hand, the spooker sits one unit to the player's right and faces the way the camera
        // looks.
        Assert.Equal(At("Player") + Player.transform.right, inHand.position);
        Assert.Equal(Camera.main.transform.forward, inHand.forward);
        Type("release Throw", "wait 50");
        Unghoster spooker = inHand.GetComponentInChildren<Unghoster>();
        Assert.False(spooker.active);

        Until(() => spooker.active, 60);
        Rigidbody ball = spooker.GetComponent<Rigidbody>();
        // The launch speed is 15, compared to whole units, with gravity on and the ball moving up
        // and forward along z.
        Assert.Equal(15, ball.velocity.magnitude, 0);
        Assert.True(ball.useGravity && ball.velocity.y > 0 && ball.velocity.z > 0);

        Rigidbody mover = Get<Rigidbody>("HorizontalMovement");
        BoxCollider trigger = mover.GetComponents<BoxCollider>().Single(c => c.isTrigger);
        // Hitting the mover turns on its gravity, turns off its trigger and particle emission, and
        // hides and stops the ball.
        Until(() => mover.useGravity, 60);
        Assert.False(trigger.enabled);
        Assert.False(mover.GetComponent<ParticleSystem>().enableEmission);
        Assert.False(spooker.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Vector3.zero, ball.velocity);
        Type("wait 20");
        Assert.True(mover.transform.position.y < 2.3f);
        // Two readings taken 20 frames apart must agree on z within 0.05, so the ghosted mover has
        // left its track.
        float z = mover.transform.position.z;
        Type("wait 20");
        Assert.InRange(mover.transform.position.z, z - 0.05f, z + 0.05f);

        // When the timer ends, the mover drops gravity and gets its trigger and emission back. One
        // frame later the spooker compares equal to null, which is the stub's rule for destroyed
        // objects, and the mover then climbs back above 2.45.
        Until(() => !mover.useGravity, 160);
        Assert.True(trigger.enabled && mover.GetComponent<ParticleSystem>().enableEmission);
        Type("wait 1");
        Assert.True(spooker == null);
        Until(() => mover.transform.position.y > 2.45f, 200);
    }

    [Fact]
    public void SpookerThatHitsAnythingElseBouncesAndIsRemovedOnceItStops()
    {
        Play();
        // A wall tagged Level stands in the throw's path, so the spooker strikes it rather than a
        // mover.
        Wall("Level", new Vector3(0, 3, 3), new Vector3(6, 6, 0.5f));
        Unghoster spooker = Throw();
        Until(() => spooker.GetComponent<AudioSource>().clip.name.StartsWith("bounce"), 30);
        Assert.True(spooker.GetComponent<AudioSource>().isPlaying);
        Until(() => spooker == null, 100);
        Assert.Null(GameObject.Find("Spooker(Clone)"));
        // The bounce never reached the mover, so its gravity stays off.
        Assert.True(Get<ObjectMovement>("HorizontalMovement").GetComponent<Rigidbody>().useGravity == false);
    }

    [Fact]
    public void ThirdThrowRemovesTheOldestSpookerAndRestoresItsMover()
    {
        Play();
        Unghoster first = Throw();
        Rigidbody mover = Get<Rigidbody>("HorizontalMovement");
        Until(() => mover.useGravity, 60);
        Type("set Spooker Ball timer 60", "axis Camera X 1", "wait 11", "axis Camera X 0");
        Throw();
        Assert.True(mover.useGravity);
        // The third throw must remove the oldest spooker: one frame later the first spooker is
        // gone and its mover has lost gravity.
        Throw();
        Type("wait 1");
        Assert.True(first == null);
        Assert.False(mover.useGravity);
    }

    [Fact]
    public void CancelRemovesTheSpookerInHandUntilThrowIsPressedAgain()
    {
        Play();
        // CancelThrow removes the spooker in hand. Keeping Throw held for 150 more frames must not
        // bring it back; only a new press does.
        Type("hold Throw", "wait 3", "press CancelThrow", "wait 1");
        Assert.Null(GameObject.Find("Spooker(Clone)"));
        Type("wait 150");
        Assert.Empty(Spookers());
        Type("release Throw", "wait 1", "hold Throw", "wait 2");
        Assert.Single(Spookers());
    }

    [Fact]
    public void MutedSpookerStartsSilently()
    {
        Play();
        // With sound effects muted, the clip is still assigned but never starts playing.
        Type("set Mute MuteSoundeffects true", "wait 1");
        AudioSource sound = Throw().GetComponent<AudioSource>();
        Assert.Equal("spooker start", sound.clip.name);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void SwitchShotsSelectOneMoverAndSwapItWithTheNext()
    {
        Play();
        // GrowMovement's colour before any selection is the unselected colour that both movers
        // must show again after the swap.
        Color normal = Colour("GrowMovement");
        SelectSwitch();
        Animation dispenser = Get<Animation>("Switch(Clone)");
        Type("press Throw", "wait 2");
        Assert.True(dispenser.IsPlaying("Take 001"));
        // Firing plays the dispenser's take forward at speed 1, and the next assertions expect it
        // to play back at -1.5 once the Pez is gone.
        Assert.Equal(1, dispenser["Take 001"].speed);
        Transform pez = GameObject.Find("Pez(Clone)").transform;
        Vector3 aim = Get<GhostSwitch>("Switch(Clone)").Target();
        // The Pez must face the switch's target, with the unit vectors less than 0.15 apart.
        Assert.True(Vector3.Distance(pez.forward, (aim - pez.position).normalized) < 0.15f);
        AudioSource shot = Get<AudioSource>("GhostSwitchSound");
        Assert.True(shot.clip.name.StartsWith("shot") && shot.isPlaying);
        Until(() => pez == null, 60);
        Assert.Equal(Color.red, Colour("HorizontalMovement"));
        Until(() => dispenser["Take 001"].speed == -1.5f, 60);
        Assert.True(dispenser.IsPlaying("Take 001"));

        float speed = Get<HorizontalMovement>("HorizontalMovement").speed;
        // After aiming left and down at GrowMovement and waiting out the cooldown, the second shot
        // swaps the scripts. GrowMovement takes over the horizontal script with its speed and a
        // distance of 3, and HorizontalMovement gets a grow script with speed 0.02.
        Type("axis Camera X -1", "wait 4", "axis Camera X 0", "axis Camera Y -0.75", "wait 2", "axis Camera Y 0", "wait 60", "press Throw");
        Until(() => Get<HorizontalMovement>("GrowMovement") != null, 60);
        HorizontalMovement onGrow = Get<HorizontalMovement>("GrowMovement");
        Assert.Equal(speed, onGrow.speed);
        Assert.Equal(3, onGrow.distance);
        Assert.Equal(0.02f, Get<GrowMovement>("HorizontalMovement").speed);
        Assert.Equal(normal, Colour("HorizontalMovement"));
        Assert.Equal(normal, Colour("GrowMovement"));
        Assert.Contains((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), a => a.name == "GhostSwitchSound" && a.clip.name.StartsWith("switched") && a.isPlaying);

        Type("wait 1");
        // A frame later each mover holds exactly one movement script, so the swap replaced the old
        // scripts rather than adding to them.
        Assert.Single(GameObject.Find("GrowMovement").GetComponents<ObjectMovement>());
        Assert.Single(GameObject.Find("HorizontalMovement").GetComponents<ObjectMovement>());
        Vector3 before = At("GrowMovement");
        float height = Get<Transform>("HorizontalMovement").localScale.y;
        Type("wait 20");
        // GrowMovement now travels along z while its x stays at -6, and HorizontalMovement changes
        // its height and no longer moves along z.
        Assert.Equal(-6, At("GrowMovement").x);
        Assert.NotEqual(before.z, At("GrowMovement").z);
        Assert.NotEqual(height, Get<Transform>("HorizontalMovement").localScale.y);
        float grower = At("HorizontalMovement").z;
        Type("wait 20");
        Assert.InRange(At("HorizontalMovement").z, grower - 0.05f, grower + 0.05f);
    }

    // Tilted up, the camera looks at the mover just below its top: the Pez must fly at that point, not above it.
    [Fact]
    public void SwitchShotFliesToThePointTheCameraLooksAt()
    {
        Play();
        Type("axis Camera Y 0.3", "wait 4", "axis Camera Y 0");
        SelectSwitch();
        Type("press Throw", "wait 22");
        Assert.Equal(Color.red, Colour("HorizontalMovement"));
    }

    [Fact]
    public void SwitchWaitsForItsCooldownAndASecondHitOnTheSameMoverUnselectsIt()
    {
        Play();
        Color normal = Colour("HorizontalMovement");
        SelectSwitch();
        // The second press comes only 40 frames after the first, inside the cooldown, so no Pez is
        // fired and the selection holds.
        Type("press Throw", "wait 40", "press Throw", "wait 2");
        Assert.Null(GameObject.Find("Pez(Clone)"));
        Assert.Equal(Color.red, Colour("HorizontalMovement"));

        // After 78 more frames the cooldown is over, and a hit on the mover that is already
        // selected unselects it, leaving it its normal colour and one movement script.
        Type("wait 78", "press Throw", "wait 30");
        Assert.Equal(normal, Colour("HorizontalMovement"));
        Assert.Single(GameObject.Find("HorizontalMovement").GetComponents<ObjectMovement>());
    }

    [Fact]
    public void SwitchingBackToTheSpookerRemovesPezInFlightAndTheSelectedColour()
    {
        Play();
        Color normal = Colour("HorizontalMovement");
        SelectSwitch();
        Type("press Throw", "wait 30");
        Assert.Equal(Color.red, Colour("HorizontalMovement"));
        Type("wait 80", "press Throw", "wait 2");
        Transform pez = GameObject.Find("Pez(Clone)").transform;
        // Changing item while a Pez is in flight destroys it within that frame and clears the red
        // selection.
        Type("axis Item Select 1", "wait 1", "axis Item Select 0");
        Assert.True(pez == null);
        Assert.Equal(normal, Colour("HorizontalMovement"));
    }
}

// The player's jobs: walking, jumping, the camera, item select, the pause menu, the tutorial boards
// and the mute toggles.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game through script commands passed to Type, then checks the positions,
/// components and sounds of objects found by name; every test but the tutorial one starts with
/// Play.
/// </summary>
public class PlayerTests : GameTest
{
    [Fact]
    public void WalkMovesAlongTheCameraFacingThatWay()
    {
        Play();
        // Holding Horizontal at 1 for 25 waits must carry the player past x = 3, with z staying
        // within 0.01 of 0 and y within 0.01 of 1, so the walk stays flat and on the ground.
        Type("axis Horizontal 1", "wait 25");
        Vector3 walked = At("Player");
        Assert.True(walked.x > 3 && Math.Abs(walked.z) < 0.01f && Math.Abs(walked.y - 1) < 0.01f);
        Assert.Equal(90, Player.transform.rotation.eulerAngles.y, 1);
        Assert.True(Player.grounded);
        Assert.StartsWith("walk", Get<AudioSource>("Player").clip.name);
        Assert.True(Get<AudioSource>("Player").isPlaying);

        // Five waits after release let the player settle; the next five must leave the position
        // exactly equal, so any drift fails.
        Type("axis Horizontal 0", "wait 5");
        Vector3 stopped = At("Player");
        Type("wait 5");
        Assert.Equal(stopped, At("Player"));
        Type("axis Vertical 1", "wait 10");
        // Forward input must add more than 1 to z while x stays exactly the same.
        Assert.True(At("Player").z > stopped.z + 1 && At("Player").x == stopped.x);
    }

    [Fact]
    public void JumpWaitsForTheDelayRisesAndLands()
    {
        Play();
        // Fifteen waits after the press the player is still grounded at height 1, so the rise
        // comes only after a delay.
        Type("press Jump", "wait 15");
        Assert.True(Player.grounded);
        Assert.Equal(1, At("Player").y, 2);

        Type("wait 15");
        Assert.False(Player.grounded);
        Assert.True(At("Player").y > 1.5f);

        // Until polls the grounded flag with 100 as its limit; on landing the player's source must
        // be playing a clip whose name starts with land.
        Until(() => Player.grounded, 100);
        Assert.Equal(1, At("Player").y, 1);
        Assert.StartsWith("land", Get<AudioSource>("Player").clip.name);
        Assert.True(Get<AudioSource>("Player").isPlaying);

        // The grunts' sound objects go once their clips are over.
        Type("wait 30");
        Assert.Null(GameObject.Find("PlayerExtraSound"));
    }

    [Fact]
    public void CameraOrbitsTiltsUpToTheClampAndSteersTheWalk()
    {
        Play();
        // Ten waits of Camera X at 1 must bring the yaw to 80 degrees, with the camera about 3
        // units from the player on the ground plane and on the -x side.
        Type("axis Camera X 1", "wait 10", "axis Camera X 0");
        Transform camera = Camera.main.transform;
        Assert.Equal(80, camera.rotation.eulerAngles.y, 1);
        Vector3 offset = camera.position - At("Player");
        Assert.Equal(3, new Vector3(offset.x, 0, offset.z).magnitude, 1);
        Assert.True(offset.x < -2.5f);

        Type("axis Vertical 1", "wait 10", "axis Vertical 0");
        Vector3 walked = At("Player");
        // Atan2(x, z) gives the walk's heading from +z, so an 80 degree result shows forward input
        // follows the camera yaw.
        Assert.Equal(80, Mathf.Abs((float)(Math.Atan2(walked.x, walked.z) * 180 / Math.PI)), 1);

        // Forty waits each way must end at Euler(-100, 80, 0) and then at Euler(80, 80, 0), within
        // half a degree, so the tilt stops at a limit in each direction.
        Type("axis Camera Y 1", "wait 40");
        Assert.True(Quaternion.Angle(camera.rotation, Quaternion.Euler(-100, 80, 0)) < 0.5f);
        Type("axis Camera Y -1", "wait 40");
        Assert.True(Quaternion.Angle(camera.rotation, Quaternion.Euler(80, 80, 0)) < 0.5f);
    }

    [Fact]
    public void CameraComesCloserWhenSomethingSolidIsBehindThePlayer()
    {
        Play();
        // The camera starts 3 units behind on z; a Level wall at z = -2 must pull it in past -1.9
        // within thirty waits.
        Assert.Equal(-3, At("Main Camera").z, 1);
        Wall("Level", new Vector3(0, 1.5f, -2), new Vector3(4, 3, 0.2f));
        Type("wait 30");
        Assert.True(At("Main Camera").z > -1.9f);
    }

    [Fact]
    public void ItemSelectTogglesBetweenSpookerAndSwitch()
    {
        Play();
        // One whole step swaps Spooker for Switch: the crosshair shows, the player mesh hides, the
        // camera offset becomes (0, 0.5, 0), and a Switch clone sits more than 0.5 ahead of the
        // player on z.
        Type("axis Item Select 1", "wait 1", "axis Item Select 0", "wait 2");
        Assert.Equal("Switch", Get<Image>("Item Image").sprite.name);
        Assert.True(Get<Image>("Crosshair").enabled);
        Assert.False(Get<SkinnedMeshRenderer>("Player Mesh").enabled);
        Assert.Equal(new Vector3(0, 0.5f, 0), Get<ThirdPersonCamera>("Main Camera").camOffset);
        Assert.True(At("Switch(Clone)").z > At("Player").z + 0.5f);

        // A second step wraps back to Spooker, undoes each of these changes and removes the clone.
        Type("axis Item Select 1", "wait 1", "axis Item Select 0", "wait 2");
        Assert.Equal("Spooker", Get<Image>("Item Image").sprite.name);
        Assert.False(Get<Image>("Crosshair").enabled);
        Assert.True(Get<SkinnedMeshRenderer>("Player Mesh").enabled);
        Assert.Null(GameObject.Find("Switch(Clone)"));
    }

    [Fact]
    public void ItemSelectWrapsEitherWayAndNeedsAWholeStep()
    {
        Play();
        // Half a step leaves the item unchanged, while -1 steps it either way through the two
        // items.
        Type("axis Item Select 0.5", "wait 1", "axis Item Select 0", "wait 1");
        Assert.Equal("Spooker", Get<Image>("Item Image").sprite.name);
        Type("axis Item Select -1", "wait 1", "axis Item Select 0", "wait 1");
        Assert.Equal("Switch", Get<Image>("Item Image").sprite.name);
        Type("axis Item Select -1", "wait 1", "axis Item Select 0", "wait 1");
        Assert.Equal("Spooker", Get<Image>("Item Image").sprite.name);
    }

    [Fact]
    public void PauseMenuFreezesTheGameUntilResumed()
    {
        Play();
        // The Menu press must report time scale 0 with the cursor shown, and must swap the UI
        // canvas for the Menu canvas.
        Assert.Contains("timeScale 0 cursor True", Type("press Menu", "wait 2"));
        Assert.False(Get<Canvas>("UI").enabled);
        Assert.True(Get<Canvas>("Menu").enabled);
        Vector3 paused = At("Player");
        // While paused, walking input must not move the player; the still-held input moves it once
        // the second press resumes play.
        Type("axis Horizontal 1", "wait 10");
        Assert.Equal(paused, At("Player"));

        Assert.Contains("timeScale 1 cursor False", Type("press Menu", "wait 2"));
        Assert.True(Get<Canvas>("UI").enabled);
        Assert.False(Get<Canvas>("Menu").enabled);
        Assert.True(At("Player").x > paused.x);

        Type("axis Horizontal 0", "press Menu", "wait 1");
        // ReturnGame resumes the same way and leaves the player controllable, while Game.Run must
        // return false for the Quit click.
        Assert.Contains("timeScale 1 cursor False", Type("click Player ReturnGame", "wait 1"));
        Assert.True(Get<PlayerController>("Player").controllable);
        Assert.False(Game.Run("click Player Quit"));
    }

    [Fact]
    public void MenuKeyIsReadWhileControlsAreOff()
    {
        Play();
        // The Menu key must still pause with controllable set to false, and resuming sets
        // controllable back to true.
        Type("set Player controllable false", "press Menu", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Type("press Menu", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<PlayerController>("Player").controllable);
    }

    [Fact]
    public void TutorialBoardsFreezeTheGameUntilContinue()
    {
        // Without Play, the tutorial boards hold time scale at 0 with the cursor shown.
        Assert.Contains("timeScale 0 cursor True", Type("wait 2"));
        Type("click Tutorial 1 next");
        Assert.Null(GameObject.Find("Tutorial 1"));
        Assert.Contains("timeScale 0 cursor True", Type("wait 2"));

        // Back on board 2 makes a Tutorial 1 clone under Tutorials; next and then Continue remove
        // board 2 and restore time scale 1.
        Type("click Tutorial 2 Back");
        Assert.Equal("Tutorials", GameObject.Find("Tutorial 1(Clone)").transform.parent.name);
        Type("click Tutorial 1(Clone) next", "click Tutorial 2 Continue");
        Assert.Null(GameObject.Find("Tutorial 2"));
        Assert.Contains("timeScale 1 cursor False", Type("wait 2"));
    }

    [Fact]
    public void MuteSilencesSoundEffectsAndMusic()
    {
        Play();
        // Sound effects are muted before walking and jumping, so neither the player's source nor
        // the single PlayerExtraSound jump grunt may be playing.
        Type("wait 30", "set Mute MuteSoundeffects true", "wait 1", "axis Horizontal 1", "wait 10", "axis Horizontal 0", "press Jump", "wait 5");
        Assert.False(Get<AudioSource>("Player").isPlaying);
        AudioSource grunt = Assert.Single((AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)), a => a.name == "PlayerExtraSound");
        Assert.StartsWith("jump grunt", grunt.clip.name);
        Assert.False(grunt.isPlaying);

        // Muting music sets the Music volume to 0, and unmuting puts it back to 0.5.
        Type("set Mute MuteMusic true", "wait 1");
        Assert.Equal(0, Get<AudioSource>("Music").volume);
        Type("set Mute MuteMusic false", "wait 1");
        Assert.Equal(0.5f, Get<AudioSource>("Music").volume);
    }
}

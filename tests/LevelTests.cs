// The level's end, level loading and the music that carries on between levels.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void WalkingIntoTheEndCreaksThenLoadsTheNextLevel()
    {
        Play();
        GameObject player = GameObject.Find("Player");
        AudioSource creak = Get<AudioSource>("End");
        Canvas loadscreen = Get<Canvas>("Loadscreen");
        // The axes stay held until the creak starts, within 100 frames, and are then released so
        // the player stops moving.
        Type("axis Horizontal 1", "axis Vertical -1");
        Until(() => creak.isPlaying, 100);
        Type("axis Horizontal 0", "axis Vertical 0");
        Assert.StartsWith("door creak", creak.clip.name);
        Assert.False(loadscreen.enabled);
        // The loadscreen follows the creak rather than starting with it, since the next assert
        // needs the clip to have ended by the frame the canvas turns on.
        Until(() => loadscreen.enabled, 60);
        Assert.False(creak.isPlaying);

        Text text = Get<Text>("Loading Text");
        List<string> shown = new List<string>();
        // One loading text is kept for each frame while level 1 is still loaded; the cap of 10
        // ends the loop only if the load stalls, and the list that gives then fails the next
        // assert.
        for (; Application.loadedLevel == 1 && shown.Count < 10; Type("wait 1")) shown.Add(text.text);
        Assert.Equal(new[] { "Loading \n0%", "Loading \n25%", "Loading \n50%", "Loading \n75%", "Loading \n90%" }, shown);
        Assert.Contains("level 2", Type("wait 1"));
        // The old player reads as null once level 2 replaces it, as destroyed Unity objects do,
        // and the new level brings exactly one Player of its own.
        Assert.True(player == null);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Single(Object.FindObjectsOfType(typeof(Player)));
    }

    [Fact]
    public void MutedLevelEndLoadsAtOnceWithNoCreak()
    {
        Play();
        // With sound effects muted, the loadscreen is already up two frames after the Semicolon
        // press, with no creak playing, and level 2 follows within five more frames.
        Type("set Mute MuteSoundeffects true", "wait 1", "press Semicolon", "wait 2");
        Assert.True(Get<Canvas>("Loadscreen").enabled);
        Assert.False(Get<AudioSource>("End").isPlaying);
        Assert.Contains("level 2", Type("wait 5"));
    }

    [Fact]
    public void MenuButtonsLoadTheirLevels()
    {
        Play();
        Assert.Contains("level 2", Type("click End Nextlevel", "wait 6"));
        Assert.Contains("level 1", Type("click End Replay", "wait 6"));
        Play();
        // Back in the game the cursor is hidden; the menu at level 0 shows it again and has no
        // player.
        Assert.False(Cursor.visible);
        Assert.Contains("level 0", Type("click End ReturnToMenu", "wait 6"));
        Assert.True(Cursor.visible);
        Assert.Null(GameObject.Find("Player"));
        Assert.Contains("level 7", Type("click End Credits", "wait 6"));
        Assert.Contains("level 8", Type("click End Nextlevel", "wait 6"));
        // Quit makes Game.Run return false instead of loading a level.
        Assert.False(Game.Run("click End Quit"));
    }

    // A button is pressed after the scene's scripts have started, even as the very first command.
    [Fact]
    public void ButtonClickedBeforeTheFirstFrameLoadsItsLevel()
    {
        Assert.Contains("frame 10 level 2", Type("click End Nextlevel", "wait 10"));
    }

    [Fact]
    public void MusicPlaysItsClipsInTurnMutedOrNotAndCarriesOnAcrossALoad()
    {
        Play();
        AudioSource music = Get<AudioSource>("Music");
        AudioMusic player = Get<AudioMusic>("Music");
        string first = music.clip.name;
        Assert.True(music.isPlaying);
        // Within 150 frames the track switches once, printing musicswitch, to the clip Next gives;
        // for example, music 3 is followed by music 1.
        Assert.Contains("musicswitch", Type("wait 150"));
        Assert.Equal(Next(first), music.clip.name);

        // Muted music keeps moving on to the next clip at volume 0, and unmuting sets the volume
        // back to 0.5.
        Type("set Mute MuteMusic true", "wait 1");
        string second = music.clip.name;
        Type("wait 150");
        Assert.Equal(Next(second), music.clip.name);
        Assert.Equal(0, music.volume);
        Type("set Mute MuteMusic false", "wait 1");
        Assert.Equal(0.5f, music.volume);

        string playing = music.clip.name;
        Type("click End Nextlevel", "wait 6");
        // The same AudioMusic survives the load as the only one, still playing the clip it had
        // before.
        Assert.Same(player, Assert.Single(Object.FindObjectsOfType(typeof(AudioMusic))));
        Assert.Equal(playing, music.clip.name);
        Assert.True(music.isPlaying);
    }

    // The clip after this one in the list of three, the first after the last.
    static string Next(string clip) { return "music " + ((clip[clip.Length - 1] - '0') % 3 + 1); }
}

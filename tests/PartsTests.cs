// The level's parts: the door, the eye and its barriers, the collapsing floor, the smasher and the movers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void DoorOpensWhenThePlayerWalksInAndClosesFromWhereItIs()
    {
        Play();
        // The Door and Deur animations must always run together with matching speeds.
        Animation door = Get<Animation>("Door"), leaf = Get<Animation>("Deur");
        Type("axis Horizontal -1");
        Until(() => door.IsPlaying("Take 001"), 60);
        Assert.True(leaf.IsPlaying("Deur"));
        Assert.Equal(1, door["Take 001"].speed);
        Assert.Equal(1, leaf["Deur"].speed);
        float opening = door["Take 001"].time;
        Type("axis Horizontal 0", "wait 10");
        // Once the player stops, both animations keep playing forward past the time they had
        // reached.
        Assert.True(door["Take 001"].time > opening && leaf["Deur"].time > opening);

        Type("axis Horizontal 1");
        // Walking away reverses both at speed -1 from where they stand, so the time lies above its
        // value when opening began and below 0.9.
        Until(() => door["Take 001"].speed == -1, 30);
        Assert.Equal(-1, leaf["Deur"].speed);
        Assert.True(door.IsPlaying("Take 001") && leaf.IsPlaying("Deur"));
        Assert.True(door["Take 001"].time > opening && door["Take 001"].time < 0.9f);
    }

    [Fact]
    public void EyeWatchesThePlayerAndTheBarriersCloseWhileItStandsInTheTrigger()
    {
        Play();
        EyeTracker eye = Get<EyeTracker>("Eye");
        Assert.False(eye.playerHit);
        Type("axis Horizontal 1", "wait 60", "axis Horizontal 0", "wait 30");
        Assert.True(eye.playerHit);
        Assert.True(Vector3.Distance(eye.transform.forward, (At("Player") - At("Eye")).normalized) < 0.05f);
        // While the player stands in the barrier trigger, both barriers close onto the trigger's
        // position.
        Assert.True(Vector3.Distance(At("Barrier Top"), At("Barrier Trigger")) < 0.01f);
        Assert.True(Vector3.Distance(At("Barrier Bottom"), At("Barrier Trigger")) < 0.01f);

        Type("axis Horizontal 1", "wait 20", "axis Horizontal 0", "wait 30");
        // After the player leaves, the top barrier rests 10 above the trigger and the bottom one 6
        // below it.
        Assert.True(Vector3.Distance(At("Barrier Top"), At("Barrier Trigger") + new Vector3(0, 10, 0)) < 0.01f);
        Assert.True(Vector3.Distance(At("Barrier Bottom"), At("Barrier Trigger") - new Vector3(0, 6, 0)) < 0.01f);

        // Out of its range the eye lets the player go and turns back to its rest.
        Type("axis Vertical 1", "wait 90", "axis Vertical 0", "wait 60");
        Assert.False(eye.playerHit);
        Assert.True(Quaternion.Angle(eye.transform.rotation, Quaternion.Euler(30, 0, 0)) < 1);
    }

    [Fact]
    public void SolidWallBetweenTheEyeAndThePlayerHidesIt()
    {
        Play();
        // A wall tagged Level between the eye and the player blocks its view, so playerHit stays
        // false and the barriers stay open.
        Wall("Level", new Vector3(5, 1.5f, -3), new Vector3(12, 3, 0.5f));
        Type("axis Horizontal 1", "wait 60", "axis Horizontal 0", "wait 30");
        Assert.False(Get<EyeTracker>("Eye").playerHit);
        Assert.True(Vector3.Distance(At("Barrier Top"), At("Barrier Trigger") + new Vector3(0, 10, 0)) < 0.01f);
    }

    [Fact]
    public void FloorCollapsesATileAtATimeFromTheLastRowEvenAfterThePlayerLeftEarly()
    {
        Play();
        // The floor's own renderer is off. Its twelve tiles lie 4 to a row, 2 apart: tile 5 (i % 4
        // = 1, i / 4 = 1) sits at x -7, z -8.
        Assert.False(Get<MeshRenderer>("Floor").enabled);
        Tile[] tiles = Get<Transform>("Floor").GetComponentsInChildren<Tile>();
        Assert.Equal(12, tiles.Length);
        for (int i = 0; i < 12; i++)
        {
            Vector3 p = tiles[i].transform.position;
            Assert.Equal(new Vector3(-5 - 2 * (i % 4), -0.1f, -6 - 2 * (i / 4)), p);
            // Neighbours along a row and along a column must differ in name.
            if (i % 4 < 3) Assert.NotEqual(tiles[i].name, tiles[i + 1].name);
            if (i < 8) Assert.NotEqual(tiles[i].name, tiles[i + 4].name);
        }

        Type("axis Vertical -1", "axis Horizontal -1", "wait 60", "axis Horizontal 0", "axis Vertical 1", "wait 20", "axis Vertical 0");
        // The player has stepped on the floor and come back off it, to z above -5, before the
        // collapse finishes.
        Assert.True(At("Player").z > -5 && Player.grounded);
        Dictionary<Tile, int> fell = new Dictionary<Tile, int>();
        for (int frame = 0; GameObject.Find("Floor") != null; frame++)
        {
            Assert.True(frame < 400);
            Type("wait 1");
            // A tile is recorded at the first frame it is enabled or gone, and a destroyed tile
            // compares equal to null in the stub.
            foreach (Tile t in tiles.Where(t => !fell.ContainsKey(t) && (t == null || t.enabled))) fell[t] = frame;
        }
        // Twelve distinct frames mean the tiles fall one at a time.
        Assert.Equal(12, fell.Values.Distinct().Count());
        // Rows start at tiles 8, 4 and 0, so the last row, at z -10, must finish falling before
        // the middle row starts, and the middle row before the first.
        int[] rowStart = { 8, 4, 0 };
        for (int row = 0; row < 2; row++)
            Assert.True(Enumerable.Range(rowStart[row], 4).Max(i => fell[tiles[i]]) < Enumerable.Range(rowStart[row + 1], 4).Min(i => fell[tiles[i]]));
    }

    [Fact]
    public void FallingTileDropsUnderGravityAndIsGoneAfterItsLife()
    {
        Play();
        Tile tile = Get<Transform>("Floor").GetComponentsInChildren<Tile>()[0];
        tile.enabled = true;
        // Fall is called directly on an enabled tile, and within 55 frames the tile has dropped
        // below -0.5 and been destroyed.
        tile.Fall(1);
        Type("wait 25");
        Assert.True(tile.transform.position.y < -0.5f);
        Type("wait 30");
        Assert.True(tile == null);
    }

    [Fact]
    public void SmasherComesDownOnThePlayerAndGoesUpFromTheGround()
    {
        Play();
        Type("axis Vertical -1", "wait 53", "axis Vertical 0");
        Until(() => At("Player").z == 0, 60);
        // The crushed player is sent back to (0, 1, 0).
        Assert.Equal(new Vector3(0, 1, 0), At("Player"));
        string[] sounds = ((AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
            .Where(a => a.name == "PlayerDiedSound").Select(a => a.clip.name).ToArray();
        // The stub returns components in scene object order, so both death clips must appear in
        // exactly this order.
        Assert.Equal(new[] { "death squelch", "death in between" }, sounds);

        Transform smasher = Get<Transform>("Smasher");
        Until(() => smasher.localScale.y > 5.9f, 60);
        Type("wait 60");
        // The smasher holds its stretch above 5.9 for at least 60 frames. It then shrinks below
        // 1.1 with its centre at y 5.5, holds there, and comes down again.
        Assert.True(smasher.localScale.y > 5.9f);
        Until(() => smasher.localScale.y < 1.1f, 200);
        Assert.Equal(5.5f, smasher.position.y, 1);
        Type("wait 60");
        Assert.True(smasher.localScale.y < 1.1f);
        Until(() => smasher.localScale.y > 1.5f, 100);
    }

    [Fact]
    public void SmasherGoesUpFromAnythingButThePlayerAndResetClearsTheHeldItem()
    {
        Play();
        // An untagged platform is placed under the smasher's path, and the player is dropped onto
        // it after throwing.
        Wall("Untagged", new Vector3(0, 3, -8), new Vector3(2, 0.2f, 2));
        Type("hold Throw", "wait 3", "release Throw");
        Assert.NotNull(GameObject.Find("Spooker(Clone)"));
        Player.transform.position = new Vector3(0, 4, -8);
        Until(() => At("Player").z == 0, 100);
        Type("wait 1");
        // Being crushed and reset to z 0 also removes the spooker that was thrown beforehand.
        Assert.Null(GameObject.Find("Spooker(Clone)"));
        Transform smasher = Get<Transform>("Smasher");
        float lowest = 0;
        // Over the next 100 frames the smasher stretches only to between 2.5 and 3.2, because it
        // turns back on meeting the platform rather than the player.
        for (int i = 0; i < 100; i++, Type("wait 1")) lowest = Math.Max(lowest, smasher.localScale.y);
        Assert.True(lowest > 2.5f && lowest < 3.2f);
    }

    [Fact]
    public void MoversMoveBetweenTheirBounds()
    {
        Play();
        Transform horizontal = Get<Transform>("HorizontalMovement"), grow = Get<Transform>("GrowMovement"), wobly = Get<Transform>("WoblyMovement");
        // The trackers start at the movers' rest values, z 7 and scale 1, so they only widen with
        // what is observed.
        float nearest = 7, farthest = 7, smallest = 1, largest = 1;
        HashSet<string> tilts = new HashSet<string>();
        for (int i = 0; i < 700; i++, Type("wait 1"))
        {
            nearest = Math.Min(nearest, horizontal.position.z);
            farthest = Math.Max(farthest, horizontal.position.z);
            smallest = Math.Min(smallest, grow.localScale.y);
            largest = Math.Max(largest, grow.localScale.y);
            Vector3 tilt = wobly.rotation.eulerAngles;
            // Euler angles come in the range 0 to 360, and subtracting 360 above 180 gives a
            // signed tilt, so 350 becomes -10.
            float x = tilt.x > 180 ? tilt.x - 360 : tilt.x, z = tilt.z > 180 ? tilt.z - 360 : tilt.z;
            // Only tilts above 8 degrees are recorded, labelled by the larger axis and its sign.
            // All four directions must appear.
            if (Quaternion.Angle(wobly.rotation, Quaternion.identity) > 8) tilts.Add(Math.Abs(x) > Math.Abs(z) ? (x < 0 ? "-x" : "x") : (z < 0 ? "-z" : "z"));
        }
        // The horizontal mover must span z 4 to 10 around its rest at 7, and the grower must span
        // y scales 0.5 to 3.
        Assert.InRange(nearest, 3.85f, 4.15f);
        Assert.InRange(farthest, 9.85f, 10.15f);
        Assert.InRange(smallest, 0.4f, 0.6f);
        Assert.InRange(largest, 2.9f, 3.1f);
        Assert.Superset(new HashSet<string> { "z", "-x", "-z", "x" }, tilts);
    }

    [Fact]
    public void MoverAlongXRemovesItsSidewaysDriftWhereItTurns()
    {
        HorizontalMovement mover = Get<HorizontalMovement>("HorizontalMovement");
        // The direction is set before Play so the mover starts out along x.
        mover.moveDirection = new Vector3(1, 0, 0);
        Play();
        // The mover is pushed 0.05 off its track on z. After turning near x 2.9 it must be back at
        // z 7, to two decimals.
        mover.transform.position += new Vector3(0, 0, 0.05f);
        Until(() => mover.transform.position.x > 2.9f, 150);
        Type("wait 5");
        Assert.True(mover.transform.position.x < 2.9f);
        Assert.Equal(7, mover.transform.position.z, 2);
    }

    [Fact]
    public void TiltedGrowerGrowsInItsOwnHeight()
    {
        Transform grow = Get<Transform>("GrowMovement");
        // Turned 90 degrees about z, the grower still changes only its local y scale, while x and
        // z stay at 2.
        grow.rotation = Quaternion.Euler(0, 0, 90);
        Play();
        float largest = 0;
        for (int i = 0; i < 300; i++, Type("wait 1")) largest = Math.Max(largest, grow.localScale.y);
        Assert.InRange(largest, 2.9f, 3.1f);
        Assert.Equal(new Vector3(2, grow.localScale.y, 2), grow.localScale);
    }

    [Fact]
    public void MoverTurnsBackEarlyWhenItsTriggerMeetsTheLevel()
    {
        Play();
        // A Level wall at z 9 makes the mover turn back between 8 and 8.5, short of its usual 10.
        Wall("Level", new Vector3(0, 2.5f, 9), new Vector3(4, 4, 0.2f));
        Transform horizontal = Get<Transform>("HorizontalMovement");
        float farthest = 0;
        for (int i = 0; i < 200; i++, Type("wait 1")) farthest = Math.Max(farthest, horizontal.position.z);
        Assert.InRange(farthest, 8, 8.5f);
    }

    [Fact]
    public void WoblyPushesThePlayerOffAndTakesControlUntilItLeaves()
    {
        Play();
        // The item is switched before the player is put on the wobly mover, yet while control is
        // taken the image must show the spooker.
        Type("axis Item Select 1", "wait 1", "axis Item Select 0", "wait 1");
        Player.transform.position = new Vector3(6.3f, 2.05f, 10);
        Type("wait 2");
        PlayerController controller = Get<PlayerController>("Player");
        Assert.False(controller.controllable);
        Assert.Equal("Spooker", Get<Image>("Item Image").sprite.name);
        Until(() => controller.controllable, 60);
        // Control returns only once the player has been pushed past x 7.3.
        Assert.True(At("Player").x > 7.3f);
    }
}

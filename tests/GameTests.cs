/*
 * xUnit tests that start the level through Session's Level helper, given lines in the host's
 * command syntax. They then check either the printed show lines, through InOrder or
 * Assert.Contains, or engine state read from Engine.Objects after more Engine.Step and Engine.Run
 * calls. Timings rest on the stub's fixed 0.02 second step, so a wait of 0.1 is five frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

public class GameTests
{
    [Fact]
    public void FiringShootsOncePerFirerate()
    {
        Level("hold isFire on", "wait 1.1");
        var shots = Engine.Objects.Where(o => o.name == "Shot(Clone)").ToList();
        // In 1.1 seconds, the 0.5 firerate leaves room for shots near 0, 0.5 and 1.0.
        Assert.Equal(3, shots.Count);
        // A force of 1000 on z times the 0.02 step gives 20, so each shot was pushed for one step.
        Assert.Equal(new Vector3(0, 0, 20), shots[0].GetComponent<Rigidbody>().velocity);
        Assert.True(Find("Fire").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TouchControlMovesWithTheFourFlags()
    {
        // From (0, 20, 0), one second of left and up adds 2 to x and y, then half a second of
        // right and down takes 1 off each.
        InOrder(Level("pref Control 1", "hold isleft on", "hold isup on", "wait 1", "show Player",
                "hold isleft off", "hold isup off", "hold isright on", "hold isdown on", "wait 0.5", "show Player"),
            "position (2.0, 22.0, 0.0)", "position (1.0, 21.0, 0.0)");
    }

    [Fact]
    public void TiltControlFollowsTheGyro()
    {
        InOrder(Level("gyro 0.5 0.5 0.5", "wait 1", "show Player", "show direction"),
            "rotation (331.4, 28.6, 0.0)", "text \"(-0.5, -0.5, -0.5)\"");
    }

    [Fact]
    public void AltitudeReadoutWarnsBelowEleven()
    {
        // At 2 units a second, 4.5 seconds down takes 9 off 19, leaving 10, under eleven.
        InOrder(Level("pref Control 1", "wait 0.1", "show Altitudetxt", "show tunnelahead", "hold isdown on", "wait 4.5",
                "show Altitudetxt", "show AltitudeMeter", "show tunnelahead"),
            "text \"19\" black", "tunnelahead: inactive", "text \"10\" red", "LowAltitude=True", "tunnelahead: active", "Description=trigger");
    }

    [Fact]
    public void TunnelCrashFailsTheLevel_ItsButtonOpensLevelSelection()
    {
        // Moving at 2 a second, the player's centre reaches x -5, touching the tunnel, after 2.5
        // seconds, so by 3 seconds it is gone and show fails.
        InOrder(Level("pref Control 1", "hold isright on", "wait 3", "show Player", "show GamePlaypanel", "show LevelFailedpanel",
                "click BackToLevelSelection", "wait 0.1", "show LevelselectionPanel", "show MainMenuPanel"),
            "unknown command or name: show Player", "GamePlaypanel: inactive", "LevelFailedpanel: active",
            "Loading scene 0", "Ads: HideBanner", "LevelselectionPanel: active", "MainMenuPanel: inactive");
    }

    [Fact]
    public void BulletsDrainHealthAndTheThirteenthFailsTheLevel()
    {
        Level("wait 0.1");
        var fill = Find("HealthFill").GetComponent<Image>();
        var seen = new System.Collections.Generic.List<float> { fill.fillAmount };
        for (int i = 0; i < 2000 && Find("Player"); i++)
        {
            Engine.Step();
            if (fill.fillAmount != seen.Last()) seen.Add(fill.fillAmount);
        }
        // Full health, twelve drops of 0.08 ending at 0.04, then the thirteenth bullet clamps the
        // fill to 0: fourteen values.
        Assert.Equal(14, seen.Count);
        Assert.Equal(0.04f, seen[12], 3);
        Assert.Equal(0, seen[13]);
        Assert.True(Find("LevelFailedpanel").activeSelf);
    }

    [Fact]
    public void StopFireZoneStopsFireAndHidesTheControlForFourSeconds()
    {
        // The zone's near face is at x 6, reached when the player's centre is at 5, after 2.5
        // seconds; hidden four seconds, the button is still off at 6.5 and back at 6.6.
        InOrder(Level("pref Control 1", "hold isFire on", "hold isleft on", "wait 2.6", "hold isleft off", "show FireButton",
                "wait 3.9", "show FireButton", "wait 0.1", "show FireButton"),
            "FireButton: inactive", "FireButton: inactive", "FireButton: active");
        Assert.False(Game_Manager.instance.isFire);
    }

    /// <summary>
    /// Dot product of the gunner's forward with the direction to the target; 1 means dead ahead.
    /// </summary>
    static float Aim(string target)
    {
        var gunner = Find("Enemy").transform;
        return Vector3.Dot(gunner.forward, (Find(target).transform.position - gunner.position).normalized);
    }

    [Fact]
    public void GunnerAimsAtTheNearestOfItsTagsFiresWhenAimedAndRetargetsAfterThreeSeconds()
    {
        Level("wait 0.1");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Bullet(Clone)");
        Engine.Run(2);
        // Its tags are Player (30 away) and Target (40 away): the nearer one wins whatever the tag order.
        Assert.True(Aim("Player") > 0.99f);
        Assert.Contains(Engine.Objects, o => o.name == "Bullet(Clone)");
        // Twenty frames of D move Target 20 units, still farther than Player, so the aim stays on
        // Player.
        Input.held.Add(KeyCode.D);
        Engine.Run(0.4f);
        Input.held.Clear();
        Assert.True(Aim("Player") > 0.99f);
        Engine.Run(3);
        Assert.True(Aim("Target") > 0.9f);
    }

    [Fact]
    public void AddForcePicksRandomForceWithinItsBoundsAndNeedsARigidbody()
    {
        Level("wait 0.1");
        var debris = Find("Debris").GetComponent<Rigidbody>();
        // Force 10 on each axis times 0.02 bounds each component at 0.2.
        foreach (var v in new[] { debris.velocity, debris.angularVelocity })
            Assert.True(v.magnitude > 0 && new[] { v.x, v.y, v.z }.All(c => System.Math.Abs(c) <= 0.2f));
        // No Rigidbody here; an exception thrown by the script would be logged by Engine.Send and
        // caught by the output check.
        new GameObject("Loose").AddComponent<AddForce>().Force = Vector3.up;
        Engine.Step();
        Assert.DoesNotContain("Exception", Output.ToString());
    }

    [Fact]
    public void BasicControllerMovesOneUnitAFramePerKey()
    {
        // Five frames at one unit a frame move Target 5 on each axis, and the opposite keys bring
        // it back.
        InOrder(Level("wait 0.1", "key W on", "key A on", "key Q on", "wait 0.1", "show Target",
                "key W off", "key A off", "key Q off", "key S on", "key D on", "key E on", "wait 0.1", "show Target"),
            "position (45.0, 25.0, 35.0)", "position (40.0, 20.0, 30.0)");
    }

    [Fact]
    public void SearchLightFacesTheEnemy()
    {
        // From (0, 30, 0) to the enemy at (0, 20, 30), the direction is (0, -10, 30), and asin(10
        // / sqrt(1000)) is 18.4 degrees of pitch.
        Assert.Contains("SearchLight: active, position (0.0, 30.0, 0.0), rotation (18.4, 0.0, 0.0)", Level("wait 0.1", "show SearchLight"));
        GameObject.Destroy(Find("Enemy"));
        Engine.Step();
        Assert.DoesNotContain("Exception", Session.Output.ToString());
    }
}

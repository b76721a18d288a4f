/*
 * Checks each steering input in flight. Mouse and touch steer by where the pointer is, and tilt
 * steers by the roll beyond a dead zone in each screen orientation. The two on-screen joysticks
 * steer by the finger's offset from the stick. The checks also cover the knob's limits, its return
 * on release, and how the screen's size scales the craft's movement and places the stick.
 */
using System;
using UnityEngine;
using Xunit;

public class SteeringTests
{
    [Theory]
    [InlineData(TV_Controller.MOUSE, "mouse")]
    [InlineData(TV_Controller.TOUCH, "touch")]
    public void PointerRightAboveSteersRightUpAndLeftBelowLeftDown(TV_Controller controller, string pointer)
    {
        GameScene scene = Play.Flying(controller);
        // The first point gets 20 steps, while the second gets 60, since the craft must first
        // cross back past the origin.
        scene.Do(pointer + " 400 300", "step 20");
        Assert.True(scene.player.transform.position.x > 0 && scene.player.transform.position.y > 0);
        scene.Do(pointer + " 100 50", "step 60");
        Assert.True(scene.player.transform.position.x < 0 && scene.player.transform.position.y < 0);
    }

    // Each acceleration is a roll of 20 degrees to the left, 20 to the right, or 5 or -12 (inside
    // the dead zone) for the orientation it is read in.
    [Theory]
    [InlineData(ScreenOrientation.LandscapeLeft, -0.94f, 0.342f, -1)]
    [InlineData(ScreenOrientation.LandscapeLeft, -0.94f, -0.342f, 1)]
    [InlineData(ScreenOrientation.LandscapeLeft, -0.996f, 0.087f, 0)]
    [InlineData(ScreenOrientation.LandscapeLeft, -0.978f, -0.208f, 0)]
    [InlineData(ScreenOrientation.Portrait, -0.342f, -0.94f, -1)]
    [InlineData(ScreenOrientation.PortraitUpsideDown, 0.342f, 0.94f, -1)]
    [InlineData(ScreenOrientation.LandscapeRight, 0.94f, -0.342f, -1)]
    public void TiltSteersBeyondTheDeadZoneInEachOrientation(ScreenOrientation orientation, float x, float y, int side)
    {
        // The sign of the craft's x after 20 steps gives the side: -1 for left, 1 for right, 0 for
        // no sideways movement.
        GameScene scene = Play.Flying(TV_Controller.TILT);
        // Invariant formatting keeps the decimal point a dot whatever the machine's culture.
        scene.Do("orient " + orientation, FormattableString.Invariant($"tilt {x} {y} 0"), "step 20");
        Assert.Equal(side, Math.Sign(scene.player.transform.position.x));
    }

    [Fact]
    public void JoystickOnePushesByTheFingersOffsetFromTheStick()
    {
        GameScene scene = Play.Flying(TV_Controller.JOYSTIC_I);
        // The finger at 365,140 is 40 and 30 from the stick, and those offsets become the
        // horizontal and vertical speeds.
        scene.Do("touch 365 140", "step 20");
        Assert.Equal(40, scene.player.horizontalSpeed);
        Assert.Equal(30, scene.player.verticalSpeed);
        Assert.True(scene.player.transform.position.x > 0 && scene.player.transform.position.y > 0);
    }

    [Fact]
    public void JoystickTwoMovesKnobAndCraftAndSnapsBackWhenReleased()
    {
        GameScene scene = Play.Flying(TV_Controller.JOYSTIC_II);
        Transform craft = scene.player.transform;
        scene.Do("touch 365 140", "step 100");
        // The knob follows the finger to 125,-20, which is 40 and 30 from its rest at 85,-50;
        // after 100 steps the craft settles at those offsets divided by 7.
        Assert.Equal(new Vector3(125, -20, 0), scene.player.joyStickTop.position);
        Assert.Equal(40 / 7f, craft.position.x, 2);
        Assert.Equal(30 / 7f, craft.position.y, 2);
        // A touch far down and to the right leaves the knob at 125,-92, not under the finger.
        scene.Do("touch 500 10", "step 1");
        Assert.Equal(new Vector3(125, -92, 0), scene.player.joyStickTop.position);
        // A touch with no position is a release: the knob returns to rest, and within 20 steps the
        // craft is back within 1 of the origin.
        scene.Do("touch", "step 20");
        Assert.Equal(new Vector3(85, -50, 0), scene.player.joyStickTop.position);
        Assert.True(Math.Abs(craft.position.x) < 1 && Math.Abs(craft.position.y) < 1);
    }

    [Theory]
    [InlineData(200, 140)]
    [InlineData(365, 200)]
    public void JoystickTwoIgnoresTouchesOnTheWrongSideOrTooHigh(float x, float y)
    {
        // 200,140 lies on the wrong side and 365,200 too high, so the knob stays at rest and the
        // craft does not move sideways.
        GameScene scene = Play.Flying(TV_Controller.JOYSTIC_II);
        scene.Do(FormattableString.Invariant($"touch {x} {y}"), "step 20");
        Assert.Equal(new Vector3(85, -50, 0), scene.player.joyStickTop.position);
        Assert.Equal(0, scene.player.transform.position.x);
    }

    [Theory]
    [InlineData(320, 7f)]
    [InlineData(640, 6f)]
    [InlineData(1080, 5f)]
    public void JoystickTwoDividerShrinksAsTheScreenGrows(int height, float divider)
    {
        GameScene scene = Play.Flying(TV_Controller.JOYSTIC_II);
        Screen.height = height;
        // Width is kept at 1.5 times the height, and the touch sits 105 and -40 from the screen's
        // center, 20 and 10 from the stick's rest at 85,-50.
        Screen.width = height * 3 / 2;
        scene.Do(FormattableString.Invariant($"touch {Screen.width / 2 + 105} {Screen.height / 2 - 40}"), "step 100");
        // The craft ends at those offsets over the divider, so a larger screen moves it further
        // for the same offset.
        Assert.Equal(20 / divider, scene.player.transform.position.x, 2);
        Assert.Equal(10 / divider, scene.player.transform.position.y, 2);
    }

    [Fact]
    public void SticksKeepTheirDistanceFromAWideScreensEdge()
    {
        GameScene scene = Play.Flying(TV_Controller.JOYSTIC_II);
        // At a width of 568 the stick's x moves 44 past its usual 85.
        Screen.width = 568;
        scene.Do("step 1");
        Assert.Equal(85 + 44, scene.player.joyStickTransform.position.x);
    }
}

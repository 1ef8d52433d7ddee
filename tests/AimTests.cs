/*
 * Plays Level1 through Play's scripted commands and checks aiming: axes and arrow buttons turn the
 * cannon, V fires, the stick reads its drag, and a camera past its limit is set back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Turning and firing the cannon, and the camera's limit.
public class AimTests
{
    [Fact]
    public void KeyboardTurnsTheCannonWithinItsLimitsAndFires()
    {
        Play.Start("Level1");
        Play.Do("click ChanceJoystick;axis Horizontal 1;axis Vertical 1;wait 2");
        // Two seconds at full input give 20 on the first angle, ten degrees a second, while the
        // second stops at -5.
        Assert.Equal((20.0, -5.0), Play.Angles("Cannon"));
        Assert.Equal((7.0, 0.0), Play.Angles("Camera1"));
        Play.Do("axis Horizontal -1;axis Vertical -1;wait 7");
        // From 20, seven seconds at -1 would reach -50, so -40 is where the first angle stops.
        Assert.Equal((-40.0, 5.0), Play.Angles("Cannon"));

        Play.Do("axis Horizontal 0;axis Vertical 0;key V");
        GameObject shell = Assert.Single(GameObject.FindGameObjectsWithTag("PTail"));
        Assert.Equal(100, shell.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.NotNull(GameObject.Find("Flash(Clone)"));
        Assert.Equal("Fire", Play.Find<Animator>("Cannon").state);
    }

    [Fact]
    public void ArrowButtonsTurnTheCannonWhileHeld()
    {
        Play.Start("Level1");
        Play.Do("press Right;wait 2");
        Assert.True(Play.Find<AudioSource>("jy02Controller").isPlaying);
        Play.Do("release Right;wait 1");
        Assert.False(Play.Find<AudioSource>("jy02Controller").isPlaying);
        // The second after release adds nothing, so turning stops with the button.
        Assert.Equal((20.0, 0.0), Play.Angles("Cannon"));
        Assert.Equal((7.0, 0.0), Play.Angles("Camera1"));

        Play.Do("press Up;wait 1;release Up;press Left;wait 7;release Left");
        Assert.Equal((-40.0, -5.0), Play.Angles("Cannon"));
        Play.Do("press Down;wait 2;release Down");
        Assert.Equal((-40.0, 5.0), Play.Angles("Cannon"));
    }

    [Fact]
    public void StickFollowsTheDragUpToItsCapAndCentresOnRelease()
    {
        Play.Start("Level1");
        Play.Do("click ChanceJoystick;press jy01");
        Joystick stick = Play.Find<Joystick>("jy01");
        RectTransform knob = Play.Find<Image>("Knob").rectTransform;
        Assert.True(Play.Find<AudioSource>("jy01").isPlaying);
        Play.Do("drag jy01 240 150");
        Assert.Equal((0.45f, 0f), (stick.Horizontal(), stick.Vertical()));
        Assert.Equal(45, knob.anchoredPosition.x, 3);
        Play.Do("drag jy01 150 290");
        // This drag reaches further, yet Vertical reads 1/1.5, so the reading is capped.
        Assert.Equal(1 / 1.5f, stick.Vertical(), 5);
        Assert.Equal(0, stick.Horizontal());
        Play.Do("release jy01");
        Assert.Equal((0f, 0f, 0f), (stick.Horizontal(), stick.Vertical(), knob.anchoredPosition.y));
        Assert.False(Play.Find<AudioSource>("jy01").isPlaying);
    }

    [Fact]
    public void CameraTurnedPastTheLimitSnapsToThirtyDegrees()
    {
        Play.Start("Level1");
        GameObject view = new GameObject("View");
        view.AddComponent<Camera>();
        view.transform.rotation = Quaternion.Euler(0, 29.5f, 0);
        Play.Do("wait 0.02");
        // Quaternion y is sin(yaw/2): 0.2588 is sin(15°), so the yaw of 29.5 became 30.
        Assert.Equal(0.2588f, view.transform.rotation.y, 4);
        view.transform.rotation = Quaternion.Euler(0, 28, 0);
        Play.Do("wait 0.02");
        // 0.2419 is sin(14°), so a yaw of 28 is left alone.
        Assert.Equal(0.2419f, view.transform.rotation.y, 4);
    }
}

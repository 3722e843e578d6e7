/*
 * Drives the running game through typed commands and checks small UI components and the input
 * axes. Each test logs in as the seeded player and enters the location scene. It then sends calls,
 * key and pointer events and waits, and reads back text, transforms, sprites and axis values from
 * objects found by hierarchy path. The audio lines are checked in the captured console output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The small components and the input axes.
public class ComponentTests : GameTest
{
    [Fact]
    public void SmallComponentsShowFpsVersionSoundScaleRotationAndIcon()
    {
        StartInLocation();
        // Both counters are parsed as integers, so non-numeric text fails with a parse exception
        // rather than an assertion; 48 to 51 allows a small drift in the measured rate.
        Assert.InRange(int.Parse(TextOf("UI/Stats/Fps")), 48, 51);
        Assert.InRange(int.Parse(TextOf("UI/Stats/MoveFps")), 48, 51);
        Assert.Equal("1.0.3b", TextOf("UI/Version"));
        // Each audio call writes a tagged line to the console, which GameTest has redirected into
        // Output.
        Run("call UI/Audio audio.HoverSound", "call UI/Audio audio.ClickSound");
        Assert.Contains("[audio] hover", Output);
        Assert.Contains("[audio] click", Output);
        // The 0.1 s wait lets the scaler act before the halved scale and the font size of 28 are
        // read.
        Run("set UI/Scaled scaler.apply true", "wait 0.1");
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find("UI/Scaled").transform.localScale);
        Assert.Equal(28, Get<Text>("UI/Scaled").fontSize);
        // The icon must then carry the named sprite and be fully opaque, alpha 1.
        Run("call UI/Shop/Buy/Slot ShopSlot.SetIcon apple");
        Assert.Equal("apple", Get<Image>("UI/Shop/Buy/Slot/Icon").sprite.name);
        Assert.Equal(1, Get<Image>("UI/Shop/Buy/Slot/Icon").color.a);

        Quaternion before = Find("PreviewCamera").transform.rotation;
        // Dragging the preview while the inventory is closed must leave the preview camera's
        // rotation unchanged.
        Run("down Player/Canvas/Inventory/Preview", "axis Mouse X 1", "wait 0.1");
        Assert.Equal(before, Find("PreviewCamera").transform.rotation);
        Run("up Player/Canvas/Inventory/Preview", "key I", "down Player/Canvas/Inventory/Preview", "wait 0.1", "up Player/Canvas/Inventory/Preview", "axis Mouse X 0");
        Assert.NotEqual(before, Find("PreviewCamera").transform.rotation);

        // The reference is taken before MoveLevel 0, and Assert.True uses Unity's bool conversion,
        // which is false for a destroyed object, so this fails if Keep is destroyed.
        GameObject keep = Find("Keep");
        Run("call UI/Stats/MoveFps Move.MoveLevel 0", "wait 0.1");
        Assert.True(keep);
    }

    [Fact]
    public void AxesFollowKeysMouseSwipeAndPinch()
    {
        StartInLocation();
        Run("hold Q");
        // Holding Q drives the keyboard axis to 1, and releasing it brings it back to 0.
        Assert.Equal(1, Get<SimpleInputNamespace.AxisInputKeyboard>("UI/Axes").axis.value);
        Run("release Q", "axis Mouse X 0.5");
        Assert.Equal(0, Get<SimpleInputNamespace.AxisInputKeyboard>("UI/Axes").axis.value);
        Assert.Equal(0.5f, Get<SimpleInputNamespace.AxisInputMouse>("UI/Axes").xAxis.value);
        // A touch going down on the touch area zeroes the mouse x axis that was at 0.5.
        Run("down UI/TouchArea 0");
        Assert.Equal(0, Get<SimpleInputNamespace.AxisInputMouse>("UI/Axes").xAxis.value);
        // With a second touch, a move of 60 gives a pinch value of 60 and a move of -30 gives -30,
        // not 30, so the value follows the last move rather than a running sum.
        Run("down UI/TouchArea 1", "move 60 0 0");
        Assert.Equal(60, Get<SimpleInputNamespace.AxisInputPinchGesture>("UI/TouchArea").axis.value);
        Run("move -30 0 0");
        Assert.Equal(-30, Get<SimpleInputNamespace.AxisInputPinchGesture>("UI/TouchArea").axis.value);
        // Both touches are lifted and the mouse axis reset, then a single drag of 200 to the right
        // sets the swipe axis to 1.
        Run("up 0", "up 1", "axis Mouse X 0", "down UI/TouchArea", "move 200 0");
        Assert.Equal(1, Get<SimpleInputNamespace.AxisInputSwipeGesture>("UI/TouchArea").axis.value);
    }
}

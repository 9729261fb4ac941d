/*
 * Tests helpers used in the tools scene: camera screenshots and their PNG files, a draggable tray
 * tool and the scroll helper. It also covers the hint marker, trigger forwarding, and the
 * analytics calls made on pause, resume and quit. Png reads a written file back from dataPath to
 * check its size.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ToolsTest : GameTest
{
    static void Tools()
    {
        LoadScene("tools");
        Host.Run(1f / 60);
    }

    (int, int) Png(string name)
    {
        // LoadImage resizes the 2 by 2 texture to the decoded image, so the returned size is the
        // file's.
        var tex = new Texture2D(2, 2);
        Assert.True(tex.LoadImage(File.ReadAllBytes(Path.Combine(dataPath, name + ".png"))));
        return (tex.width, tex.height);
    }

    [Fact]
    public void ScreenshotsRenderTheCameraWriteAPngAndSaveTheMarkedCrop()
    {
        Tools();
        var cam = Camera.main;
        cam.backgroundColor = new Color(1, 0, 0, 1);
        var shot = ScreenShotCon.instance.CaptureByCamera(cam, new Rect(0, 0, 200, 100));
        Assert.Equal((200, 100), (shot.width, shot.height));
        // The texture takes the rect's size, and its far corner pixel carries the red background.
        Assert.Equal(new Color(1, 0, 0, 1), shot.GetPixel(199, 99));
        ScreenShotCon.instance.CaptureByCamera(cam, new Rect(10, 10, 64, 32), "shot");
        Assert.Equal((64, 32), Png("shot"));
        // LeftBottom sits at the screen's middle column below its bottom, RightTop beyond its right edge.
        ScreenShotCon.instance.ShotTexSaveToPhoto(cam, "photo");
        Assert.Equal((960, 810), Png("photo"));
        ScreenShotCon.instance.GetCaptureTex(cam);
        // Capturing leaves neither the camera's target texture nor the active render texture set.
        Assert.True(cam.targetTexture == null && RenderTexture.active == null);
    }

    [Fact]
    public void TrayToolScrollsOnSideSwipesBouncesOnTapFollowsUpwardSwipesAndFinishesOnce()
    {
        Tools();
        var tool = GameObject.Find("Canvas/tray/content/tool");
        var content = tool.transform.parent;
        var icon = tool.transform.Find("icon");
        // A 2-unit sideways drag moves the tray's content, not the tool.
        Host.Drag(tool, tool.transform.position + new Vector3(2, 0, 0));
        Assert.True(content.localPosition.x > 0);
        Assert.Equal(Vector3.zero, tool.transform.localPosition);
        Host.Click(tool);
        Host.Run(0.05f);
        Assert.True(icon.localPosition.y > 0);
        // During the tap bounce the icon rises and dragging is off. By 0.45 s the icon is back at
        // zero.
        Assert.False(tool.GetComponent<UGUIDrag>().enabled);
        Host.Run(0.4f);
        Assert.Equal(0, icon.localPosition.y, 3);
        var tray = content.localPosition;
        var to = tool.transform.position + new Vector3(0, 2, 0);
        Host.Drag(tool, to);
        // An upward drag carries the tool to the pointer and leaves the tray where it was.
        Assert.True(Vector3.Distance(to, tool.transform.position) < 0.01f);
        Assert.Equal(tray, content.localPosition);
        var done = new List<object>();
        Messenger.AddListener(ScrollRectDragItem.EVENT_TOOL_DONE, done.Add);
        tool.GetComponent<ScrollRectDragItem>().finishTool();
        // finishTool raises the done event only once, with "tool" as its argument, even when
        // called twice.
        tool.GetComponent<ScrollRectDragItem>().finishTool();
        Assert.Equal(new object[] { "tool" }, done);
    }

    [Fact]
    public void ScrollHelperSlidesContentIntoViewWithInputLockedAndPages()
    {
        Tools();
        var tray = Find<ScrollRect>("Canvas/tray");
        ScrollRectHelper.instance.ScrollToView((RectTransform)tray.transform, tray.content);
        // ScrollToView puts the content 6 units left at once, then slides it back to 0 over about
        // 1.6 s. EventSystem.current is null during the slide and back afterwards. ScrollToPage
        // with 2 reaches -5 within 0.55 s.
        Assert.Equal(-6, tray.content.anchoredPosition.x, 3);
        Host.Run(0.5f);
        Assert.InRange(tray.content.anchoredPosition.x, -5.9f, -0.01f);
        Assert.Null(EventSystem.current);
        Host.Run(1.1f);
        Assert.Equal(0, tray.content.anchoredPosition.x, 2);
        Assert.NotNull(EventSystem.current);
        ScrollRectHelper.instance.ScrollToPage(tray, tray.content.GetComponent<GridLayoutGroup>(), 2);
        Host.Run(0.55f);
        Assert.Equal(-5, tray.content.anchoredPosition.x, 3);
    }

    [Fact]
    public void HintMarkerMovesThenBobsWhenReusedAndGoesAfterItsLoops()
    {
        // The marker starts at zero despite the from point's z of 5. The click tip reuses the same
        // object and moves it at once.
        Tipmanager.instance.ShowMoveTip(new Vector3(0, 0, 5), new Vector3(3, 0, 0));
        var tip = GameObject.Find("tip(Clone)");
        Assert.Equal(Vector3.zero, tip.transform.position);
        Host.Run(0.75f);
        Assert.InRange(tip.transform.position.x, 0.1f, 2.9f);
        Tipmanager.instance.ShowClickTip(new Vector3(1, 1, 0));
        Assert.Equal(new Vector3(1, 1, 0), tip.transform.position);
        Host.Run(1f);
        // One second into the click tip, the marker is 0.5 above its point. It still exists at 3.5
        // s and is destroyed by 4.1 s.
        Assert.Equal(1.5f, tip.transform.position.y, 3);
        Host.Run(2.5f);
        Assert.True(tip != null);
        Host.Run(0.6f);
        Assert.True(tip == null);
        Assert.Null(GameObject.Find("tip(Clone)"));
    }

    [Fact]
    public void TriggerMessagesReachTheirListeners()
    {
        Tools();
        var sensor = GameObject.Find("sensor");
        var trigger = sensor.GetComponent<TriggerEvent>();
        var ball = Find<Collider2D>("ball");
        // With no handlers assigned, a trigger logs no exception. Once assigned, each handler
        // receives the TriggerEvent and the collider, in phase order.
        Host.Trigger(sensor, "Enter", ball);
        Assert.False(Logged("Exception"));
        var seen = new List<string>();
        trigger.onTriggerEnter2D = (t, c) => seen.Add(t == trigger && c == ball ? "Enter" : "?");
        trigger.onTriggerStay2D = (t, c) => seen.Add(t == trigger && c == ball ? "Stay" : "?");
        trigger.onTriggerExit2D = (t, c) => seen.Add(t == trigger && c == ball ? "Exit" : "?");
        foreach (var phase in new[] { "Enter", "Stay", "Exit" }) Host.Trigger(sensor, phase, ball);
        Assert.Equal(new[] { "Enter", "Stay", "Exit" }, seen);
    }

    [Fact]
    public void PauseResumeAndQuitReachUmengAfterSceneChange()
    {
        StartGame();
        Host.Run(2.1f);
        Assert.Equal("Start", Host.ActiveScene);
        // Each analytics call appears only after its own host event: pause, then resume, then
        // quit.
        Host.Pause(true);
        Assert.True(Logged("Umeng.Analytics.onPause") && !Logged("Umeng.Analytics.onResume"));
        Host.Pause(false);
        Assert.True(Logged("Umeng.Analytics.onResume") && !Logged("Umeng.Analytics.onKillProcess"));
        Host.Quit();
        Assert.True(Logged("Umeng.Analytics.onKillProcess"));
    }
}

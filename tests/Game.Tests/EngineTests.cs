/*
 * Tests scripts that need only the engine's frame loop, with no server. Each test builds a World,
 * adds the component under test with World.Add or AddComponent, and advances time with Engine.Step
 * or Engine.Run. It then checks active flags, destruction, transforms, colours or mesh vertices.
 * Tests that depend on frame granularity pass Run a smaller second time value. MainCamera builds
 * the tagged camera the facing scripts turn toward. The JSON test uses no World, because only
 * UTB_JsonController is involved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

// The scripts that need nothing but the engine, on its frame loop.
public class EngineTests
{
    /// <summary>
    /// The MainCamera tag is what Unity's Camera.main looks for, so the facing scripts find this
    /// camera.
    /// </summary>
    static Camera MainCamera(Vector3 position, Vector3 euler)
    {
        Camera cam = World.Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = position;
        cam.transform.eulerAngles = euler;
        return cam;
    }

    [Fact]
    public void LoadingScriptShowsOneImageAtATimeWhileLoading()
    {
        using var w = new World();
        UTB_LoadingScript loading = World.Add<UTB_LoadingScript>();
        // Three images with only the first active.
        loading.LoadingImages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            loading.LoadingImages[i] = new GameObject("Image" + i);
            loading.LoadingImages[i].SetActive(i == 0);
        }
        // Half a second with IsLoading unset changes nothing.
        Engine.Run(0.5f, 0.05f);
        Assert.True(loading.LoadingImages[0].activeSelf);
        // Once loading starts, 0.2 s is enough to move away from image 0, and exactly one image
        // stays active while it cycles.
        loading.IsLoading = true;
        Engine.Run(0.2f, 0.05f);
        Assert.Single(System.Array.FindAll(loading.LoadingImages, g => g.activeSelf));
        Assert.False(loading.LoadingImages[0].activeSelf);
        Engine.Run(0.3f, 0.05f);
        Assert.Single(System.Array.FindAll(loading.LoadingImages, g => g.activeSelf));
    }

    [Fact]
    public void TimedCleanUpDestroysObjectsOnceTheirTimeIsUp()
    {
        using var w = new World();
        DestroyScript plain = World.Add<DestroyScript>();
        explosionScript explosion = World.Add<explosionScript>();
        new GameObject("Debris").transform.SetParent(explosion.transform);
        UTB_DestroyAfter after = World.Add<UTB_DestroyAfter>();
        // The two plain cleanups go between 0.9 and 1.1 s. The explosion takes its Debris child
        // with it, while this 2 s delay keeps its object alive until after 1.1 s and gone by 2.1
        // s.
        after.destroyDelay = 2f;
        Engine.Run(0.9f);
        Assert.True(plain && explosion && after);
        Engine.Run(0.2f);
        Assert.False(plain);
        Assert.False(explosion);
        Assert.Null(GameObject.Find("Debris"));
        Assert.True(after);
        Engine.Run(1f);
        Assert.False(after);
    }

    [Fact]
    public void BillboardsTurnTowardTheCamera()
    {
        using var w = new World();
        // The camera sits at (0, 10, -10), pitched 45 degrees down.
        Camera cam = MainCamera(new Vector3(0, 10, -10), new Vector3(45, 0, 0));
        Billboard billboard = World.Add<Billboard>();
        CameraFacing facing = World.Add<CameraFacing>();
        SpriteLookAt sprite = World.Add<SpriteLookAt>();
        sprite.transform.localRotation = Quaternion.Euler(0, 30, 0);
        // A single frame is enough for all three scripts to turn.
        Engine.Step(0.1f);
        // Facing the view plane: the object's forward points back at the camera's.
        Assert.True(Vector3.Angle(facing.transform.forward, -cam.transform.forward) < 0.5f);
        // The billboard keeps only the pitch: 45 degrees like the camera, yaw and roll kept.
        Assert.Equal(45f, billboard.transform.localEulerAngles.x, 1);
        Assert.Equal(0f, billboard.transform.localEulerAngles.y, 1);
        // The sprite takes the pitch toward the viewer and keeps its own yaw.
        Assert.Equal(315f, sprite.transform.localEulerAngles.x, 1);
        Assert.Equal(30f, sprite.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void BlinkKeepsTheDiscLowAndTogglesItsRenderer()
    {
        using var w = new World();
        GameObject disc = new GameObject("Disc");
        disc.transform.position = new Vector3(3, 5, 4);
        Renderer renderer = disc.AddComponent<Renderer>();
        // BlinkTime is set inside Engine.Build together with the AddComponent call.
        Engine.Build(() => disc.AddComponent<BlinkScript>().BlinkTime = 0.5f);
        Engine.Step(0.1f);
        // The first frame sets y to -0.1 and leaves x and z alone.
        Assert.Equal(new Vector3(3, -0.1f, 4), disc.transform.position);
        Assert.True(renderer.enabled);
        // With a period of 0.5 s, the renderer is off after 0.6 s and on again after 1.1 s.
        Engine.Run(0.5f, 0.1f);
        Assert.False(renderer.enabled);
        Engine.Run(0.5f, 0.1f);
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void ButtonGlowPulsesBetweenWhiteAndGreen()
    {
        using var w = new World();
        Image image = World.Add<Image>();
        image.gameObject.AddComponent<UTB_ButtonGlow>();
        // The glow starts green, with red near 0 and green near 1. It reaches white by about 0.76
        // s and is back near green by about 1.46 s.
        Engine.Step(0.01f);
        Assert.True(image.color.r < 0.05f && image.color.g > 0.95f);
        Engine.Run(0.75f, 0.01f);
        Assert.True(image.color.r > 0.95f && image.color.g > 0.95f);
        Engine.Run(0.7f, 0.01f);
        Assert.True(image.color.r < 0.1f);
    }

    [Fact]
    public void FadeRaisesHoldsAndLowersTheAlpha()
    {
        using var w = new World();
        Image image = World.Add<Image>();
        // Alpha starts at 0.
        image.color = new Color(1, 1, 1, 0);
        UTB_FadeInout fade = image.gameObject.AddComponent<UTB_FadeInout>();
        Engine.Step(0.05f);
        // One frame after the component is added, the fade starts. Alpha is near 0.5 after 0.5 s
        // and full by 1.2 s. It is still 1 at 1.5 s and back to 0 by 3.0 s.
        fade.FadeInAndOut(2f);
        Engine.Run(0.5f, 0.05f);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Engine.Run(0.7f, 0.05f);
        Assert.Equal(1f, image.color.a);
        Engine.Run(0.3f, 0.05f);
        Assert.Equal(1f, image.color.a);
        Engine.Run(1.5f, 0.05f);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void LetterSpacingSpreadsTheGlyphs()
    {
        using var w = new World();
        Text text = World.Add<Text>();
        text.text = "abc\nde";
        text.fontSize = 20;
        text.alignment = TextAnchor.MiddleCenter;
        // The vertices are captured before LetterSpacing is added, so the spaced mesh can be
        // compared glyph by glyph.
        List<UIVertex> plain = text.vertices;
        text.gameObject.AddComponent<LetterSpacing>().spacing = 10;
        List<UIVertex> spaced = text.vertices;
        // 2 units a letter, centred: "abc" moves by -2, 0, +2; after the newline "de" by -1, +1.
        float[] shift = { -2, 0, 2, 0, -1, 1 };
        // Each glyph has four vertices, so glyph * 4 is its first one. Index 3, the newline, has
        // no visible quad to check.
        for (int glyph = 0; glyph < 6; glyph++)
        {
            if (glyph == 3) continue;
            Assert.Equal(plain[glyph * 4].position.x + shift[glyph], spaced[glyph * 4].position.x, 3);
        }
    }

    [Fact]
    public void JsonControllerWritesAndReadsTheGameObjects()
    {
        UTB_ItemInfoBO item = new UTB_ItemInfoBO { item_id = 7, name = "Tower", coordinate_x = 1.5f, current_upgrade_level = 2 };
        UTB_ItemInfoBO back = UTB_JsonController.GetValueFromJSON<UTB_ItemInfoBO>(UTB_JsonController.GetJSONFromObject(item));
        Assert.Equal((7, "Tower", 1.5f, 2), (back.item_id, back.name, back.coordinate_x, back.current_upgrade_level));
        string json = UTB_JsonController.GetJSONFromObject(new List<Vector3> { new Vector3(1, 2, 3) });
        // A Vector3 list is written as x, y and z fields with one decimal place, and it reads back
        // to the same vector.
        Assert.Equal("[{\"x\":1.0,\"y\":2.0,\"z\":3.0}]", json);
        Assert.Equal(new Vector3(1, 2, 3), UTB_JsonController.GetValueFromJSON<List<Vector3>>(json)[0]);
    }
}

/*
 * Checks the game's extension methods one group at a time: number and angle helpers, colours, text
 * and time formatting, transform hierarchy and movement, rect layout, raycasts, terrain, toggle
 * groups, package checks and the Accordion component. The pure value helpers need no game run.
 * Tests that build objects call Start first, so the engine and its frame clock are running.
 * Expected values are worked out from the inputs, so each assertion also serves as an example of
 * the helper's rule.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MethodsTests : GameTest
{
    /// <summary>
    /// Creates a bare object under the given parent, or at the root when parent is null, keeping
    /// its local values.
    /// </summary>
    static Transform Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    /// <summary>
    /// Creates a new child rect with default anchors and pivot.
    /// </summary>
    static RectTransform Rect(RectTransform parent)
    {
        var rect = (RectTransform)new GameObject("Rect", typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        return rect;
    }

    /// <summary>
    /// Compares to four decimal places, because layout maths in floats is not exact.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 4);
        Assert.Equal(expected.y, actual.y, 4);
    }

    [Fact]
    public void NumbersAndAngles()
    {
        // Results come back in the 0 to 360 range: 370 wraps to 10, which is inside ±30; −30 is
        // returned as 330; and 100 clamps to 30.
        Assert.Equal(10, 370f.ClampAngle(-30, 30));
        Assert.Equal(330, (-30f).ClampAngle(-30, 30));
        Assert.Equal(30, 100f.ClampAngle(-30, 30));
        // The expected value is 2.56, so the third decimal is dropped rather than rounded up.
        Assert.Equal(2.56f, 2.567f.Round(2));
        Assert.Equal(50, 5f.ScaleBetween(0, 10, 0, 100));
        // 5 is halfway through 0..10 and maps to 50; 15 lies past the source range, and the result
        // stops at 100.
        Assert.Equal(100, 15f.ScaleBetween(0, 10, 0, 100));
        Assert.Equal(1024, 2.Power(10));
        Assert.Equal(5, (-5).Absolute());
        Assert.Equal(3, 7.Clamp(0, 3));
        Assert.Equal(3, 2.1f.CeilToInt());
        // 2.5 rounds to the even neighbour, 2.
        Assert.Equal(2, 2.5f.RoundToInt());
        // A difference of 0.9 on one axis still counts as equal, but a full 1 does not.
        Assert.True(new Vector3(1, 2, 3).Approximately(new Vector3(1.9f, 2, 3)));
        Assert.False(new Vector3(1, 2, 3).Approximately(new Vector3(2, 2, 3)));
    }

    [Fact]
    public void Colours()
    {
        // 0x80 is 128, and 128/255 prints as 0.502.
        Assert.Equal("RGBA(1.000, 0.502, 0.000, 1.000)", "FF8000".GetColorFromHex().ToString());
        Assert.Equal(new Color(1, 0, 0, 1), new Color32(255, 0, 0, 255).ToColor());
        // 0.5 × 255 is 127.5, which becomes 127.
        Assert.Equal(new Color32(127, 255, 0, 255), new Color(0.5f, 1, 0, 1).ToColor32());
        Assert.Equal(new Color(0, 1, 0.5f, 0.2f), new Color(1, 0, 0.5f, 0.2f).Invert());
        Assert.Equal(new Color32(0, 255, 55, 9), new Color32(255, 0, 200, 9).Invert());
        // The setters do not clamp, so channel values of 2, 3 and 4 are kept.
        Assert.Equal(new Color(1, 2, 3, 4), Color.black.SetRed(1).SetGreen(2).SetBlue(3).SetAlpha(4));
    }

    [Fact]
    public void TextAndTime()
    {
        // The hyphen and the exclamation mark are removed; the space stays.
        Assert.Equal("ab c", "a-b c!".RemoveSymbols());
        // A leading sign is accepted, but a decimal point is not.
        Assert.True("-12".IsInteger());
        Assert.False("1.5".IsInteger());
        // 3725 s is 62 min 5 s; minutes are not folded into hours, and the seconds are padded to
        // two digits.
        Assert.Equal("62:05", 3725f.GetMMSS(true));
        Assert.Equal("62 m 05 s", 3725f.GetMMSS(false));
        // 90061 s is 25 h 1 min 1 s; the hours keep counting past a full day.
        Assert.Equal("25:01:01", 90061f.GetHHMMSS(true));
        Assert.Equal("25 h 01 m 01 s", 90061f.GetHHMMSS(false));
        // The trailing "g", shorter than the slice length of 3, is not returned.
        Assert.Equal(new[] { "abc", "def" }, "abcdefg".Slice(3));
    }

    [Fact]
    public void TheHierarchy()
    {
        Start();
        Transform root = Make("Root");
        Transform c = Make("C", root), a = Make("A", root), b = Make("B", root);
        b.tag = "Player";
        // The path begins with a slash before the root's name.
        Assert.Equal("/Root/C", c.GetPath());
        root.SortChildrenByName();
        Assert.Equal(new[] { "A", "B", "C" }, root.ChildrenList().Select(t => t.name));
        Assert.Same(a, root.GetFirstChild());
        Assert.Same(c, root.GetLastChild());
        // Child numbers count from one: after sorting, child 2 is B.
        Assert.Same(b, root.GetChildNumber(2));
        Assert.Same(b, root.GetChildWithName("B"));
        Assert.Equal(new[] { b }, root.GetAllChildrenWithTag("Player"));
        // The empty name is contained in every name, so all three children match.
        Assert.Equal(3, root.GetAllChildrenContainingName("").Count);
        root.SetAllChildrenActive(false);
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf || c.gameObject.activeSelf);
        var image = a.gameObject.AddComponent<Image>();
        image.color = Color.grey;
        Image copy = image.CopyTo(b.gameObject);
        Assert.Equal(Color.grey, copy.color);
        Assert.True(b.HasComponent(typeof(Image)));
        b.RemoveComponent(typeof(Image));
        // RemoveComponent takes effect at the end of the frame, so the Image is still there until
        // Engine.Step.
        Assert.True(b.HasComponent(typeof(Image)));
        Engine.Step();
        Assert.False(b.HasComponent(typeof(Image)));
        root.DeleteAllChildren();
        Assert.False(root.HasChildren());
        // Here the children are destroyed at once, so the old reference already compares equal to
        // null.
        Assert.True(a == null);
    }

    [Fact]
    public void FacingAndMoving()
    {
        Start();
        Transform looker = Make("Looker"), target = Make("Target");
        // The looker sits at the origin facing +z: a point ahead reads 0, a point to the right 180
        // and a point behind 360.
        Assert.Equal(0, looker.IsLookingAt(new Vector3(0, 0, 5)), 3);
        Assert.Equal(180, looker.IsLookingAt(new Vector3(5, 0, 0)), 3);
        Assert.Equal(360, looker.IsLookingAt(new Vector3(0, 0, -5)), 3);
        target.position = new Vector3(5, 0, 0);
        // With speed 1 the turn finishes in one call, so the looker then faces the target.
        looker.SmoothLookAt(target, 1);
        Assert.Equal(0, looker.IsLookingAt(target), 3);
        // The looker ends up facing straight along +z rather than tilted up toward y 5, so with
        // these flags the point's height is not followed.
        looker.SmoothLookAt(new Vector3(0, 5, 5), true, true, false);
        Assert.Equal(0, looker.IsLookingAt(new Vector3(0, 0, 5)), 3);
        looker.LookAt2D(target);
        // The target lies along +x, which gives a z angle of 270.
        Assert.Equal(270, looker.localEulerAngles.z, 3);
        // Returns the distance left: the looker starts 5 units away and moves 3 units per second
        // for one frame.
        Assert.Equal(5 - 3 * Time.deltaTime, looker.MoveTowards(target, 3), 4);
        looker.SetRandomRotation(true, false, false);
        // The random x angle comes in whole degrees.
        Assert.Equal(System.MathF.Round(looker.localEulerAngles.x), looker.localEulerAngles.x, 3);
        looker.localScale = new Vector3(2, 3, 1);
        looker.FlipHorizontally();
        Assert.Equal(new Vector3(-2, 3, 1), looker.localScale);
        Transform child = Make("Child", target);
        // Copying the world position under a parent at (5,0,0) leaves a local x equal to the
        // looker's x minus 5.
        child.CopyFrom(looker, true, true, true);
        Assert.Equal(looker.position, child.position);
        Assert.Equal(new Vector3(3 * Time.deltaTime - 5, 0, 0), child.localPosition);
        // Reset zeroes the position and, through its third flag, brings the (−2,3,1) scale back to
        // one; CopyTo then passes both on to the child.
        looker.Reset(true, true, true);
        Assert.Equal(Vector3.zero, looker.position);
        looker.CopyTo(child, true, false, true);
        Assert.Equal(Vector3.zero, child.position);
        Assert.Equal(Vector3.one, child.localScale);
    }

    [Fact]
    public void RectLayout()
    {
        Start();
        // A canvas stretched over its parent with no margins.
        var canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
        canvas.anchorMin = Vector2.zero;
        canvas.anchorMax = new Vector2(1, 1);
        canvas.offsetMin = canvas.offsetMax = Vector2.zero;
        var parent = Rect(canvas);
        // Offsets of ±100 and ±200 make the parent 200 × 400.
        parent.offsetMin = new Vector2(-100, -200);
        parent.offsetMax = new Vector2(100, 200);
        RectTransform rect = Rect(parent);
        // A 100 × 100 rect whose edges lie 80 left and 20 right of the parent's centre, and 50
        // above and 50 below it.
        rect.offsetMin = new Vector2(-80, -50);
        rect.offsetMax = new Vector2(20, 50);
        // Moves the anchors onto the rect's corners as fractions of the parent: x gives
        // (100−80)/200 = 0.1 and (100+20)/200 = 0.6, and y gives (200−50)/400 = 0.375 and
        // (200+50)/400 = 0.625; the size stays the same.
        rect.SetAnchorToCorners();
        Near(new Vector2(0.1f, 0.375f), rect.anchorMin);
        Near(new Vector2(0.6f, 0.625f), rect.anchorMax);
        Near(new Vector2(100, 100), rect.rect.size);
        // The rect grows by 100 in width and shrinks by 50 in height about its centre pivot, so
        // the top-right offset becomes (50, −25).
        rect.SetRectSize(new Vector2(200, 50));
        Near(new Vector2(200, 50), rect.rect.size);
        Near(new Vector2(50, -25), rect.offsetMax);
        // Each call puts the named corner at (10,10) in parent space, so the centre of the 200 ×
        // 50 rect lands half a size away: bottom-left gives (110,35), top-left (110,−15),
        // bottom-right (−90,35) and top-right (−90,−15).
        rect.SetBottomLeftPosition(new Vector2(10, 10));
        Assert.Equal(new Vector3(110, 35, 0), rect.localPosition);
        rect.SetTopLeftPosition(new Vector2(10, 10));
        Assert.Equal(new Vector3(110, -15, 0), rect.localPosition);
        rect.SetBottomRightPosition(new Vector2(10, 10));
        Assert.Equal(new Vector3(-90, 35, 0), rect.localPosition);
        rect.SetRightTopPosition(new Vector2(10, 10));
        Assert.Equal(new Vector3(-90, -15, 0), rect.localPosition);
    }

    [Fact]
    public void RaycastsTerrainTogglesAndInstalledPackages()
    {
        // Start passes the listed package to the run through ANDROID_PACKAGES.
        Start(packages: "com.example.other");
        // An empty scene has nothing to hit, so no collider comes back.
        Assert.Null(Vector3.zero.Raycast3D(Vector3.forward, 10, Color.white).collider);
        Assert.Null(Obj("Doll").Raycast2D(Vector2.zero, Vector3.up, 10, Color.white));
        Assert.False(Obj("Doll").PointerIsOverObject());
        var terrain = Make("Terrain").gameObject.AddComponent<Terrain>();
        terrain.transform.position = new Vector3(10, 0, 10);
        // The terrain covers x and z from 10 to 110.
        terrain.terrainData = new TerrainData { size = new Vector3(100, 10, 100) };
        var map = new float[4, 4, 3];
        // Alphamaps are indexed [z, x, layer]; cell [1,2] gives layer 2 a weight of 0.7 and layer
        // 1 a weight of 0.3.
        map[1, 2, 2] = 0.7f;
        map[1, 2, 1] = 0.3f;
        terrain.terrainData.SetAlphamaps(0, 0, map);
        // (60,35) is halfway across x and a quarter across z, which on the 4 × 4 map is cell
        // [1,2]; the heaviest layer there, 2, is returned.
        Assert.Equal(2, terrain.GetTerrainTextureAt(new Vector3(60, 0, 35)));
        // The terrain's own corner is cell [0,0], where all weights are zero, and it gives 0.
        Assert.Equal(0, terrain.GetTerrainTextureAt(new Vector3(10, 0, 10)));
        var group = Make("Group").gameObject.AddComponent<ToggleGroup>();
        var toggles = Enumerable.Range(0, 3).Select(i => Make("Toggle" + i).gameObject.AddComponent<Toggle>()).ToArray();
        foreach (Toggle t in toggles) t.group = group;
        toggles[0].isOn = toggles[2].isOn = true;
        // Only the toggles that are on are returned, in order.
        Assert.Equal(new[] { toggles[0], toggles[2] }, group.GetOnToggles());
        // Only the package listed at Start counts as installed.
        Assert.False("com.facebook.katana".CheckPackageInstallation());
        Assert.True("com.example.other".CheckPackageInstallation());
    }

    [Fact]
    public void ErrorPathsAreLoggedInsteadOfThrown()
    {
        Start();
        Transform empty = Make("Empty");
        Output();
        // Each call below logs its problem instead of throwing; 0 is not a valid number for the
        // one-based child lookup, so it returns null.
        Assert.Null(empty.GetChildNumber(0));
        empty.SortChildrenByName();
        var flat = (RectTransform)new GameObject("Flat", typeof(RectTransform)).transform;
        flat.offsetMin = flat.offsetMax = Vector2.zero;
        // The flat parent has neither width nor height, so both problems are reported.
        Rect(flat).SetAnchorToCorners();
        Assert.Equal(new[] { "Invalid Number for GetChildNumber", "Empty (UnityEngine.Transform) has no children to sort.",
            "Error: Rect has 0 width.", "Error: Rect has 0 height." }, Output().Trim().Split(System.Environment.NewLine));
    }

    [Fact]
    public void TheAccordionBringsItsLayoutAndKeepsItsTransition()
    {
        Start();
        var accordion = new GameObject("Accordion").AddComponent<Accordion>();
        // Adding an Accordion brings a vertical layout, a size fitter and a toggle group along
        // with it.
        Assert.NotNull(accordion.GetComponent<VerticalLayoutGroup>());
        Assert.NotNull(accordion.GetComponent<ContentSizeFitter>());
        Assert.NotNull(accordion.GetComponent<ToggleGroup>());
        Assert.Equal(Accordion.Transition.Instant, accordion.transition);
        Assert.Equal(0.30f, accordion.transitionDuration);
        accordion.transition = Accordion.Transition.Tween;
        // A negative duration is stored as given.
        accordion.transitionDuration = -1;
        Assert.Equal(Accordion.Transition.Tween, accordion.transition);
        Assert.Equal(-1, accordion.transitionDuration);
    }
}

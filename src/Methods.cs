/*
 * Static extension methods for Unity types such as textures, colors, transforms, rect transforms,
 * terrains, strings and numbers, plus one Android package query. Each method works only on its
 * arguments and the Unity or .NET APIs it calls, and no method reads shared state. A few build on
 * each other: Round uses Power, the colored Raycast3D uses Invert, SortChildrenByName and
 * DeleteAllChildren take a ChildrenArray snapshot before changing the hierarchy, and
 * RemoveComponent on a Component goes through DestroyComponent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;

public static class Methods {
    #region GENERAL
    public static Vector2 GetSize(this Texture2D texture) {
        return new Vector2(texture.width, texture.height);
    }
    public static Vector2 GetSize(this Texture texture) {
        return new Vector2(texture.width, texture.height);
    }

    /// <summary>
    /// Asks the Android package manager through JNI for the installed packages (flags 0) and
    /// compares each packageName to the given id by exact string equality. It needs the Unity
    /// Android player's current activity, so it only makes sense in an Android build.
    /// </summary>
    public static bool CheckPackageInstallation(this string packageId) {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        // The list size is fetched again through JNI on every iteration; the loop returns on the
        // first match.
        for(int i = 0; i < packageList.Call<int>("size"); i++) {
            AndroidJavaObject packageInfo = packageList.Call<AndroidJavaObject>("get", i);
            string packageName = packageInfo.Get<string>("packageName");

            if (packageName.Equals(packageId))
                return true;
        }

        return false;
    }
    #endregion
    #region MATHF
    /// <summary>
    /// Snaps an angle that lies outside the arc from min to max onto the nearer-checked bound. All
    /// three values are first wrapped into [0, 360), so the result is in that range too; for
    /// example, -30 comes back as 330.
    /// </summary>
    public static float ClampAngle(this float angle, float min, float max) {
        angle = Mathf.Repeat(angle, 360);
        min = Mathf.Repeat(min, 360);
        max = Mathf.Repeat(max, 360);
        bool inverse = false;
        var tmin = min;
        var tangle = angle;
        // The first test checks whether the angle lies within the half-turn after min. Folding
        // each value above 180 down by 180 and flipping the comparison once per fold does this
        // without subtraction. Trace with angle 200, min 330, max 30: min folds to 150 and angle
        // folds to 20. The two flips cancel, so the test is 20 > 150, which fails, and the angle
        // snaps to 330.
        if (min > 180) {
            inverse = !inverse;
            tmin -= 180;
        }
        if (angle > 180) {
            inverse = !inverse;
            tangle -= 180;
        }
        var result = !inverse ? tangle > tmin : tangle < tmin;
        if (!result) {
            angle = min;
        }

        // The second test mirrors the first and checks whether the angle lies within the half-turn
        // before max. For 330 against max 30, only the angle folds (to 150), so the test is 150 >
        // 30, which holds, and 330 is returned. An angle already at 10 passes both tests
        // unchanged.
        inverse = false;
        tangle = angle;
        var tmax = max;
        if (angle > 180) {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180) {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result) {
            angle = max;
        }
        return angle;
    }

    public static Color ToColor(this Color32 color32) {
        return new Color(color32.r / 255f, color32.g / 255f, color32.b / 255f, color32.a / 255f);
    }

    /// <summary>
    /// Each channel is scaled by 255 and truncated by the byte cast, so 0.999 gives 254, not 255.
    /// </summary>
    public static Color32 ToColor32(this Color color) {
        return new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), (byte)(color.a * 255));
    }
    #endregion
    #region GAMEOBJECT
    /// <summary>
    /// Raycasts every UI raycaster of the current EventSystem at the mouse position. It returns
    /// true only when one of the hits is this exact GameObject; hits on its children don't count.
    /// It needs EventSystem.current to be set.
    /// </summary>
    public static bool PointerIsOverObject(this GameObject go) {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        return results.Exists(result => result.gameObject == go);
    }
    #endregion
    #region STRING
    /// <summary>
    /// Appends "FF" so a six-digit hex such as "FF8800" parses as an opaque "#FF8800FF". The
    /// success flag of TryParseHtmlString is ignored, and whatever it wrote to col is returned.
    /// </summary>
    public static Color GetColorFromHex(this string colorString) {
        Color col;
        ColorUtility.TryParseHtmlString("#" + colorString + "FF", out col);
        return col;
    }

    /// <summary>
    /// Keeps only ASCII letters, digits and spaces; every other character, including accented
    /// letters, is removed.
    /// </summary>
    public static string RemoveSymbols(this string s) {
        Regex rgx = new Regex("[^a-zA-Z0-9 - ]");
        return rgx.Replace(s, string.Empty);
    }
    #endregion
    #region TRANSFORM
    /// <summary>
    /// Returns a score rather than an angle: 0 when facing the target exactly, 180 when the target
    /// is perpendicular, and 360 when it is directly behind. A target at the looker's own position
    /// normalizes to zero, which gives 180.
    /// </summary>
    public static float IsLookingAt(this Transform looker, Vector3 targetPos) {
        return (1f - Vector3.Dot(looker.forward, (targetPos - looker.position).normalized)) * 180f;
    }
    public static float IsLookingAt(this Transform looker, Transform target) {
        return (1f - Vector3.Dot(looker.forward, (target.position - looker.position).normalized)) * 180f;
    }
    #endregion
    #region NUMERICS
    public static float ToFloat(this int value) {
        return (float)value;
    }
    public static float ToFloat(this byte value) {
        return (float)value;
    }
    public static int ToInt(this float value) {
        return (int)value;
    }
    public static int ToInt(this byte value) {
        return (int)value;
    }
    public static byte ToByte(this int value) {
        return (byte)value;
    }
    public static byte ToByte(this float value) {
        return (byte)value;
    }
    /// <summary>
    /// These three rounding helpers compute an int through Mathf and return it widened back to
    /// float.
    /// </summary>
    public static float CeilToInt(this float value) {
        return Mathf.CeilToInt(value);
    }
    public static float FloorToInt(this float value) {
        return Mathf.FloorToInt(value);
    }
    public static float RoundToInt(this float f) {
        return Mathf.RoundToInt(f);
    }

    /// <summary>
    /// Floors at the given number of decimal places instead of rounding to nearest. For example,
    /// 3.147 with 2 places becomes floor(314.7) / 100 = 3.14, and -3.141 becomes -3.15.
    /// </summary>
    public static float Round(this float value, int decimalPlaces) {
        return Mathf.Floor(value * Power(10f, decimalPlaces)) / Power(10f, decimalPlaces);
    }

    public static bool Approximately(this float value, float number) {
        return Mathf.Approximately(value, number);
    }

    /// <summary>
    /// Treats vectors as equal when every axis differs by less than one whole unit. This is much
    /// looser than Mathf.Approximately.
    /// </summary>
    public static bool Approximately(this UnityEngine.Vector3 vector3, UnityEngine.Vector3 other) {
        return Mathf.Abs(vector3.x - other.x) < 1 && Mathf.Abs(vector3.y - other.y) < 1 && Mathf.Abs(vector3.z - other.z) < 1;
    }

    /// <summary>
    /// Computed in float and truncated to int, so large results lose precision before the cast.
    /// </summary>
    public static int Power(this int value, int power) {
        return (int)Mathf.Pow(value, power);
    }

    public static float Power(this float value, int power) {
        return Mathf.Pow(value, power);
    }

    public static int Absolute(this int value) {
        return Mathf.Abs(value);
    }

    public static float Absolute(this float value) {
        return Mathf.Abs(value);
    }
    public static float Clamp(this float value, float min, float max) {
        return Mathf.Clamp(value, min, max);
    }
    public static int Clamp(this int value, int min, int max) {
        return Mathf.Clamp(value, min, max);
    }

    /// <summary>
    /// Clamps the value into the original range, then maps it linearly onto the new range: 5 in
    /// 0..10 mapped to 0..100 gives 50. Equal original bounds make it 0 / 0, so the result is NaN.
    /// </summary>
    public static float ScaleBetween(this float value, float originalMin, float originalMax, float rangeMin, float rangeMax) {
        return (rangeMax - rangeMin) * (Mathf.Clamp(value, originalMin, originalMax) - originalMin) / (originalMax - originalMin) + rangeMin;
    }

    /// <summary>
    /// Uses int.TryParse, so "12.5", an empty string and values beyond the int range all return
    /// false.
    /// </summary>
    public static bool IsInteger(this string str) {
        int temp;
        return int.TryParse(str, out temp);
    }
    #endregion
    #region R&D
    /// <summary>
    /// Each true flag replaces that target coordinate with the transform's own, so that axis is
    /// ignored. Passing only y = true turns the transform horizontally toward the point.
    /// </summary>
    public static void SmoothLookAt(this Transform trans, Vector3 pos, bool x, bool y, bool z) {
        Vector3 temp = pos;

        if (x)
            temp.x = trans.position.x;
        if (y)
            temp.y = trans.position.y;
        if (z)
            temp.z = trans.position.z;

        trans.LookAt(temp);
    }
    /// <summary>
    /// When nothing is hit, the returned RaycastHit is the default value and its collider is null;
    /// callers test that.
    /// </summary>
    public static RaycastHit Raycast3D(this Vector3 from, Vector3 direction, float distance) {
        RaycastHit rhInstance;
        Physics.Raycast(from, direction, out rhInstance, distance);
        return rhInstance;
    }
    /// <summary>
    /// On a hit, the segment up to the hit point is drawn in the given color and the rest of the
    /// ray in its inverse. On a miss, the full ray is drawn in the given color.
    /// </summary>
    public static RaycastHit Raycast3D(this Vector3 from, Vector3 direction, float distance, Color color) {
        RaycastHit rhInstance;
        Physics.Raycast(from, direction, out rhInstance, distance);

        if (rhInstance.collider) {
            Debug.DrawLine(from, rhInstance.point, color);
            Debug.DrawLine(rhInstance.point, from + distance * direction, color.Invert());
        } else {
            Debug.DrawRay(from, direction * distance, color);
        }

        return rhInstance;
    }

    /// <summary>
    /// Minutes are total minutes, truncated, so hours fold into them: 125 gives "02:05" or "02 m 05
    /// s", and 3725 gives "62:05".
    /// </summary>
    public static string GetMMSS(this float seconds, bool withSymbol) {
        TimeSpan time = TimeSpan.FromSeconds(seconds);

        if (withSymbol) 
            return String.Format("{0:D2}:{1:D2}",
                            (int)time.TotalMinutes,
                            time.Seconds);
        else
            return String.Format("{0:D2} m {1:D2} s",
                            (int)time.TotalMinutes,
                            time.Seconds);
    }

    /// <summary>
    /// Hours are total hours, so 90000 seconds gives "25:00:00" instead of wrapping at a day.
    /// </summary>
    public static string GetHHMMSS(this float seconds, bool withSymbol) {
        TimeSpan time = TimeSpan.FromSeconds(seconds);

        if (withSymbol)
            return String.Format("{0:D2}:{1:D2}:{2:D2}",
                            (int)time.TotalHours,
                            time.Minutes,
                            time.Seconds);
        else
            return String.Format("{0:D2} h {1:D2} m {2:D2} s",
                            (int)time.TotalHours,
                            time.Minutes,
                            time.Seconds);
    }

    /// <summary>
    /// Yields only whole chunks and drops any remainder: "abcdefg" with size 3 gives "abc" and
    /// "def". A chunkSize of 0 throws DivideByZeroException.
    /// </summary>
    public static IEnumerable<string> Slice(this string str, int chunkSize) {
        return Enumerable.Range(0, str.Length / chunkSize).Select(i => str.Substring(i * chunkSize, chunkSize));
    }
    /// <summary>
    /// Recurses through parent transforms (a Transform is itself a Component) up to the root and
    /// builds a slash path such as "/Root/Child".
    /// </summary>
    public static string GetPath(this Component component) {
        if (component.transform.parent == null)  {
            return "/" + component.name;
        } else {
            return GetPath(component.transform.parent) + "/" + component.name;
        }
    }

    private static Comparison<Transform> cw;

    /// <summary>
    /// The children are copied into an array first, because moving siblings while enumerating the
    /// transform would change the order being walked. Moving each child to last sibling in sorted
    /// order leaves the hierarchy sorted. string.Compare here is culture-sensitive.
    /// </summary>
    public static void SortChildrenByName(this Transform trans) {
        if (trans.childCount > 0) {
            Transform[] ta = trans.ChildrenArray();
            Array.Sort(ta, (t1, t2) => string.Compare(t1.name, t2.name));
            foreach (Transform t in ta) t.SetAsLastSibling();
        } else { Debug.Log(trans + " has no children to sort."); }
    }
    /// <summary>
    /// Resets local position, unlike the Transform overload further down, which zeroes world
    /// position.
    /// </summary>
    public static void Reset(this RectTransform trans, bool Pos, bool Rot, bool Sca) {
        if (Pos) trans.localPosition = Vector3.zero;
        if (Rot) trans.localRotation = Quaternion.identity;
        if (Sca) trans.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Picks a random child index with the int Random.Range, so start is inclusive and end is
    /// exclusive.
    /// </summary>
    public static Transform GetChild(this Transform trans, int start, int end) {
        return trans.GetChild(UnityEngine.Random.Range(start, end));
    }
    public static Vector3 SetX(this Vector3 vector, float value)
    {
        vector.x = value;
        return vector;
    }
    public static Vector3 SetY(this Vector3 vector, float value)
    {
        vector.y = value;
        return vector;
    }
    public static Vector3 SetZ(this Vector3 vector, float value)
    {
        vector.z = value;
        return vector;
    }
    /// <summary>
    /// Adds a new component of the runtime type and copies only public fields through reflection;
    /// properties and non-public fields are not copied. Reference-type fields end up pointing at
    /// the same objects as in the original.
    /// </summary>
    public static T CopyTo<T>(this T original, GameObject destination) where T : Component {
        Type type = original.GetType();
        var dst = destination.AddComponent(type) as T;
        var fields = type.GetFields();
        foreach (var field in fields) field.SetValue(dst, field.GetValue(original));
        return dst;
    }
    /// <summary>
    /// speed is the Slerp fraction for each call, so 0.1 covers a tenth of the remaining turn per
    /// call and approaches the target without a fixed end time. The zero-distance branch avoids
    /// LookRotation on a zero vector.
    /// </summary>
    public static void SmoothLookAt(this Transform trans, Transform target, float speed) {
        if (Vector3.Magnitude(target.position - trans.position) > 0) {
            Quaternion rotation = Quaternion.LookRotation(target.position - trans.position);
            trans.rotation = Quaternion.Slerp(trans.rotation, rotation, speed);
        } else {
            trans.LookAt(target.position);
        }
    }
    public static void SmoothLookAt(this Transform trans, Vector3 targetPosition, float speed) {
        if (Vector3.Magnitude(targetPosition - trans.position) > 0) {
            Quaternion rotation = Quaternion.LookRotation(targetPosition - trans.position);
            trans.rotation = Quaternion.Slerp(trans.rotation, rotation, speed);
        } else {
            trans.LookAt(targetPosition);
        }
    }
    /// <summary>
    /// Atan2 measures from +X, and subtracting 90 points the local +Y axis at the target. A target
    /// straight above gives 90 - 90 = 0, so the object keeps its unrotated orientation.
    /// </summary>
    public static void LookAt2D(this Transform trans, Transform target) {
        Vector3 dir = target.position - trans.position;
        dir.Normalize();
        float z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        trans.rotation = Quaternion.Euler(0f, 0f, z - 90);
    }
    /// <summary>
    /// speed is in units per second because it is scaled by Time.deltaTime, so this is meant to be
    /// called once per frame. It returns the remaining distance, which reaches 0 on arrival.
    /// </summary>
    public static float MoveTowards(this Transform trans, Transform target, float speed) {
        trans.position = Vector3.MoveTowards(trans.position, target.position, speed * Time.deltaTime);
        return Vector3.Distance(trans.position, target.position);
    }
    public static float MoveTowards(this Transform trans, Vector3 targetPosition, float speed) {
        trans.position = Vector3.MoveTowards(trans.position, targetPosition, speed * Time.deltaTime);
        return Vector3.Distance(trans.position, targetPosition);
    }
    #endregion

    #region COLOR
    /// <summary>
    /// Inverts the RGB channels and keeps alpha unchanged, so translucency is preserved.
    /// </summary>
    public static Color32 Invert(this Color32 color) {
        return new Color32((byte)(255 - color.r), (byte)(255 - color.g), (byte)(255 - color.b), color.a);
    }
    public static Color32 SetRed(this Color32 color, byte value) {
        return new Color32(value, color.g, color.b, color.a);
    }
    public static Color32 SetGreen(this Color32 color, byte value) {
        return new Color32(color.r, value, color.b, color.a);
    }
    public static Color32 SetBlue(this Color32 color, byte value) {
        return new Color32(color.r, color.g, value, color.a);
    }
    public static Color32 SetAlpha(this Color32 color, byte value) {
        return new Color32(color.r, color.g, color.b, value);
    }
    public static Color Invert(this Color color) {
        return new Color(1f - color.r, 1f - color.g, 1f - color.b, color.a);
    }
    public static Color SetRed(this Color color, float value) {
        return new Color(value, color.g, color.b, color.a);
    }
    public static Color SetGreen(this Color color, float value) {
        return new Color(color.r, value, color.b, color.a);
    }
    public static Color SetBlue(this Color color, float value) {
        return new Color(color.r, color.g, value, color.a);
    }
    public static Color SetAlpha(this Color color, float value) {
        return new Color(color.r, color.g, color.b, value);
    }
    #endregion

    #region UI
    public static List<Toggle> GetOnToggles(this ToggleGroup toggleGroup) {
        List<Toggle> result = new List<Toggle>();
        foreach (var item in toggleGroup.ActiveToggles()) {
            if (item.isOn)
                result.Add(item);
        }
        return result;
    }
    #endregion

    #region TERRAIN
    public static void SetChildActive(this Transform trans, int Index, bool Status) {
        trans.GetChild(Index).gameObject.SetActive(Status);
    }
    /// <summary>
    /// Returns the index of the terrain layer with the highest weight at a world position. All
    /// alphamaps are read on each call, and the layer count is the array length divided by width
    /// times height.
    /// </summary>
    public static int GetTerrainTextureAt(this Terrain terrain, Vector3 position) {
        int mapWidth = terrain.terrainData.alphamapWidth;
        int mapHeight = terrain.terrainData.alphamapHeight;

        float[,,] splatmapData = terrain.terrainData.GetAlphamaps(0, 0, mapWidth, mapHeight);
        float textureCount = splatmapData.Length / (mapWidth * mapHeight);

        Vector3 terrainPosition = terrain.transform.position;
        // Converts the world offset from the terrain origin to alphamap cells. For example, on a
        // terrain of size 1000 with a 512-wide alphamap, x = 500 maps to cell 256. A position off
        // the terrain gives indices outside the array.
        Vector3 terrainCords = new Vector3(
            ((position.x - terrainPosition.x) / terrain.terrainData.size.x) * terrain.terrainData.alphamapWidth,
            0,
            ((position.z - terrainPosition.z) / terrain.terrainData.size.z) * terrain.terrainData.alphamapHeight
        );

        int textureIndex = 0;
        float tmpMaxValue = 0.0f;
        // The alphamap array is indexed [z, x, layer]. A strictly greater test keeps the first
        // layer on ties, and a point where every weight is 0 returns 0.
        for (int i = 0; i < textureCount; ++i) {
            if (tmpMaxValue < splatmapData[(int)terrainCords.z, (int)terrainCords.x, i]) {
                textureIndex = i;
                tmpMaxValue = splatmapData[(int)terrainCords.z, (int)terrainCords.x, i];
            }
        }

        return textureIndex;
    }
    #endregion

    #region TRANSFORM
    public static void SetAllChildrenActive(this Transform trans, bool Status) {
        foreach (Transform child in trans)
            child.gameObject.SetActive(Status);
    }
    public static Transform GetRandomChild(this Transform trans) {
        return trans.childCount > 0 ? trans.GetChild(UnityEngine.Random.Range(0, trans.childCount)) : null;
    }
    public static Transform GetFirstChild(this Transform trans) {
        return trans.childCount > 0 ? trans.GetChild(0) : null;
    }
    public static Transform GetLastChild(this Transform trans) {
        return trans.childCount > 0 ? trans.GetChild(trans.childCount - 1) : null;
    }
    /// <summary>
    /// Number is 1-based, so 1 returns the first child; 0 or negative values log a message and
    /// return null.
    /// </summary>
    public static Transform GetChildNumber(this Transform trans, int Number) {
        if (Number > 0)
            return trans.GetChild(Number - 1);
        Debug.Log("Invalid Number for GetChildNumber");
        return null;
    }
    public static void FlipHorizontally(this Transform Trans) {
        Trans.localScale = new Vector3(-Trans.localScale.x, Trans.localScale.y, Trans.localScale.z);
    }
    public static void FlipVertically(this Transform Trans) {
        Trans.localScale = new Vector3(Trans.localScale.x, -Trans.localScale.y, Trans.localScale.z);
    }
    public static List<Transform> GetAllChildrenWithName(this Transform trans, string name) {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in trans)
            if (child.name.Equals(name))
                children.Add(child);
        return children;
    }
    public static List<Transform> GetAllChildrenContainingName(this Transform trans, string name) {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in trans)
            if (child.name.Contains(name))
                children.Add(child);
        return children;
    }
    public static Transform GetChildContainingName(this Transform trans, string name) {
        foreach (Transform child in trans)
            if (child.name.Contains(name))
                return child;
        return null;
    }
    public static Transform GetChildWithName(this Transform trans, string name) {
        foreach (Transform child in trans)
            if (child.name.Equals(name))
                return child;
        return null;
    }
    public static List<Transform> GetAllChildrenWithTag(this Transform trans, string tag) {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in trans)
            if (child.CompareTag(tag))
                children.Add(child);
        return children;
    }
    /// <summary>
    /// Matches tag substrings rather than whole tags, unlike CompareTag above.
    /// </summary>
    public static List<Transform> GetAllChildrenContainingTag(this Transform trans, string tag) {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in trans)
            if (child.tag.Contains(tag))
                children.Add(child);
        return children;
    }
    public static List<Transform> ChildrenList(this Transform trans) {
        List<Transform> temp = new List<Transform>();
        foreach (Transform child in trans)
            temp.Add(child);
        return temp;
    }
    public static Transform[] ChildrenArray(this Transform trans) {
        List<Transform> temp = new List<Transform>();
        foreach (Transform child in trans)
            temp.Add(child);
        return temp.ToArray();
    }
    /// <summary>
    /// Fisher-Yates shuffle in place: each step swaps position n with a random index from 0 to n
    /// inclusive, so every ordering is equally likely. Lists with 0 or 1 items are left unchanged.
    /// </summary>
    public static void Randomize<T>(this List<T> list) {
        System.Random rand = new System.Random();
        int n = list.Count;
        while (n > 1) {
            n -= 1;
            int k = rand.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    /// <summary>
    /// Destroys from an array snapshot because DestroyImmediate removes children at once, which
    /// would disturb a live enumeration of the transform.
    /// </summary>
    public static void DeleteAllChildren(this Transform trans) {
        foreach (Transform child in trans.ChildrenArray())
            GameObject.DestroyImmediate(child.gameObject);
    }
    /// <summary>
    /// Zeroes world position, while rotation and scale are reset in local space.
    /// </summary>
    public static void Reset(this Transform trans, bool Pos, bool Rot, bool Sca) {
        if (Pos) trans.position = Vector3.zero;
        if (Rot) trans.localRotation = Quaternion.identity;
        if (Sca) trans.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// The int Random.Range gives whole degrees from 0 to 359; unselected axes keep their current
    /// local angles.
    /// </summary>
    public static void SetRandomRotation(this Transform trans, bool x, bool y, bool z) {
        trans.localEulerAngles = new Vector3(x ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.x,
                                           y ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.y,
                                           z ? UnityEngine.Random.Range(0, 360) : trans.localEulerAngles.z);
    }
    /// <summary>
    /// Position is copied in world space, while rotation and scale are copied in local space, so
    /// results differ when the parents differ.
    /// </summary>
    public static void CopyFrom(this Transform trans, Transform From, bool Pos, bool Rot, bool Sca) {
        if (Pos) trans.position = From.position;
        if (Rot) trans.localRotation = From.localRotation;
        if (Sca) trans.localScale = From.localScale;
    }
    public static void CopyTo(this Transform trans, Transform To, bool Pos, bool Rot, bool Sca) {
        if (Pos) To.position = trans.position;
        if (Rot) To.localRotation = trans.localRotation;
        if (Sca) To.localScale = trans.localScale;
    }
    /// <summary>
    /// When Time.time is 0 it destroys immediately; otherwise Destroy defers removal to the end of
    /// the frame.
    /// </summary>
    public static void DestroyComponent(this Component Comp) {
        if (Time.time > 0f)
            UnityEngine.Object.Destroy(Comp);
        else
            UnityEngine.Object.DestroyImmediate(Comp);
    }
    public static void DestroyObject(this GameObject Obj) {
        if (Time.time > 0f)
            UnityEngine.Object.Destroy(Obj);
        else
            UnityEngine.Object.DestroyImmediate(Obj);
    }
    /// <summary>
    /// Removes only the first matching component, using DestroyComponent's immediate-or-deferred
    /// choice. The GameObject overload below removes every match and always defers.
    /// </summary>
    public static void RemoveComponent(this Component Obj, Type ComponentType) {
        Component Comp = Obj.GetComponent(ComponentType);
        if (Comp)
            Comp.DestroyComponent();
    }
    public static void RemoveComponent(this GameObject Obj, Type ComponentType) {
        Component[] Comp = Obj.GetComponents(ComponentType);
        foreach (Component item in Comp)
            UnityEngine.Object.Destroy(item);
    }
    public static bool HasComponent(this Component This, Type ComponentType) {
        Component Comp = This.GetComponent(ComponentType);
        // The Unity bool conversion also treats a destroyed component as missing.
        return Comp ? true : false;
    }
    public static bool isGameObjectActive(this Component This) {
        return This.gameObject.activeInHierarchy;
    }
    #endregion

    #region UNKNOWN
    /// <summary>
    /// The Vector3 direction is converted to Vector2, so z is dropped; the result is null when
    /// nothing is hit.
    /// </summary>
    public static Collider2D Raycast2D(this GameObject thisObject, Vector2 Position, Vector3 Direction, float Distance) {
        Collider2D coll = Physics2D.Raycast(Position, Direction, Distance).collider;
        return coll;
    }
    public static Collider2D Raycast2D(this GameObject thisObject, Vector2 Position, Vector3 Direction, float Distance, Color color) {
        Collider2D coll = Physics2D.Raycast(Position, Direction, Distance).collider;
        Debug.DrawRay(Position, Direction * Distance, color);
        return coll;
    }

    /// <summary>
    /// Folds the offsets into anchors, so the anchors sit on the rect's corners and the offsets
    /// become zero. Example: with a parent width of 200, anchorMin.x 0 and offsetMin.x 50,
    /// anchorMin.x becomes 0.25. The parent must be a RectTransform with non-zero width and height,
    /// or the method only logs an error.
    /// </summary>
    public static void SetAnchorToCorners(this RectTransform Rect) {
        RectTransform parent = ((RectTransform)Rect.parent).GetComponent<RectTransform>();

        if (parent.rect.width != 0 && parent.rect.height != 0)
        {
            Vector2 newAnchorsMin = new Vector2(Rect.anchorMin.x + Rect.offsetMin.x / parent.rect.width,
                                            Rect.anchorMin.y + Rect.offsetMin.y / parent.rect.height);
            Vector2 newAnchorsMax = new Vector2(Rect.anchorMax.x + Rect.offsetMax.x / parent.rect.width,
                                                Rect.anchorMax.y + Rect.offsetMax.y / parent.rect.height);

            Rect.anchorMin = newAnchorsMin;
            Rect.anchorMax = newAnchorsMax;
            Rect.offsetMin = Rect.offsetMax = new Vector2(0, 0);
        }
        else
        {
            if (parent.rect.width == 0)
                Debug.LogError(Rect.name + " has 0 width.");
            if (parent.rect.height == 0)
                Debug.LogError(Rect.name + " has 0 height.");
        }
    }
    public static bool HasChildren(this Transform Trans) {
        return Trans.childCount > 0;
    }

    /// <summary>
    /// Splits the size change across both edges by pivot so the pivot point stays put. Growing a
    /// width from 100 to 140 with pivot 0.5 moves offsetMin.x by -20 and offsetMax.x by +20.
    /// </summary>
    public static void SetRectSize(this RectTransform trans, Vector2 newSize) {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }

    /// <summary>
    /// localPosition places the pivot, so this adds the pivot's share of the size to move the
    /// bottom-left corner to newPos. Width 100, pivot 0.5 and newPos.x 10 give a localPosition.x of
    /// 60.
    /// </summary>
    public static void SetBottomLeftPosition(this RectTransform trans, Vector2 newPos) {
        trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
    }

    public static void SetTopLeftPosition(this RectTransform trans, Vector2 newPos) {
        trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
    }

    public static void SetBottomRightPosition(this RectTransform trans, Vector2 newPos) {
        trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
    }

    /// <summary>
    /// Subtracts the part of the size beyond the pivot on both axes, so the top-right corner lands
    /// on newPos.
    /// </summary>
    public static void SetRightTopPosition(this RectTransform trans, Vector2 newPos) {
        trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
    }
    #endregion
}

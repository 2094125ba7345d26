// Stand-in for the Android device behind Unity's Java bridge: only the classes and calls the game makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Set by the host: the packages installed on the device.
        public static string[] installedPackages = new string[0];

        protected readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly List<object> items = new List<object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0) fields["value"] = args[0];
        }

        public T Get<T>(string fieldName) { return (T)fields[fieldName]; }

        public T Call<T>(string methodName, params object[] args) { return (T)Call(methodName, args, true); }
        public void Call(string methodName, params object[] args) { Call(methodName, args, true); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args, false); }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)new AndroidJavaObject("android.app.Activity");
                case "android.content.Intent.ACTION_SEND": return (T)(object)"android.intent.action.SEND";
                case "android.content.Intent.EXTRA_STREAM": return (T)(object)"android.intent.extra.STREAM";
                case "android.content.Intent.EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
            }
            // Unknown fields throw System.Exception carrying the Java error text; Unity throws
            // AndroidJavaException.
            throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
        }

        object Call(string methodName, object[] args, bool instance)
        {
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getInstalledPackages":
                    var list = new AndroidJavaObject("java.util.List");
                    foreach (string package in installedPackages)
                    {
                        var info = new AndroidJavaObject("android.content.pm.PackageInfo");
                        info.fields["packageName"] = package;
                        list.items.Add(info);
                    }
                    return list;
                case "java.util.List.size": return items.Count;
                case "java.util.List.get": return items[(int)args[0]];
                // Checks the host's file system at the path given to the constructor.
                case "java.io.File.exists": return File.Exists((string)fields["value"]);
                case "android.net.Uri.fromFile": return new AndroidJavaObject("android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).fields["value"]);
                case "android.content.Intent.setAction": fields["action"] = args[0]; return this;
                case "android.content.Intent.setType": fields["type"] = args[0]; return this;
                case "android.content.Intent.putExtra": fields[(string)args[0]] = args[1]; return this;
                case "android.content.Intent.createChooser":
                    var chooser = new AndroidJavaObject("android.content.Intent", args[0]);
                    chooser.fields["title"] = args[1];
                    return chooser;
                case "android.app.Activity.startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    // Only prints the chooser title and its wrapped intent; no app opens.
                    Console.WriteLine("startActivity: chooser \"" + intent.fields["title"] + "\" for " + intent.fields["value"]);
                    return null;
            }
            // Only the listed calls exist; any other throws System.Exception, where Unity would
            // reach the Java method or throw AndroidJavaException.
            throw new Exception("java.lang.NoSuchMethodError: no " + (instance ? "" : "static ") + "method " + methodName + " in " + className);
        }

        public override string ToString()
        {
            if (className == "android.net.Uri") return (string)fields["value"];
            return className + "{" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

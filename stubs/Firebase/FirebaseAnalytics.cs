// Stand-in for the Firebase Unity SDK's Firebase.Analytics: each call is printed to standard output.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        internal readonly string text;
        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value.ToString(CultureInfo.InvariantCulture); }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Print("event " + name);
        public static void LogEvent(string name, string parameterName, string value) => LogEvent(name, new Parameter(parameterName, value));
        public static void LogEvent(string name, string parameterName, long value) => LogEvent(name, new Parameter(parameterName, value));
        public static void LogEvent(string name, string parameterName, double value) => LogEvent(name, new Parameter(parameterName, value));
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Print("event " + name + " " + string.Join(" ", parameters.Select(p => p.text)));
        public static void SetUserId(string userId) => Print("user id " + userId);
        public static void SetUserProperty(string name, string property) => Print("user property " + name + "=" + property);
        public static void SetCurrentScreen(string screenName, string screenClass) => Print("screen " + screenName + " (" + screenClass + ")");
        /// <summary>
        /// Here the switch is only printed and later LogEvent calls still print, whereas the SDK
        /// stops collecting events while collection is off.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Print("collection " + (enabled ? "on" : "off"));

        static void Print(string line) => Console.WriteLine("[Analytics] " + line);
    }
}

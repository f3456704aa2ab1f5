// Stand-in for the Firebase Unity SDK's Firebase.FirebaseApp and its dependency check (the SDK is not available here).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class AppOptions
    {
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();

        /// <summary>
        /// Always reports Available, unlike the SDK, which checks Google Play services on Android
        /// and can report them missing.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.Options.DatabaseUrl = new Uri(url);
        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri url) => app.Options.DatabaseUrl = url;
    }
}

// Stand-in for the Firebase SDK's Firebase.FirebaseApp: no Google services here, dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// This stub always reports Available; Firebase checks the device's Google Play services.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;

        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

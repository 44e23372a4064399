// Stand-in for Firebase's FirebaseApp and DependencyStatus (Firebase Unity SDK): the dependency check always finds everything available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

// Stand-in for Unity's UnityEngine.SocialPlatforms namespace (Unity engine): src only imports the namespace, so it holds just the UserState enum.
namespace UnityEngine.SocialPlatforms
{
    public enum UserState
    {
        Online,
        OnlineAndAway,
        OnlineAndBusy,
        Offline,
        Playing
    }
}

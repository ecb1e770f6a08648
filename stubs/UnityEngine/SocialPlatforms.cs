// Stand-in for the Unity engine (not Unity itself): the social platform's user profile type.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The web request type of the namespace Loader imports; nothing calls it.</summary>
    public class UnityWebRequest
    {
    }
}

// Stands in for the Unity engine: namespaces the game only imports, so that its using lines resolve.
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms.Impl { internal static class Namespace { } }
namespace UnityEngine.Rendering { internal static class Namespace { } }
namespace UnityEngine.Advertisements { internal static class Namespace { } }

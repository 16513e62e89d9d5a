// Stand-in for SDK namespaces the game only imports (Facebook, Unity Analytics/Ads/Profiling, ootii); a namespace needs a type to exist.
namespace Facebook.Unity { internal class FacebookPlaceholder { } }
namespace UnityEngine.Analytics { internal class AnalyticsPlaceholder { } }
namespace UnityEngine.Advertisements { internal class AdvertisementsPlaceholder { } }
namespace UnityEngine.Profiling { internal class ProfilingPlaceholder { } }
namespace com.ootii.Helpers { internal class HelpersPlaceholder { } }
namespace com.ootii.Messages { internal class MessagesPlaceholder { } }

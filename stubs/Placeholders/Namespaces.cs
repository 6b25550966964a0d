// Stand-ins for plug-in namespaces that the scripts import but use nothing from (Mad Level Manager,
// SgLib, Unity Monetization); not the real libraries.
namespace MadLevelManager { internal static class Placeholder { } }
namespace SgLib { internal static class Placeholder { } }
namespace UnityEngine.Monetization { internal static class Placeholder { } }
namespace EazyTools { internal static class Placeholder { } }
namespace UnityStandardAssets.ImageEffects { internal static class Placeholder { } }
namespace UnityEngine.PostProcessing { internal static class Placeholder { } }
namespace SmoothCameraShaker { internal static class Placeholder { } }

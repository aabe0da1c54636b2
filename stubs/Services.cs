// Stand-ins for the engine's events, the ad service and the sign-in service: SetParentNull only
// names these namespaces in using lines, so each is empty.
namespace UnityEngine.Events
{
}

namespace UnityEngine.Advertisements
{
}

namespace Facebook.Unity
{
}

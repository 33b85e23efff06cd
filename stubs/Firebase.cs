// Stand-in for the Firebase Unity SDK, which no registry serves: SettingScript opens these namespaces
// and calls nothing in them.
namespace Firebase.Database
{
}

namespace Firebase.Analytics
{
}

// Stands in for Plugin.Settings: the app imports Plugin.Settings and Plugin.Settings.Abstractions and calls nothing in them.
namespace Plugin.Settings { internal static class NamespaceMarker { } }
namespace Plugin.Settings.Abstractions { internal static class NamespaceMarker { } }

// Namespaces the app imports without using anything from them.
namespace FenraRen.Util { }
namespace FenraRen.Utils { }

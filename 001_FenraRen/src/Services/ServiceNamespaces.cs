// Namespaces the app imports without using anything from them.
namespace FenraRen.Services.DAO { }
namespace FenraRen.Services.Model { }
namespace FenraRen.Services.Helpers.Interface { }
namespace FenraRen.Services.APIService { }
namespace FenraRen.Helper { }
namespace FenraRen.UtilityServices { }
namespace FenraRen.Interface { }

// Namespaces the home dashboard and club popups import without using anything from them.
namespace FenraRen.ApiRequest { }
namespace FenraRen.Common { }
namespace FenraRen.AppCenterAnalytics { }
namespace FenraRen.Utility { }
namespace FenraRen.BusinessLogic { }
namespace FenraRen.Data { }
namespace FenraRen.Extensions { }
namespace FenraRen.Utilities { }
namespace FenraRen.Popups { }
namespace FenraRen.ViewModels.Popups { }
namespace FenraRen.Models { public class clsJobCompletion { } }

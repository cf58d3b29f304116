/*
 * Exposes one shared ResourceManager, created once, over the FenraRen.Resx.AppResources resources
 * embedded in this assembly.
 */
using System.Reflection;
using System.Resources;

namespace FenraRen.Resx
{
    public class AppResources
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("FenraRen.Resx.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
    }
}

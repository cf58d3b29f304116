// Stand-in server: the calls of area C (see ../shared/gaps/area-C.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaC
    {
        public static void Map(Api api)
        {
        }
    }
}

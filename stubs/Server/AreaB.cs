// Stand-in server: the calls of area B (see ../shared/gaps/area-B.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaB
    {
        public static void Map(Api api)
        {
        }
    }
}

// Stand-in server: the calls of area E (see ../shared/gaps/area-E.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaE
    {
        public static void Map(Api api)
        {
        }
    }
}

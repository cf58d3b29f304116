// Stand-in server: the calls of area G (see ../shared/gaps/area-G.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaG
    {
        public static void Map(Api api)
        {
        }
    }
}

// Stand-in server: the calls of area F (see ../shared/gaps/area-F.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaF
    {
        public static void Map(Api api)
        {
        }
    }
}

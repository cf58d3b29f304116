// Stand-in server: the calls of area D (see ../shared/gaps/area-D.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaD
    {
        public static void Map(Api api)
        {
        }
    }
}

// Stand-in server: the calls of area A (see ../shared/gaps/area-A.md section 3).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class AreaA
    {
        public static void Map(Api api)
        {
        }
    }
}

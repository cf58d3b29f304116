/*
 * Holds one TEXT and VALUE pair, both plain settable strings.
 */
namespace BRILEREL.JSONRootObjects
{
    public class ClsCycleFilter
    {
        public string TEXT { get; set; }
        public string VALUE { get; set; }
    }
}

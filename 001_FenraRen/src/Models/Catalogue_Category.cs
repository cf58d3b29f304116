/*
 * A plain data holder of four settable strings: Cat_Id, Cat_Name, Cat_URL and FilePath.
 */
namespace FenraRen.Models
{
    public class Catalogue_Category
    {
        public string Cat_Id { get; set; }
        public string Cat_Name { get; set; }
        public string Cat_URL { get; set; }
        public string FilePath { get; set; }
    }
}

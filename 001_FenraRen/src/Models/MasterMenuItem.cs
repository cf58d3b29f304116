/*
 * A menu entry with an icon and a MenuType. The constructor sets MenuType to Home until something
 * changes it.
 */
namespace FenraRen.Models
{
    public class MasterMenuItem : BaseModel
    {
        public MasterMenuItem()
        {
            MenuType = MenuType.Home;
        }

        public string Icon { get; set; }

        public MenuType MenuType { get; set; }
    }
}

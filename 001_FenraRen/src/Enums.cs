namespace FenraRen
{
    public class Enums
    {
        public Enums()
        {
        }

        /// <summary>
        /// Nests a DeviceType enum inside the class to tell iPhone from iPad.
        /// </summary>
        public enum DeviceType { IPHONE, IPAD };
    }
}

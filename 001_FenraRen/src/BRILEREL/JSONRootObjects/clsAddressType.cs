/*
 * Holds an address type's name and its id, both as plain strings.
 */
namespace BRILEREL.JSONRootObjects
{
    public class clsAddressType
    {
        public string AddressType { get; set; }
        public string AddressTypeId { get; set; }
    }
}

/*
 * Adds an AreaCode string to the consumer detail fields inherited from ClsConsumerDtl.
 */
namespace BRILEREL.JSONRootObjects
{
    public class ClsConsumerDtlNew : ClsConsumerDtl
    {
        public string AreaCode { get; set; }
    }
}

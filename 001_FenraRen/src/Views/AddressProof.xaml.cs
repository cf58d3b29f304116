/*
 * Holds one document's raw bytes, name, type, URL and file path as plain settable properties, with
 * no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.Services;
using FenraRen.Utilities;
using FenraRen.Models;

namespace FenraRen.Views
{
    public class AddressProof
    {
        /// <summary>
        /// Nothing here checks these values or keeps DocArray, FilePath and DocUrl consistent with
        /// each other.
        /// </summary>
        public byte[] DocArray { get; set; }
        public string DocName { get; set; }
        public string DocType { get; set; }
        public string DocUrl { get; set; }
        public string FilePath { get; set; }
    }
}

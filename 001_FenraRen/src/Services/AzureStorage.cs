using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System.IO;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    /// <summary>Files of the app in Azure blob storage, one container per kind of file.</summary>
    public static class AzureStorage
    {
        public enum ContainerType { dsoretailershopphoto, rbpretaileraddressproof, dmsomniinvoicecopy }

        /// <summary>The storage account's connection string.</summary>
        public static string ConnectionString = App.StorageConnection;

        static async Task<CloudBlobContainer> GetContainer(ContainerType containerType)
        {
            var container = CloudStorageAccount.Parse(ConnectionString).CreateCloudBlobClient().GetContainerReference(containerType.ToString());
            await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
            return container;
        }

        /// <summary>Stores the stream as blob name and returns the blob's URL.</summary>
        public static async Task<string> UploadFileAsync(ContainerType containerType, Stream stream, string name)
        {
            var blob = (await GetContainer(containerType)).GetBlockBlobReference(name);
            await blob.UploadFromStreamAsync(stream);
            return blob.Uri.ToString();
        }

        /// <summary>The bytes of blob name, or null when there is none.</summary>
        public static async Task<byte[]> GetFileAsync(ContainerType containerType, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var blob = (await GetContainer(containerType)).GetBlockBlobReference(name);
            if (!await blob.ExistsAsync())
                return null;
            await blob.FetchAttributesAsync();
            var bytes = new byte[blob.Properties.Length];
            await blob.DownloadToByteArrayAsync(bytes, 0);
            return bytes;
        }
    }
}

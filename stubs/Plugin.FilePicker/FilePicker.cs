// Stands in for Plugin.FilePicker: picking a file asks on the app's screen for the path of a file on this machine
// (of one of the allowed types, when given); an empty answer cancels (null).
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using StandIns;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
            DataArray = File.ReadAllBytes(filePath);
        }

        public string FilePath { get; }
        public string FileName => Path.GetFileName(FilePath);
        public byte[] DataArray { get; }
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = await TopPage.AskFile("Files", "Path of the file" + (allowedTypes == null ? "" : " (" + string.Join(", ", allowedTypes) + ")") + " (empty to cancel)", allowedTypes);
            return path == null ? null : new FileData(path);
        }
    }
}

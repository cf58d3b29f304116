/*
 * Declares video file operations: compressing asynchronously from an input path to an output path,
 * saving an Offline_Prd_Video from a URL, checking that a file exists, deleting, showing toasts
 * and listing saved videos.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public interface IVideoCompress
    {
        Task<bool> CompressVideo(string inputPath, string outputPath);
        Task<string> SaveVideoToDisk(Offline_Prd_Video data, string url);

        bool VerifyVideoFileExists(string url);

        string DeleteVideo(string filepath);

        void ShowToast(string message);

        List<Offline_Prd_Video> GetAllDownloadedVideos();
    }
}

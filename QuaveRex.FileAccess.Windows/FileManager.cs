using System;
using System.IO;
using QuaveRex.Infrastructure.FileAccess;

namespace QuaveRex.FileAccess.Windows
{
    public class FileManager : IFileManager
    {
        public string GetDirectoryPath(FileStorage storage)
        {
            var folder = storage == FileStorage.Shared ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData;
            return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(folder), "Elsanex", "QuaveRex")).FullName;
        }

        public string GetFilePath(FileStorage storage, string path) => Path.Combine(GetDirectoryPath(storage), path);

        public bool CheckIfExists(FileStorage storage, string path) => File.Exists(GetFilePath(storage, path));

        public byte[] GetFile(FileStorage storage, string path) => File.ReadAllBytes(GetFilePath(storage, path));

        public void SaveFile(FileStorage storage, string path, byte[] data) => File.WriteAllBytes(GetFilePath(storage, path), data);

        public bool DeleteFile(FileStorage storage, string path)
        {
            var filePath = GetFilePath(storage, path);
            File.Delete(filePath);
            return !File.Exists(filePath);
        }
    }
}

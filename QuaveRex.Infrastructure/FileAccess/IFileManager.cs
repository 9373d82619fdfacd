namespace QuaveRex.Infrastructure.FileAccess
{
    /// <summary>
    /// Every file operation takes a storage. Relative paths are resolved against that storage's
    /// directory, so the same path can name different files in Shared and UserProfile.
    /// </summary>
    public enum FileStorage
    {
        /// <summary>
        /// First member, so it is the default value of FileStorage; an unset storage value resolves
        /// to Shared.
        /// </summary>
        Shared,
        UserProfile
    }

    /// <summary>
    /// This class provides API for reading and saving file in the specified directory.
    /// </summary>
    public interface IFileManager
    {
        /// <summary>
        /// Gets absolute path to the files directory.
        /// </summary>
        /// <param name="storage">Shared or UserProfile.</param>
        /// <returns>Absolute path.</returns>
        string GetDirectoryPath(FileStorage storage);

        /// <summary>
        /// Gets absolute path to the specific file.
        /// </summary>
        /// <param name="storage">Shared or UserProfile.</param>
        /// <param name="path">Relative path.</param>
        /// <returns>Absolute path.</returns>
        string GetFilePath(FileStorage storage, string path);

        /// <summary>
        /// Checks if a specific file exists.
        /// </summary>
        /// <param name="storage">Shared or UserProfile.</param>
        /// <param name="path">Relative path.</param>
        /// <returns>True if the file exists, false otherwise.</returns>
        bool CheckIfExists(FileStorage storage, string path);

        /// <summary>
        /// Reads a binary file.
        /// </summary>
        /// <param name="storage">Shared or UserProfile.</param>
        /// <param name="path">Relative path.</param>
        /// <returns>Binary data of the file.</returns>
        byte[] GetFile(FileStorage storage, string path);

        /// <summary>
        /// Saves a binary file.
        /// </summary>
        /// <param name="storage">Shared or UserProfile.</param>
        /// <param name="path">Relative path.</param>
        /// <param name="data">File to save.</param>
        void SaveFile(FileStorage storage, string path, byte[] data);

        /// <summary>
        /// Deletes a specific file.
        /// </summary>
        /// <param name="storage">Storage where it should be deleted.</param>
        /// <param name="path">Relative path to the file.</param>
        /// <returns>Whether file was deleted successfully.</returns>
        bool DeleteFile(FileStorage storage, string path);
    }
}

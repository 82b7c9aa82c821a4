using System.Threading.Tasks;

namespace Ralvario.Quokka.Data.Service.Backup
{
    /// <summary>
    /// Packs backup files into a zip and checksums the result.
    /// </summary>
    public interface ICompressionService
    {
        /// <summary>
        /// Zips a whole directory; a level of 6 or more packs tighter, below that faster.
        /// </summary>
        Task<bool> CompressDirectoryAsync(string sourceDirectory, string outputZipPath, int compressionLevel = 6);

        /// <summary>
        /// SHA256 of the file as lower-case hex, or null when it cannot be read.
        /// </summary>
        Task<string> CalculateChecksumAsync(string filePath);
    }
}

namespace MIREVIO.Service.Abstractions
{
    /// <summary>
    /// The public methods of <see cref="MIREVIO.Services.AmazonS3Service"/>, as the pages and components call them.
    /// </summary>
    public interface IAmazonS3Service
    {
        Task<string> GetTextFile(string sourceURL = null, string textFile = null);
        Task<string> GetGTMFiles(string sourceURL = null, string textFile = null);
        Task<bool> CheckURLExist(string sourceURL);
    }
}

namespace FendeVel.Unity.Common.Objects
{
    /// <summary>
    /// A file inside a loaded repository folder.
    /// </summary>
    public interface IRepositoryEntity
    {
        string FilePath { get; }
    }

    public class RepositoryEntity : IRepositoryEntity
    {
        public RepositoryEntity(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }
    }
}

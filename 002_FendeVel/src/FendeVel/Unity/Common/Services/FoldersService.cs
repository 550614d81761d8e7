using System;
using System.IO;
using FendeVel.Unity.Common.Objects;

namespace FendeVel.Unity.Common.Services
{
    public interface IFoldersService
    {
        IRepositoryEntity GetEntityByFilePath(string filePath);
    }

    /// <summary>
    /// Finds the entities of files inside the loaded repository folders.
    /// </summary>
    public class FoldersService : IFoldersService
    {
        private readonly IRepositoryService repositoryService;

        public FoldersService(IRepositoryService repositoryService)
        {
            this.repositoryService = repositoryService;
        }

        /// <summary>
        /// The entity of a file that exists inside a loaded repository folder, else null.
        /// </summary>
        public IRepositoryEntity GetEntityByFilePath(string filePath)
        {
            if (File.Exists(filePath) == false)
            {
                return null;
            }

            string fullPath = Path.GetFullPath(filePath);
            foreach (string repository in repositoryService.Repositories)
            {
                if (fullPath.StartsWith(repository.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) == true)
                {
                    return new RepositoryEntity(fullPath);
                }
            }
            return null;
        }
    }
}

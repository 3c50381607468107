namespace Lanreren.MainModule.Controller
{
    /// <summary>A database opened in the main module: its file and the model's key for it.</summary>
    public class OpenedDatabaseInfo
    {
        public OpenedDatabaseInfo(string fileName, string filePath, string databaseKey)
        {
            FileName = fileName;
            FilePath = filePath;
            DatabaseKey = databaseKey;
        }

        public string FileName { get; private set; }

        public string FilePath { get; private set; }

        public string DatabaseKey { get; private set; }
    }
}

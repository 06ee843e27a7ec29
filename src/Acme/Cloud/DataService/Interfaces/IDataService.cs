namespace Acme.Cloud.DataService.Interfaces
{
    /// <summary>
    /// Saved game data by key; objects are kept as JSON.
    /// </summary>
    public interface IDataService
    {
        bool Has(string key);
        long GetLong(string key);
        void SetLong(string key, long value);
        void SetBool(string key, bool value);
        string GetString(string key);
        void SetString(string key, string value);

        /// <summary>
        /// default(T) when the key holds nothing.
        /// </summary>
        T GetObject<T>(string key);

        void SetObject<T>(string key, T value);

        /// <summary>
        /// Writes the data to disk.
        /// </summary>
        void Save();
    }
}

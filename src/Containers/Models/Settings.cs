namespace Containers.Models
{
    /// <summary>
    /// Names a container and its size when it is first created.
    /// </summary>
    public class Settings
    {
        public string Uid { get; set; }
        public int Size { get; set; }
    }
}

using Containers.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// A named row of cells.
    /// </summary>
    public interface IStorage
    {
        Cell[] Cells { get; }
    }
}

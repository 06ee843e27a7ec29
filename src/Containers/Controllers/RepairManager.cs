using Acme.Gui.Signals;
using Containers.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// The repair in progress: the cell whose item is being repaired; RepairData is the live
    /// instance.
    /// </summary>
    public class RepairManager
    {
        private readonly OnBack _onBack;

        public static RepairManager RepairData { get; private set; }

        public Cell Cell { get; private set; }

        public RepairManager(OnBack onBack)
        {
            _onBack = onBack;
            RepairData = this;
        }

        /// <summary>
        /// Chooses the cell to repair before the repair panel opens.
        /// </summary>
        public void Set(Cell cell)
        {
            Cell = cell;
        }

        /// <summary>
        /// Ends the repair and closes the panel.
        /// </summary>
        public void OnBack()
        {
            Cell = null;
            _onBack.Fire();
        }
    }
}

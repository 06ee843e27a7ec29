using System.Collections.Generic;
using Acme.Gui.Interfaces;

namespace Survival.Windows
{
	/// <summary>
	/// The window that hosts every panel of one family (IHud, IBank, ICrafting).
	/// </summary>
	public class PanelWindow<T> : PanelWindowManager<T> where T : IPanel
	{
		public PanelWindow(IPanelContainer view, List<T> panels) : base(view, panels)
		{
		}
	}
}

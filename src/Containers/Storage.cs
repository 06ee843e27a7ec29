using System;
using System.Collections.Generic;
using Containers.Controllers;
using Containers.Models;

namespace Containers
{
    /// <summary>
    /// The cells of one container ("Backpack", "Belt", a chest...); listeners hear every change of
    /// any of its cells.
    /// </summary>
    public class Storage : IStorage
    {
        private readonly List<Action> _listeners = new List<Action>();

        public string Uid { get; private set; }
        public Cell[] Cells { get; private set; }

        public Storage(string uid, int size)
        {
            Uid = uid;
            Cells = new Cell[0];
            Resize(size);
        }

        public void Listen(Action onChange)
        {
            _listeners.Add(onChange);
        }

        public void Unlisten(Action onChange)
        {
            _listeners.Remove(onChange);
        }

        /// <summary>
        /// Keeps the first cells; cells cut off lose their content.
        /// </summary>
        public void Resize(int size)
        {
            var cells = new Cell[size];
            for (var i = 0; i < size; i++)
            {
                if (i < Cells.Length)
                {
                    cells[i] = Cells[i];
                    continue;
                }
                cells[i] = new Cell();
                cells[i].Changed += OnChanged;
            }
            for (var i = size; i < Cells.Length; i++)
            {
                Cells[i].Changed -= OnChanged;
            }
            Cells = cells;
            OnChanged();
        }

        private void OnChanged()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}

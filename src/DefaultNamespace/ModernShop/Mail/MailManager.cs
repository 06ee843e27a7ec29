/*
 * Keeps a saved list of mail messages, each an item uid with a quantity, that can be added,
 * listed, removed by index and counted. The constructor loads the list from the data service under
 * one fixed key. Each add or remove writes the whole list back under the same key. An incoming
 * message whose quantity is larger than the item's stack size is first split into full-stack
 * messages plus one remainder message.
 */
using System;
using System.Collections.Generic;
using Acme;
using Acme.Cloud.DataService.Interfaces;
using Things.Models;
using Zenject;

namespace DefaultNamespace.ModernShop.Mail
{
    public class MailManager
    {
        /// <summary>
        /// Key used both to read the saved list in Load and to write it in Save.
        /// </summary>
        private const string SAVE_KEY = "mail.messages.data";
        private readonly IDataService _dataService;
        private readonly Items _items;
        private MailMessages _data;

        public MailManager(IDataService dataService, Items items)
        {
            _dataService = dataService;
            _items = items;
            // Loading in the constructor means _data is set before any public method runs.
            Load();
        }
        
        /// <summary>
        /// One message may become several, and they are appended in order before a single save.
        /// </summary>
        public void PutMessage(MailMessage message)
        {
            var messages = GetStackMessages(message);
            _data.Messages.AddRange(messages);
            Save();
        }

        private List<MailMessage> GetStackMessages(MailMessage message)
        {
            var res = new List<MailMessage>();
            // The stack size comes from the item definition looked up by the message's item uid.
            int stackSize = _items.Get(message.Item).StackSize;
            // A quantity that fits in one stack, including zero or negative, is kept as the
            // original object.
            if (message.Quantity <= stackSize)
            {
                res.Add(message);
                return res;
            }

            // Example: quantity 25 with stack size 10 gives count 2 and mod 5, so messages of 10,
            // 10 and 5 are added; 20 gives 10 and 10 with no remainder.
            var count = message.Quantity / stackSize;
            var mod = message.Quantity % stackSize;
            for (int i = 0; i < count; i++)
            {
                res.Add(new MailMessage(message.Item, stackSize));
            }

            if (mod != 0)
            {
                res.Add(new MailMessage(message.Item, mod));
            }

            return res;
        }

        public List<MailMessage> GetMessages()
        {
            // Returns the stored list itself, so RemoveMessage indexes refer to positions in this
            // same list.
            return _data.Messages;
        }

        /// <summary>
        /// List.RemoveAt throws when the index is outside the list, and then nothing is saved.
        /// </summary>
        public void RemoveMessage(int index)
        {
            _data.Messages.RemoveAt(index);
            Save();
        }

        public int CountMessages()
        {
            // Counts zero instead of throwing when the data or its list is null.
            return _data == null || _data.Messages == null ? 0 : _data.Messages.Count;
        }

        private void Load()
        {
            // Starting from an empty object means a missing key leaves an empty list.
            _data = new MailMessages();
            if (_dataService.Has(SAVE_KEY))
            {
                _data = _dataService.GetObject<MailMessages>(SAVE_KEY);
            }
        }

        private void Save()
        {
            if (_data == null)
            {
                return;
            }
            
            _dataService.SetObject(SAVE_KEY, _data);
        }
    }

    [Serializable]
    public class MailMessage
    {
        public string Item;
        public int Quantity;

        public MailMessage(string item, int quantity)
        {
            Item = item;
            Quantity = quantity;
        }
    }

    [Serializable]
    public class MailMessages
    {
        public List<MailMessage> Messages;

        public MailMessages()
        {
            Messages = new List<MailMessage>();
        }
    }
}

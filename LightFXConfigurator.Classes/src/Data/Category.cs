/*
 * Holds one category with an ID, a name and a description. It raises DataWasChanged with the
 * property name when Name or Description is set to a different value, while ID is a plain
 * auto-property and raises nothing. AppFXConfiguration subscribes to each Category added to its
 * Categories and forwards these names.
 */
using System;
using System.Collections.Generic;

namespace LightFXConfigurator.Classes.Data
{
    [Serializable]
    public class Category
    {
        public int ID { get; set; }

        private string name;
        public string Name {
            get
            {
                return name;
            }
            set
            {
                if (name == value)
                    return;

                name = value;
                onDataWasChanged("Name");
            }
        }

        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description == value)
                    return;

                description = value;
                onDataWasChanged("Description");
            }
        }

        [NonSerialized]
        private Action<string> _DataWasChanged;
        /// <summary>
        /// Subscribers are added and removed with a compare-and-swap loop. The loop retries when
        /// another thread changed the delegate between the read and the swap.
        /// </summary>
        public event Action<string> DataWasChanged
        {
            add
            {
                Action<string> prev;
                Action<string> curr = _DataWasChanged;
                do
                {
                    prev = curr;
                    Action<string> next = (Action<string>)Delegate.Combine(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(ref _DataWasChanged, next, prev);
                } while (curr != prev);
            }
            remove
            {
                Action<string> prev;
                Action<string> curr = _DataWasChanged;
                do
                {
                    prev = curr;
                    Action<string> next = (Action<string>)Delegate.Remove(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(ref _DataWasChanged, next, prev);
                } while (curr != prev);
            }
        }

        /// <summary>
        /// Does nothing when there is no subscriber.
        /// </summary>
        private void onDataWasChanged(string property)
        {
            if (_DataWasChanged != null) _DataWasChanged(property);
        }

    }
}

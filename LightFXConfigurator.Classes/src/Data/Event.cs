/*
 * Holds one lighting event: an ID, a name, a description, an integer category and an ordered list
 * of colors. It raises DataWasChanged with a property name when any of these except ID changes.
 * The constructor creates Colors and hooks it, so each added Color's own change is forwarded under
 * the Color's property name, "Value". AppFXConfiguration in turn forwards Event changes, so a
 * color edit travels from Color to Event to the configuration. The reader uses ID, EventName and
 * the Values of Colors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LightFXConfigurator.Classes.Data
{
    [Serializable]
    public class Event
    {
        public int ID { get; set; }

        private string eventName;
        public string EventName {
            get
            {
                // Null is reported as an empty string, so callers such as the reader can take
                // Length without a null check.
                if (eventName == null)
                    return "";
                return eventName;
            }
            set
            {
                // The comparison is against the stored field, so setting "" over a null name
                // counts as a change and raises "EventName".
                if (eventName == value)
                    return;

                eventName = value;
                onDataWasChanged("EventName");
            }
        }

        private string eventDescription;
        public string EventDescription
        {
            get
            {
                if (eventDescription == null)
                    return "";

                return eventDescription;
            }
            set
            {
                if (eventDescription == value)
                    return;

                eventDescription = value;
                onDataWasChanged("EventDescription");
            }
        }

        private int category;
        public int Category
        {
            get
            {
                return category;
            }
            set
            {
                if (category == value)
                    return;

                category = value;
                onDataWasChanged("Category");
            }
        }

        /// <summary>
        /// The CollectionChanged hook is attached to the instance made in the constructor. A
        /// collection assigned later through this setter carries no hook.
        /// </summary>
        public ObservableCollection<Color> Colors { get; set; }


        public Event() {
            Colors = new ObservableCollection<Color>();
            Colors.CollectionChanged += new NotifyCollectionChangedEventHandler(colorsCollectionChanged);
        }

        [NonSerialized]
        private Action<string> _DataWasChanged;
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

        private void onDataWasChanged(string property)
        {
            if (_DataWasChanged != null) _DataWasChanged(property);
        }

        /// <summary>
        /// Add actions subscribe each new Color to item_DataWasChanged. Every action then raises
        /// "Colors".
        /// </summary>
        private void colorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Color item in e.NewItems)
                { 
                    item.DataWasChanged += item_DataWasChanged;
                }
            }
            onDataWasChanged("Colors");
        }

        private void item_DataWasChanged(string property)
        {
            onDataWasChanged(property);
        }
    }
}

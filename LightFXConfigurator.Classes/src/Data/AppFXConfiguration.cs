/*
 * Holds one application's lighting configuration (name, version, registry location strings,
 * executable, image, categories and events) and reports changes through a single DataWasChanged
 * event that carries a property name. Each scalar setter ignores a value equal to the current one;
 * otherwise it stores the value and raises the event. The constructor creates both collections and
 * hooks their CollectionChanged handlers. Those handlers subscribe to each added Category or
 * Event, so a child's own change is raised again here under the child's property name. Listeners
 * hear both top-level and nested edits, but cannot tell from the name alone which object changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LightFXConfigurator.Classes.Data
{
    [Serializable]
    public class AppFXConfiguration
    {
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

        private decimal version;
        public decimal Version { 
            get
            {
                return version;
            }
            set
            {
                if (version == value)
                    return;

                version = value;
                onDataWasChanged("Version");
            }
        }

        /// <summary>
        /// The default is one of the RegistryHive names that RegistryKeysProvider.GetRegistryKeys
        /// returns.
        /// </summary>
        private string key = "LocalMachine";
        public string Key { 
            get
            {
                return key;
            }
            set
            {
                if (key == value)
                    return;

                key = value;
                onDataWasChanged("Key");
            }
        }

        private string subKey = "";
        public string SubKey { 
            get
            {
                return subKey;
            }
            set
            {
                if (subKey == value)
                    return;

                subKey = value;
                onDataWasChanged("SubKey");
            }
        }

        private string valueName = "";
        public string Value { 
            get
            {
                return valueName;
            }
            set
            {
                if (valueName == value)
                    return;

                valueName = value;
                onDataWasChanged("Value");
            }
        }

        private string executable = "";
        public string Executable { 
            get
            {
                return executable;
            }
            set
            {
                if (executable == value)
                    return;

                executable = value;
                onDataWasChanged("Executable");
            }
        }

        private byte[] image;
        public byte[] Image
        {
            get
            {
                return image;
            }
            set
            {
                // Arrays are compared by reference, so assigning a new array with the same bytes
                // still raises "Image".
                if (image == value)
                    return;
                
                image = value;
                onDataWasChanged("Image");
            }
        }

        /// <summary>
        /// The CollectionChanged hooks are attached in the constructor to the instances created
        /// there. A collection assigned later through these setters carries no hook.
        /// </summary>
        public ObservableCollection<Category> Categories { get; set; }
        public ObservableCollection<Event> Events { get; set; }

        public AppFXConfiguration()
        {
            // Assigning through the properties calls onDataWasChanged, but no listener can be
            // attached yet, so nobody is notified.
            Name = "";
            Version = 1.0m;

            Categories = new ObservableCollection<Category>();
            Categories.CollectionChanged += new NotifyCollectionChangedEventHandler(categoriesCollectionChanged);
            Events = new ObservableCollection<Event>();
            Events.CollectionChanged += new NotifyCollectionChangedEventHandler(eventsCollectionChanged);
       }

        [NonSerialized]
        private Action<string> _DataWasChanged;
        /// <summary>
        /// Each accessor reads the delegate, builds the combined or reduced one and swaps it in
        /// only if the field still holds what was read, retrying otherwise. This way concurrent
        /// subscribers do not drop each other's handlers. [NonSerialized] keeps subscribers out of
        /// binary serialization.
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

        /// <summary>
        /// Add actions subscribe each new Category to item_DataWasChanged. Every action, including
        /// Remove and Reset, then raises "Categories".
        /// </summary>
        private void categoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Category item in e.NewItems)
                { 
                    item.DataWasChanged += item_DataWasChanged;
                }
            }
            onDataWasChanged("Categories");
        }
        /// <summary>
        /// Same scheme as categoriesCollectionChanged, for Event items, raising "Events".
        /// </summary>
        private void eventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Event item in e.NewItems)
                {
                    item.DataWasChanged += item_DataWasChanged;
                }
            }
            onDataWasChanged("Events");
        }

        /// <summary>
        /// Forwards the child's property name unchanged, so a Category's "Name" edit reaches
        /// listeners as "Name", the same name as this object's own Name.
        /// </summary>
        private void item_DataWasChanged(string property)
        {
            onDataWasChanged(property);
        }
     }
}

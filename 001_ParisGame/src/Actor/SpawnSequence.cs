/*
 * A named, serializable list of SpawnAction steps that raises PropertyChanged when its name
 * changes, so an editor list can refresh the label it shows. Clone gives the copy its own list of
 * cloned actions, while all other fields are shallow-copied. Serializing assigns an ID if none is
 * set.
 */
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using Paris.Engine.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Paris.Game.Actor
{
    [Serializable]
    [ParisSerializable()]
    public class SpawnSequence : IEditorListItem, INotifyPropertyChanged
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        public Guid ID { get; set; }
        private String _name = "";
        public String Name { get { return _name; } set { _name = value; NotifyPropertyChanged(new PropertyChangedEventArgs("Name")); } }

        [Browsable(false), XmlIgnore]
        public string ItemLabel { get { return Name; } }

        [Browsable(false), XmlIgnore]
        public Type Class { get { return GetType(); } }

        public List<SpawnAction> Actions { get; set; } = new List<SpawnAction>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }
        public SpawnSequence() { }

        public SpawnSequence Clone()
        {
            // MemberwiseClone also copies the ID and the PropertyChanged subscribers, so the clone
            // has the same Guid and notifies the same listeners as the source.
            SpawnSequence seq = (SpawnSequence)this.MemberwiseClone();
            seq.Actions = new List<SpawnAction>();
            foreach (var action in Actions)
            {
                var copy = action.Clone();
                seq.Actions.Add(copy);
            }
            return seq;
        }

        [OnSerializing()]
        internal void OnSerializing(StreamingContext context)
        {
            // Only an empty Guid is replaced, so an existing ID stays the same across repeated
            // saves.
            if (ID == Guid.Empty)
            {
                ID = Guid.NewGuid();
            }
        }

        public SpawnAction GetAction(int index)
        {
            // An out-of-range index returns null instead of throwing. For example, with 3 actions,
            // index 3 or -1 gives null, so callers must check the result.
            if (index < 0 || index >= Actions.Count)
            {
                return null;
            }
            return Actions[index];
        }
        public void ValidateSetup(ContextValidator validator)
        {
            foreach (var action in Actions)
            {
                action.ValidateSetup(validator);
            }
        }

        public void RenderEditor(Enemy owner)
        {
            // Without an owner there is no start position, so nothing is drawn.
            if (owner == null)
            {
                return;
            }

            Vector3 pos = owner.Position;
            foreach (var action in Actions)
            {
                // The actions are chained: each one starts from the position returned by the
                // previous action, beginning at the owner's position.
                pos = action.RenderEditor(owner, pos);
            }
        }
        public override string ToString()
        {
            return Name;
        }
    }
}

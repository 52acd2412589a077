/*
 * Base for one step of an enemy's spawn sequence. Subclasses must implement Start and may override
 * Stop, IsDone, HandleUpdate, editor rendering, validation and binary Read/Write, whose defaults
 * do nothing or report done at once. Property change events let bound UI refresh the UIDisplay
 * text.
 */
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Paris.Game.Actor
{
    [ParisSerializable]
    public abstract class SpawnAction :
        INotifyPropertyChanged
    {
        public abstract void Start(Enemy owner);
        [XmlIgnore]
        [Browsable(false)]
        public virtual string UIDisplay { get { return ""; } }
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool IsSpawnTrigger { get { return false; } }

        /// <summary>
        /// MemberwiseClone is shallow, so reference fields, including the PropertyChanged delegate
        /// list, stay shared with the original.
        /// </summary>
        public SpawnAction Clone() { return (SpawnAction)this.MemberwiseClone(); }
        public virtual void Stop(Enemy owner) { }
        /// <summary>
        /// Returning true by default means a non-overriding action counts as finished right after
        /// Start.
        /// </summary>
        public virtual bool IsDone(SpawnSequencePlayer player) { return true; }
        public virtual void HandleUpdate(SpawnSequencePlayer player) { }
        public virtual Vector3 RenderEditor(Enemy owner, Vector3 currentPosition) { return currentPosition; }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// The empty default name signals that all properties changed.
        /// </summary>
        protected void notifyPropertyChanged(string propertyName = "") { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        protected void updateUIDisplay() { this.notifyPropertyChanged("UIDisplay"); }
        public virtual void ValidateSetup(ContextValidator validator) { }
        public virtual void Read(BinaryReader reader) { }
        public virtual void Write(BinaryWriter writer) { }
    }
}

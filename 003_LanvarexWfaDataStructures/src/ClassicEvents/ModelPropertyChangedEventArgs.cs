/*
 * Event arguments naming the model, typed as IModelBase, whose property changed, together with
 * that property's name as a plain string.
 */
using System;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.DataStructures.ClassicEvents {
    public class ModelPropertyChangedEventArgs : EventArgs {
        public IModelBase Model { get; set; }
        public string PropertyName { get; set; }

        public ModelPropertyChangedEventArgs(IModelBase model, string property) {
            Model = model;
            PropertyName = property;
        }
    }
}

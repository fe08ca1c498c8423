/*
 * Event data that pairs a decimal Amount with the object that produced it.
 */
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class CalculationResultChangedEventArgs : EventArgs
    {
        public decimal Amount { get; set; }
        /// <summary>
        /// Source is typed as object, so a receiver must check or cast it before using members of
        /// the sender.
        /// </summary>
        public object Source { get; set; }

        public CalculationResultChangedEventArgs(decimal amount, object source)
        {
            this.Amount = amount;
            this.Source = source;
        }
    }
}

/*
 * Event data holding three Boolean question flags; the constructor copies each argument into its
 * property, and the private setters keep the values fixed after construction.
 */
using System;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Events
{
    public class MainStructureChangedEventArgs : EventArgs
    {
        public bool QuestionFinanzen { get; private set; }
        public bool QuestionArbeitnehmer { get; private set; }
        public bool QuestionLeistungVerteilung { get; private set; }

        public MainStructureChangedEventArgs(bool questionFinanzen, bool questionArbeitnehmer, bool questionLeistungVerteilung)
        {
            QuestionFinanzen = questionFinanzen;
            QuestionArbeitnehmer = questionArbeitnehmer;
            QuestionLeistungVerteilung = questionLeistungVerteilung;
        }
    }
}

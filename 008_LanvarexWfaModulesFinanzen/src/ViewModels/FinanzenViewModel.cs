/*
 * Builds and drives the page structure of a finance questionnaire module. It turns the model's
 * element tree into a flat list of QuestionnairePage view models and a matching navigation tree,
 * and keeps a dictionary from each model element to its page. Named page fields are filled as a
 * side effect while pages are created, so later lookups depend on CreateQuestionnairePages having
 * run. Back and forward movement walks a fixed OrderedPages sequence and skips unavailable pages,
 * while the Get…Page helpers step through AEG parts using each branch's AEG matrix. Model events
 * then re-sync page enablement, titles and numbering and move the current page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.BedeckungErlaeuterung;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Kumuliert;
using Lanvarex.Wfa.WfaModuleBase.Converter;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Modules.Finanzen.Models.LFinA;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.EU;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.LFinA;
using System.Diagnostics;
using ProfilDesVorhabens = Lanvarex.Wfa.Modules.Finanzen.ViewModels.ProfilDesVorhabens;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels {
    /// <summary>
    /// Exported with a NonShared creation policy, so the composition container creates a separate
    /// instance for each request. Each instance therefore builds and owns its own page list, page
    /// dictionary, dummy navigation entries and event subscription.
    /// </summary>
    [PartCreationPolicy (CreationPolicy.NonShared)]
    public class FinanzenViewModel : WfaModuleViewModel {
        #region Fields

        /// <summary>
        /// Page for the cumulated AEGs, assigned in GetPageViewModel. HandleBaseDataChanged uses it
        /// as the parent test when it retitles the cumulated year pages, and
        /// SetKumulierteAegsAvailability syncs its enabled flag.
        /// </summary>
        QuestionnairePage AegsKumuliert;

        /// <summary>
        /// Backing field for DoEnableNavigateToAegMatrix. It is written only through the property
        /// so that bindings receive the change notification.
        /// </summary>
        private bool doEnableNavigateToAegMatrix;

        /// <summary>
        /// The named page fields from here on are assigned as a side effect of GetPageViewModel
        /// when the matching model type is met during page creation. Until then they are null, so
        /// any method reading them must run after CreateQuestionnairePages.
        /// </summary>
        ViewModels.BedeckungErlaeuterung.BedeckungErlaeuterungen BedeckungErlaeuterung;

        ErlaeuterungFinanzielleAuswirkungen ErlaeuterungFinanzielleAuswirkungen;

        EU.EUBudget EUBudget;

        /// <summary>
        /// Gesamtberechnung page of the Projekt branch. While it is current,
        /// HandleQuestionnairePageViews_CurrentChanged turns off the matrix navigation and both
        /// dummy navigation entries.
        /// </summary>
        Gesamtberechnung Gesamtberechnung;

        LFinA.LangfristigeFinanzielleAuswirkungen LangfristigeFinanzielleAuswirkungen;

        QuestionnairePage LaufendeAuswirkungen;

        /// <summary>
        /// Placeholder navigation entry under the LaufendeAuswirkungen node. It starts disabled
        /// with no page, and NavigateToPageRequestedEventHandler points it at the requested year
        /// page or AEG page and enables it.
        /// </summary>
        NavigationItem LaufendeAuswirkungenDummyNavigationItem;

        /// <summary>
        /// Maps each model element to the page built for it and is filled by
        /// CreateQuestionnairePage. The availability setters look pages up here, and the indexer
        /// throws KeyNotFoundException for an element that has no entry.
        /// </summary>
        Dictionary<IParentElement, QuestionnairePage> ModelsAndTheirPages;

        ProfilDesVorhabens ProfilDesVorhabens;

        /// <summary>
        /// Page for the Projekt model. It is built with the LaufendeAuswirkungen view model class,
        /// and the navigation helpers compare parents and grandparents against it to tell Projekt
        /// pages from other pages.
        /// </summary>
        QuestionnairePage Projekt;

        NavigationItem ProjektDummyNavigationItem;

        QuestionnairePage ProjektLaufendeAuswirkungenExist;

        /// <summary>
        /// Part order used by the next/previous AEG helpers: every page two levels below the branch
        /// page, sorted by Name, followed by that branch's Investitionen and Sonstige pages.
        /// Positions in these lists drive the searches, but the helpers return indices into
        /// questionnairePages.
        /// </summary>
        List<IParentElement> ProjektJahre, LaufendeAuswirkungenJahre;

        /// <summary>
        /// Handles on the AEG pages directly under Projekt, located by name in
        /// CreateQuestionnairePages. NavigateToPage compares a year page's parent against these
        /// handles to choose the matching AegMatrix2 navigation call.
        /// </summary>
        public QuestionnairePage ProjektPersonalaufwand;

        public QuestionnairePage ProjektBetrieblicherSachaufwand;

        public QuestionnairePage ProjektWerkleistungen;

        public QuestionnairePage ProjektTransferaufwand;

        public QuestionnairePage ProjektEoVT;

        public QuestionnairePage ProjektInvestitionen;

        public QuestionnairePage ProjektSonstige;

        /// <summary>
        /// The same AEG page handles for the LaufendeAuswirkungen branch. The constructor seeds the
        /// Investitionen and Sonstige pages of both branches with a first child element.
        /// </summary>
        public QuestionnairePage LaufendeAuswirkungenPersonalaufwand;

        public QuestionnairePage LaufendeAuswirkungenBetrieblicherSachaufwand;

        public QuestionnairePage LaufendeAuswirkungenWerkleistungen;

        public QuestionnairePage LaufendeAuswirkungenTransferaufwand;

        public QuestionnairePage LaufendeAuswirkungenEoVT;

        public QuestionnairePage LaufendeAuswirkungenInvestitionen;

        public QuestionnairePage LaufendeAuswirkungenSonstige;

        /// <summary>
        /// Fixed linear page order used by ExecuteBack and ExecuteForward. AddToOrderedPagesEU
        /// fills it from hard-coded positions in questionnairePages, so it depends on the exact
        /// order in which CreateQuestionnairePage appends pages.
        /// </summary>
        public List<QuestionnairePage> OrderedPages;

        #endregion

        #region Properties

        /// <summary>
        /// Tells whether the command to return to the AEG matrix is offered;
        /// HandleQuestionnairePageViews_CurrentChanged sets it. The setter raises PropertyChanged
        /// only when the value actually changes, so repeated equal assignments send no extra
        /// notifications.
        /// </summary>
        public bool DoEnableNavigateToAegMatrix {
            get {
                return doEnableNavigateToAegMatrix;
            }
            set {
                if (doEnableNavigateToAegMatrix != value) {
                    doEnableNavigateToAegMatrix = value;
                    RaisePropertyChanged (() => DoEnableNavigateToAegMatrix);
                }
            }
        }
        #endregion

        /// <summary>
        /// Wires the commands, sets the node names, subscribes to navigation requests and seeds one
        /// child element on four AEG pages. SetNodeNames and the AddChildElement calls read
        /// QuestionnairePages and the page fields, so the pages must already exist when this body
        /// runs. AddChildElement dereferences ParentElement.Children, so a null page field would
        /// throw here.
        /// </summary>
        public FinanzenViewModel (IWfaModuleModel model, WfaSiblingId siblingId)
            : base (model, siblingId) {
            #region Commands

            // Every command's CanExecute returns true, so command availability never changes.
            // Whether the matrix navigation makes sense is carried separately by the
            // DoEnableNavigateToAegMatrix flag.
            NavigateToAegMatrixCommand = new DelegateCommand (ExecuteNavigateToAegMatrix, () => true);

            RefreshBedeckungCommand = new DelegateCommand (ExecuteRefreshBedeckung, () => true);

            RefreshErlaeuterungFinanzielleAuswirkungenCommand = new DelegateCommand (ExecuteRefreshErlaeuterungFinanzielleAuswirkungen, () => true);

            RefreshGesamtBerechnungCommand = new DelegateCommand (ExecuteRefreshGesamtBerechnung, () => true);
            #endregion
            // Runs once at construction so the page and navigation titles match the current EU and
            // non-Vorblatt flags of the project profile. It runs again whenever the kind of
            // project changes.
            SetNodeNames ();

            #region Über Model-Typ zugeordnete eindeutige Eventhandler
            // The subscription token is stored under the event type as its key. PrepareForClose
            // fetches it by that key to unsubscribe, and a second Add with the same type key would
            // throw.
            SubscriptionTokens.Add (typeof (NavigateToPageRequested),
                                  EventAggregator.GetEvent<NavigateToPageRequested> ().Subscribe (NavigateToPageRequestedEventHandler));
            #endregion Über Model-Typ zugeordnete eindeutige Eventhandler

            // AddChildElement does not read ElementNumber. For numbered element types it counts
            // the existing siblings of exactly the same type and adds one, so the first element on
            // an empty page gets number 1.
            AddChildElement (new AddElementCommandParameter {
                                                                ElementNumber = 0,
                                                                ElementTypeToAdd = typeof (Investition),
                                                                ParentElement = LaufendeAuswirkungenInvestitionen
                                                            });

            AddChildElement (new AddElementCommandParameter {
                                                                ElementNumber = 0,
                                                                ElementTypeToAdd = typeof (Investition),
                                                                ParentElement = ProjektInvestitionen
                                                            });

            AddChildElement (new AddElementCommandParameter {
                                                                ElementNumber = 0,
                                                                ElementTypeToAdd = typeof (SonstigerAufwandOderErtrag),
                                                                ParentElement = LaufendeAuswirkungenSonstige
                                                            });

            AddChildElement (new AddElementCommandParameter {
                                                                ElementNumber = 0,
                                                                ElementTypeToAdd = typeof (SonstigerAufwandOderErtrag),
                                                                ParentElement = ProjektSonstige
                                                            });

        }

        #region Commands

        /// <summary>
        /// Commands exposed for binding. Each one only delegates to its protected virtual Execute…
        /// method, so a subclass can change the behaviour without rewiring.
        /// </summary>
        public DelegateCommand NavigateToAegMatrixCommand { get; set; }

        public DelegateCommand RefreshBedeckungCommand { get; set; }

        public DelegateCommand RefreshErlaeuterungFinanzielleAuswirkungenCommand { get; set; }

        public DelegateCommand RefreshGesamtBerechnungCommand { get; set; }

        #endregion

        #region Movement Back and Forth

        /// <summary>
        /// Steps back to the nearest earlier page in OrderedPages that IsPageAvailable accepts. If
        /// there is none, it stays on the current page.
        /// </summary>
        protected override void ExecuteBack () {
            UIServices.SetBusyState ();

            // IndexOf returns -1 when the current page is not in OrderedPages or is not a
            // QuestionnairePage. In that case the loop below does not run and the final check
            // leaves the view where it is.
            var currentIndex = OrderedPages.IndexOf (currentQuestionnairePage as QuestionnairePage);

            // Falls die Vorgängerseite nicht verfügbar ist, muss in der Liste OrderedPages die vorhergehende Seite gesucht werden, welche verfügbar ist.
            // Damit die Seiten übersprungen werden können, wird die vollständige Liste aller Seiten (OrderedPages) benötigt.
            while (currentIndex > 0 && !IsPageAvailable (OrderedPages[currentIndex - 1]))
                currentIndex--;

            // Worked example: at index 10, with pages 9 and 8 unavailable and page 7 available,
            // the loop stops at currentIndex 8 and navigation goes to index 7. If every earlier
            // page fails the check, currentIndex reaches 0 and nothing moves.
            if (currentIndex > 0)
                NavigateToPage (OrderedPages[currentIndex - 1]);
        }

        /// <summary>
        /// Diese Methode prüft die Verfügbarkeit einer einzelnen Seite.
        /// </summary>
        /// <param name="page">Gibt die Seite an, für die die Verfügbarkeit geprüft werden soll.</param>
        /// <returns>Gibt false zurück wenn die Seite nicht verfügbar ist.Ansonsten gibt die Methode true zurück.</returns>
        bool IsPageAvailable (QuestionnairePage page) {
            if (page.Parent != null && page.Parent.Parent != null) { // Parent.Parent != null bedeutet, dass sie zu AEG-Seiten gehört und nicht zu Abschluss- o. LFinA-Seiten.
                // Investitionen and Sonstige pages are not judged by the AEG matrix. Only their
                // own IsEnabled flag counts, even though they sit inside an AEG branch.
                if (page.Name == "Sonstige" || page.Name == "Investitionen") {
                    return page.IsEnabled;
                }
                try {
                // For year pages the grandparent is cast to the LaufendeAuswirkungen view model
                // class, which also fits the Projekt page because that page is built from the same
                // class. The page is available only if that branch page is enabled and its
                // AegMatrix2 reports the part as enabled.
                var lauendeAuswirkungen = (LaufendeAuswirkungen)page.Parent.Parent;
                var aegMatrix = ((Models.LaufendeAuswirkungen)lauendeAuswirkungen.Model).AegMatrix2;
                    // IsPartEnabled receives the page name with the 'Jahr ' prefix removed and the
                    // parent AEG page's UserFriendlyName. For example, a page named 'Jahr 7' is
                    // checked as part '7' of that AEG.
                    return lauendeAuswirkungen.IsEnabled && aegMatrix.IsPartEnabled(page.Name.Replace("Jahr ", ""), page.Parent.UserFriendlyName);
                } catch (Exception) { /* Die Exception Handeln wir hier nicht weiter, da sie nur entsteht, wenn die Seite des Parents null ist. In diesem Fall ist die Seite aber trotzdem IsEnabled = true, daher wird die Seite als verfügbar angegeben */ }
            }

            // Used for pages without a grandparent, and whenever the matrix check above threw. In
            // both cases the page's own IsEnabled flag decides.
            return page.IsEnabled;
        }

        /// <summary>
        /// Moves to a page. AEG pages are routed through the AegMatrix2 navigation methods so that
        /// the matrix selects the right AEG and year. Other pages, and year pages with no matching
        /// matrix year, are moved to directly in the collection view.
        /// </summary>
        void NavigateToPage (QuestionnairePage page) {
            if (page.Parent != null && page.Parent.Parent != null) {
                var questionnairePageTypeName = page.Name.Replace("Jahr ", "");

                // Investitionen and Sonstige pages sit directly under Projekt or
                // LaufendeAuswirkungen. That is why their matrix comes from the page's parent
                // here, not from its grandparent as for year pages.
                if (questionnairePageTypeName == "Investitionen") {
                    var laufendeAuswirkungenOfLfinA = (LaufendeAuswirkungen)page.Parent;
                    var matrixOfLFinA = ((global::Lanvarex.Wfa.Modules.Finanzen.Models.LaufendeAuswirkungen)laufendeAuswirkungenOfLfinA.Model).AegMatrix2;
                    AegMatrix2.ExecuteNavigateToInvestitionen (matrixOfLFinA);
                } else if (questionnairePageTypeName == "Sonstige") {
                    var laufendeAuswirkungenOfLfinA = (LaufendeAuswirkungen)page.Parent;
                    var matrixOfLFinA = ((global::Lanvarex.Wfa.Modules.Finanzen.Models.LaufendeAuswirkungen)laufendeAuswirkungenOfLfinA.Model).AegMatrix2;
                    AegMatrix2.ExecuteNavigateToSonstige (matrixOfLFinA);
                } else {
                    // Year pages sit two levels down, so the grandparent is the branch page. Its
                    // model's AegMatrix2 is searched for a year whose Jahr text equals the page
                    // name without 'Jahr '. SingleOrDefault throws if two matrix years match the
                    // same text.
                    var laufendeAuswirkungenOfLfinA = (LaufendeAuswirkungen)page.Parent.Parent;
                    var matrixOfLFinA = ((global::Lanvarex.Wfa.Modules.Finanzen.Models.LaufendeAuswirkungen)laufendeAuswirkungenOfLfinA.Model).AegMatrix2;
                    var jahr = matrixOfLFinA.Jahre.SingleOrDefault (matrixJahr => matrixJahr.Jahr.ToString() == page.Name.Replace ("Jahr ", ""));

                    CurrentQuestionnairePage = Projekt;
                    // When no matrix year matches the page name, the page is shown directly and
                    // AegMatrix2 is not involved.
                    if (jahr == null)
                        QuestionnairePageViews.MoveCurrentTo (page);
                    else {
                        // The parent AEG page selects which AegMatrix2 method receives the year. A
                        // parent matching none of the five pairs leads to no navigation call at
                        // all. Investitionen and Sonstige never get here because they were handled
                        // above.
                        if (page.Parent == ProjektPersonalaufwand || page.Parent == LaufendeAuswirkungenPersonalaufwand) {
                            AegMatrix2.ExecuteNavigateToPersonalaufwand (jahr);
                        }
                        if (page.Parent == ProjektBetrieblicherSachaufwand || page.Parent == LaufendeAuswirkungenBetrieblicherSachaufwand) {
                            AegMatrix2.ExecuteNavigateToBetrieblicherSachaufwand (jahr);
                        }
                        if (page.Parent == ProjektWerkleistungen || page.Parent == LaufendeAuswirkungenWerkleistungen) {
                            AegMatrix2.ExecuteNavigateToWerkleistungen (jahr);
                        }
                        if (page.Parent == ProjektTransferaufwand || page.Parent == LaufendeAuswirkungenTransferaufwand) {
                            AegMatrix2.ExecuteNavigateToTransferaufwand (jahr);
                        }
                        if (page.Parent == ProjektEoVT || page.Parent == LaufendeAuswirkungenEoVT) {
                            AegMatrix2.ExecuteNavigateToErtraege (jahr);
                        }
                    }
                }
            } else {
                // Pages without a grandparent are moved to directly in the page collection view.
                QuestionnairePageViews.MoveCurrentTo (page);
            }
        }

        protected override void ExecuteForward () {
            UIServices.SetBusyState ();

            // If the current page is missing from OrderedPages, IndexOf gives -1. The loop then
            // starts checking at the first entry, so forward lands on the first available page.
            var currentIndex = OrderedPages.IndexOf (currentQuestionnairePage as QuestionnairePage);

            // Falls die Nachfolgeseite nicht verfügbar ist, muss in der Liste OrderedPages die dahinterliegende Seite gesucht werden, welche verfügbar ist.
            // Damit die Seiten übersprungen werden können, wird die vollständige Liste aller Seiten (OrderedPages) benötigt
            while (currentIndex < OrderedPages.Count - 1 && !IsPageAvailable (OrderedPages[currentIndex + 1]))
                currentIndex++;

            // Worked example with 337 entries: at index 336, nextIndex becomes 337 and is pulled
            // back to 336, so forward on the last page navigates to that page again. If every
            // later page fails the check, the loop also ends at 336 and that last page is shown
            // whatever its availability.
            var nextIndex = currentIndex + 1; // next Index 
            if (nextIndex >= OrderedPages.Count)
                nextIndex--;

            NavigateToPage (OrderedPages[nextIndex]);
        }

        /// <summary>
        /// Returns a questionnairePages index for the next enabled AEG part after the current page.
        /// Starting in Projekt, it tries the next Projekt part, then falls back to the
        /// LaufendeAuswirkungen page if enabled, else to BedeckungErlaeuterung. Starting in
        /// LaufendeAuswirkungen, it tries the next part there, then the first enabled page from
        /// 'Bedeckung/Erläuterungen' onward.
        /// </summary>
        public int GetNextAegOrFollowingPage (bool startWithLaufendeAuswirkungen) {
            var pageIndex = -1;

            if (!startWithLaufendeAuswirkungen) {
                pageIndex = GetNextProjektPage();
            }

            if (pageIndex == -1) {
                if (startWithLaufendeAuswirkungen) {
                    pageIndex = GetNextLaufendeAuswirkungenPage();
                } else {
                    // The Projekt path never reaches the Bedeckung search below. With no further
                    // enabled Projekt part it returns the LaufendeAuswirkungen overview, or, when
                    // that is disabled, BedeckungErlaeuterung without checking whether that page
                    // is enabled.
                    return LaufendeAuswirkungen.IsEnabled ? questionnairePages.IndexOf (LaufendeAuswirkungen) : questionnairePages.IndexOf (BedeckungErlaeuterung);
                }
            } else {
                return pageIndex;
            }

            if (pageIndex == -1) {
                // Single throws unless exactly one page is named 'Bedeckung/Erläuterungen'. The
                // loop then walks forward to the first enabled page, so an enabled page must exist
                // at or after that index; otherwise the indexer runs past the list and throws.
                var page = questionnairePages.IndexOf (questionnairePages.Single (item => item.Name == "Bedeckung/Erläuterungen"));
                while (!questionnairePages[page].IsEnabled) {
                    page++;

                }
                return page;
            } else {
                return pageIndex;
            }
        }

        public int GetNextProjektPage () {
            var pageIndex = -1;

            // When the current page is not in ProjektJahre, IndexOf gives -1 and Skip(0) searches
            // the whole list from its start. This happens, for example, when leaving the Projekt
            // overview page.
            pageIndex = ProjektJahre.IndexOf (CurrentQuestionnairePage);

            var nextPages = ProjektJahre.Skip (pageIndex + 1);
            var aegMatrixProjekt = (Model as Models.FinanzenModel).Projekt.AegMatrix2;
            // The first later entry whose part the Projekt AegMatrix2 enables is taken. Its key is
            // built as in IsPageAvailable. For the Investitionen and Sonstige entries the name has
            // no 'Jahr ' prefix, and the parent passed is the Projekt page itself.
            var foundPage = nextPages.FirstOrDefault (page => aegMatrixProjekt.IsPartEnabled (page.Name.Replace ("Jahr ", ""), page.Parent.UserFriendlyName));

            // The found entry is translated from its ProjektJahre position into a
            // questionnairePages index. A result of -1 means no later part is enabled.
            if (foundPage != null) {
                return questionnairePages.IndexOf (foundPage);
            } else
                return -1;
        }

        public int GetNextLaufendeAuswirkungenPage () {
            var pageIndex = -1;

            // Same search as GetNextProjektPage, run over LaufendeAuswirkungenJahre with the
            // LaufendeAuswirkungen matrix. A current page outside the list again means the search
            // starts at the beginning.
            pageIndex = LaufendeAuswirkungenJahre.IndexOf (CurrentQuestionnairePage);

            var nextPages = LaufendeAuswirkungenJahre.Skip (pageIndex + 1);
            var aegMatrixLaufendeAuswirkungen = (Model as Models.FinanzenModel).LaufendeAuswirkungen.AegMatrix2;
            var foundPage = nextPages.FirstOrDefault (page => aegMatrixLaufendeAuswirkungen.IsPartEnabled (page.Name.Replace ("Jahr ", ""), page.Parent.UserFriendlyName));

            if (foundPage != null) {
                return questionnairePages.IndexOf (foundPage);
            } else
                return -1;
        }

        /// <summary>
        /// Mirror of GetNextAegOrFollowingPage. Coming from LaufendeAuswirkungen, it tries the
        /// previous enabled part there. If none is found, it returns the LaufendeAuswirkungen
        /// overview, unless the current page already is that overview; then it continues with the
        /// last enabled Projekt part. Failing everything, it walks back from the 'Projekt' page to
        /// the nearest enabled page.
        /// </summary>
        public int GetPreviousAegOrPreviousPage (bool startWithProjekt) {
            var pageIndex = -1;

            if (!startWithProjekt) {
                pageIndex = GetPreviousLaufendeAuswirkungenPage ();
            }

            if (pageIndex == -1) {
                if (startWithProjekt || CurrentQuestionnairePage == LaufendeAuswirkungen) {
                    pageIndex = GetPreviousProjektPage ();
                } else {
                    return questionnairePages.IndexOf (LaufendeAuswirkungen);
                }
            } else {
                return pageIndex;
            }

            if (pageIndex == -1) {
                // Single throws unless exactly one page is named 'Projekt'. The loop moves to
                // lower indices until it finds an enabled page, so one must exist at or before
                // that index.
                var page = questionnairePages.IndexOf (questionnairePages.Single (item => item.Name == "Projekt"));
                while (!questionnairePages[page].IsEnabled) {
                    page--;
                }
                return page;
            } else {
                return pageIndex;
            }
        }

        public int GetPreviousProjektPage () {
            var pageIndex = ProjektJahre.IndexOf (CurrentQuestionnairePage);

            // Take keeps only the entries before the current one. From the LaufendeAuswirkungen
            // overview, which is not in ProjektJahre, all entries are taken so the search starts
            // at the last Projekt part. Any other page outside the list gives Take(-1), an empty
            // sequence, and the method returns -1.
            var previousPages = ProjektJahre.Take (pageIndex == -1 && CurrentQuestionnairePage == LaufendeAuswirkungen ? ProjektJahre.Count : pageIndex);
            var aegMatrixProjekt = (Model as Models.FinanzenModel).Projekt.AegMatrix2;
            // LastOrDefault picks the closest enabled part before the current position. Example:
            // at position 4, with parts 3 and 2 disabled and part 1 enabled, Take(4) yields
            // positions 0 to 3 and part 1 is returned, converted to its questionnairePages index.
            var foundPage = previousPages.LastOrDefault (page => aegMatrixProjekt.IsPartEnabled (page.Name.Replace ("Jahr ", ""), page.Parent.UserFriendlyName));

            if (foundPage != null) {
                return questionnairePages.IndexOf (foundPage);
            } else
                return -1;
        }

        public int GetPreviousLaufendeAuswirkungenPage () {
            var pageIndex = LaufendeAuswirkungenJahre.IndexOf (CurrentQuestionnairePage);

            // Same as GetPreviousProjektPage, but for the LaufendeAuswirkungen list. Here
            // BedeckungErlaeuterung is the page from which the whole list is searched, so stepping
            // back from it reaches the last enabled laufende part.
            var previousPages = LaufendeAuswirkungenJahre.Take (pageIndex == -1 && CurrentQuestionnairePage == BedeckungErlaeuterung ? LaufendeAuswirkungenJahre.Count : pageIndex);
            var aegMatrixLaufendeAuswirkungen = (Model as Models.FinanzenModel).LaufendeAuswirkungen.AegMatrix2;
            var foundPage = previousPages.LastOrDefault (page => aegMatrixLaufendeAuswirkungen.IsPartEnabled (page.Name.Replace ("Jahr ", ""), page.Parent.UserFriendlyName));

            if (foundPage != null) {
                return questionnairePages.IndexOf (foundPage);
            } else
                return -1;
        }

        protected override void ExecuteNavigateTo (IParentElement page) {
            // The current page is captured before the base navigation changes it, because the
            // Abschluss rule below depends on which page the user came from.
            var currentPage = CurrentQuestionnairePage;

            base.ExecuteNavigateTo (page);
            // && binds tighter than ||. Calculations are refreshed when going to
            // BedeckungErlaeuterung, or when going to Abschluss from any page except
            // BedeckungErlaeuterung. The Single lookup for Abschluss is evaluated only when the
            // first test fails, and it throws unless exactly one page has that ID.
            if (page == BedeckungErlaeuterung || page == questionnairePages.Single (item => item.ID == "Abschluss") && currentPage != BedeckungErlaeuterung) {
                BedeckungErlaeuterung.UpdateCalculations ();
            }

            if (page == LangfristigeFinanzielleAuswirkungen) {
                // Each entry into the long-term page runs UpdateFinanzierungshaushalte(true) first
                // and CalculateVerschuldung after it.
                LangfristigeFinanzielleAuswirkungen.UpdateFinanzierungshaushalte (true);
                LangfristigeFinanzielleAuswirkungen.CalculateVerschuldung ();
            }
        }

        protected virtual void ExecuteNavigateToAegMatrix () {
            // Returns to the overview page of the branch that holds the current page, checked one
            // and two levels up; for any other page nothing moves. CurrentQuestionnairePage.Parent
            // must be non-null, because its Parent is read in the same condition.
            if (CurrentQuestionnairePage.Parent == Projekt ||
                CurrentQuestionnairePage.Parent.Parent == Projekt) {
                QuestionnairePageViews.MoveCurrentTo (Projekt);

            } else if (CurrentQuestionnairePage.Parent == LaufendeAuswirkungen ||
                       CurrentQuestionnairePage.Parent.Parent == LaufendeAuswirkungen) {

                QuestionnairePageViews.MoveCurrentTo (LaufendeAuswirkungen);
            }
        }

        protected virtual void ExecuteRefreshBedeckung () {
            // Each refresh command just reruns the calculations of its page. The target field must
            // already be assigned by page creation.
            BedeckungErlaeuterung.UpdateCalculations ();
        }

        protected virtual void ExecuteRefreshErlaeuterungFinanzielleAuswirkungen () {
            ErlaeuterungFinanzielleAuswirkungen.UpdateCalculations ();
        }

        protected virtual void ExecuteRefreshGesamtBerechnung () {
            Gesamtberechnung.UpdateCalculations ();
        }

        /// <summary>
        /// Die Methode liegt als Inhalt der Variablen NavigateToPageRequestedEventHandler vor. Sie wird verwendet, um die Seitennavigation zu öffnen und zur richtigen Seite weiterzuleiten.
        /// </summary>
        void NavigateToPageRequestedEventHandler (NavigateToPageRequestedPayload payload) {
            // Requests that arrive while no model is set are ignored.
            if (Model == null) {
                return;
            }
            // Only requests for this instance's own Projekt or LaufendeAuswirkungen model are
            // handled, matched by reference. Requests carrying any other model fall through
            // without effect.
            if (((FinanzenModel)Model).Projekt == payload.ProjektOrLaufendeAuswirkungen ||
                ((FinanzenModel)Model).LaufendeAuswirkungen == payload.ProjektOrLaufendeAuswirkungen) {

                // The AEG is found by AegId in the payload's branch, its page by reference
                // equality with the page model, and the year page as a child of that page named
                // 'Jahr ' plus payload.Jahr. Example: Jahr 3 looks for the page named 'Jahr 3'
                // whose parent is that AEG page.
                var aeg = payload.ProjektOrLaufendeAuswirkungen.Aegs.FirstOrDefault (item => item.AegId == payload.AegID);

                if (aeg != null) {
                    var parentPage = questionnairePages.FirstOrDefault (item => ((QuestionnairePage)item).Model == aeg) as QuestionnairePage;

                    if (parentPage != null) {
                        var pageToNavigateTo = questionnairePages.FirstOrDefault (item => item.Parent == parentPage && item.Name == "Jahr " + payload.Jahr) as QuestionnairePage;

                        if (pageToNavigateTo != null) {
                            // An exact type match with Projekt selects which dummy navigation
                            // entry is enabled and pointed at the target. Any other payload type
                            // uses the LaufendeAuswirkungen entry. The page is then opened through
                            // ExecuteNavigateTo so that its refresh rules apply.
                            if (payload.ProjektOrLaufendeAuswirkungen.GetType () == typeof (global::Lanvarex.Wfa.Modules.Finanzen.Models.Projekt)) {
                                ProjektDummyNavigationItem.IsEnabled = true;
                                ProjektDummyNavigationItem.Page = pageToNavigateTo;
                            } else {
                                LaufendeAuswirkungenDummyNavigationItem.IsEnabled = true;
                                LaufendeAuswirkungenDummyNavigationItem.Page = pageToNavigateTo;
                            }
                            ExecuteNavigateTo (pageToNavigateTo);
                        } else {
                            // Without a matching year page, the AEG page itself becomes both the
                            // dummy entry's target and the navigation destination.
                            if (payload.ProjektOrLaufendeAuswirkungen.GetType () == typeof (global::Lanvarex.Wfa.Modules.Finanzen.Models.Projekt)) {
                                ProjektDummyNavigationItem.IsEnabled = true;
                                ProjektDummyNavigationItem.Page = parentPage;
                            } else {
                                LaufendeAuswirkungenDummyNavigationItem.IsEnabled = true;
                                LaufendeAuswirkungenDummyNavigationItem.Page = parentPage;
                            }
                            ExecuteNavigateTo (parentPage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overridden with an empty body, so calling it on this view model changes nothing.
        /// Availability here is set by the Set…Availability methods, which the model-availability
        /// event handler calls.
        /// </summary>
        public override void UpdateChildrenAvailability () {
        }

        #endregion Movement Back and Forth

        #region Element Add and Remove

        protected override IElement AddChildElement (IAddElementCommandParameter elementParameter) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);
            if (elementParameter == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "elementParameter ist null.");
                return null;
            }

            var elementType = elementParameter.ElementTypeToAdd;
            var parentElement = elementParameter.ParentElement;
            // Counts the siblings of exactly the requested type; subclasses are not counted. For
            // numbered types, this count plus one becomes the new element's number.
            var childrenCount = parentElement.Children.Count (item => item.GetType () == elementType);
            var data = elementParameter.Data;
            IElement newElement = null;

            if (elementType == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "elementType ist null.");
                return null;
            }

            if (parentElement == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "parentElement ist null.");
                return null;
            }

            // Only NumberedParentElement types get constructor arguments, and the parent decides
            // which argument list is built. Example: a parent holding two children of that type
            // gives childrenCount 2, which becomes 3 for the new element.
            if (elementType == typeof (NumberedParentElement) || elementType.IsSubclassOf (typeof (NumberedParentElement))) {
                childrenCount++;
                // On the page of an AEG year, the AEG is the year model's parent. The arguments
                // are the number, LaufendesFinanzjahr, Dauer, a flag that is true when the AEG
                // belongs to Projekt, whether the representative year is Yes, and the year's
                // Number.
                if (parentElement is QuestionnairePage && (QuestionnairePage)parentElement != null && ((QuestionnairePage)parentElement).Model.GetType ().IsSubclassOf (typeof (AegJahrBase))) {
                    var aegJahr = (AegJahrBase)((QuestionnairePage)parentElement).Model;
                    var aeg = (AegBase)aegJahr.Parent;
                    if (aeg.Parent is Models.Projekt) {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     aeg.LaufendesFinanzjahr,
                                                                                     aeg.Dauer,
                                                                                     true,
                                                                                     aeg.RepraesentativesJahr == YesNoUndefined.Yes,
                                                                                     aegJahr.Number
                                                                                 });
                    } else {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     aeg.LaufendesFinanzjahr,
                                                                                     aeg.Dauer,
                                                                                     false,
                                                                                     aeg.RepraesentativesJahr == YesNoUndefined.Yes,
                                                                                     aegJahr.Number
                                                                                 });
                    }
                } else if (parentElement is QuestionnairePage && (QuestionnairePage)parentElement != null && ((QuestionnairePage)parentElement).Model.GetType () == typeof (Sonstige)) {
                    // On a Sonstige page only four arguments are passed: the number,
                    // LaufendesFinanzjahr, Dauer and the Projekt flag. No representative-year
                    // value or year number is included.
                    var sonstiges = (Sonstige)((QuestionnairePage)parentElement).Model;
                    if (sonstiges.Parent is Models.Projekt) {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     sonstiges.LaufendesFinanzjahr,
                                                                                     sonstiges.Dauer,
                                                                                     true
                                                                                 });
                    } else {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     sonstiges.LaufendesFinanzjahr,
                                                                                     sonstiges.Dauer,
                                                                                     false
                                                                                 });
                    }
                } else if (parentElement is QuestionnairePage && (QuestionnairePage)parentElement != null && ((QuestionnairePage)parentElement).Model.GetType () == typeof (Models.AEGs.Investitionen.Investitionen)) {
                    // On an Investitionen page five arguments are passed: the number,
                    // LaufendesFinanzjahr, Dauer, the Projekt flag and a representative-year flag.
                    // No year number is included.
                    var investitionen = (Models.AEGs.Investitionen.Investitionen)((QuestionnairePage)parentElement).Model;
                    if (investitionen.Parent is Models.Projekt) {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     investitionen.LaufendesFinanzjahr,
                                                                                     investitionen.Dauer,
                                                                                     true,
                                                                                     investitionen.RepraesentativesJahr == YesNoUndefined.Yes,
                                                                                 });
                    } else {
                        newElement = CreateNewElement (elementType, new object[] {
                                                                                     childrenCount,
                                                                                     investitionen.LaufendesFinanzjahr,
                                                                                     investitionen.Dauer,
                                                                                     false,
                                                                                     false
                                                                                 });
                    }
                } else if (parentElement.GetType () == typeof (Models.AEGs.Personalaufwand.Leistung)) {
                    // A Leistung may sit under a Jahr view model element or directly in the model
                    // tree. In the first case the Personalaufwand model comes from the Jahr's page
                    // model, otherwise from the Leistung's grandparent. The year passed along is
                    // the Leistung's own Jahr.
                    var leistung = parentElement as Models.AEGs.Personalaufwand.Leistung;
                    Models.AEGs.Personalaufwand.Personalaufwand personalaufwand;
                    var jahr = parentElement.Parent as AEGs.Personalaufwand.Jahr;

                    if (jahr != null) {
                        personalaufwand = ((QuestionnairePage)jahr.Parent).Model as Models.AEGs.Personalaufwand.Personalaufwand;
                    } else {
                        personalaufwand = parentElement.Parent.Parent as Models.AEGs.Personalaufwand.Personalaufwand;
                    }

                    if (personalaufwand.Parent is Models.Projekt) {
                        newElement = CreateNewElement (
                            elementType,
                            new object[] {
                                             childrenCount,
                                             personalaufwand.LaufendesFinanzjahr,
                                             personalaufwand.Dauer,
                                             true,
                                             personalaufwand.RepraesentativesJahr == YesNoUndefined.Yes,
                                             leistung.Jahr
                                         });
                    } else {
                        newElement = CreateNewElement (
                            elementType,
                            new object[] {
                                             childrenCount,
                                             personalaufwand.LaufendesFinanzjahr,
                                             personalaufwand.Dauer,
                                             false,
                                             personalaufwand.RepraesentativesJahr == YesNoUndefined.Yes,
                                             leistung.Jahr
                                         });
                    }
                } else {
                    #region funktioniert ohne Kenntnis des übergeordneten Models
                    // Under any other parent, the new numbered element receives only the parent's
                    // ID and its number. No knowledge of the parent's model is needed.
                    newElement = CreateNewElement (elementType,
                                                   new object[] { parentElement.ID, childrenCount });
                    #endregion funktioniert ohne Kenntnis des übergeordneten Models
                }
            } else {
                // Types that are not numbered are created with an empty argument array.
                newElement = CreateNewElement (elementType, new object[0]);// create empty element
            }

            // The child is added before its Parent is set. ReadyToRaiseModelPropertyChangedEvent
            // is switched on last, and only for ParentElement types, once the element is linked
            // into the tree.
            parentElement.Children.Add (newElement);
            newElement.Parent = parentElement;
            if (elementType == typeof (ParentElement) || elementType.IsSubclassOf (typeof (ParentElement))) {
                newElement.ReadyToRaiseModelPropertyChangedEvent = true;
            }
            return newElement;
        }

        #endregion Element Add and Remove

        #region Question Pages

        protected override void CreateQuestionnairePages () {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // feste Struktur aus dem Model entnehmen und ViewModel-Pages erzeugen
            questionnairePages = new ObservableCollection<IParentElement> ();
            // Recreated on every call together with questionnairePages, so pages from an earlier
            // build are no longer reachable through it.
            ModelsAndTheirPages = new Dictionary<IParentElement, QuestionnairePage> ();

            // Each top-level model element becomes pages recursively, with the model's Data
            // element passed as parent. Pages are appended depth-first, each parent before its
            // children, which fixes the positions that AddToOrderedPagesEU relies on.
            foreach (var item in Model.Data.ChildIParentElements) {
                CreateQuestionnairePage (questionnairePages, item, NavigationItems, Model.Data);
            }
            // page.Parent.Parent is read for every page, so every page needs a non-null Parent
            // here. Comparing against Projekt works because GetPageViewModel assigned that field
            // during the loop above.
            ProjektJahre = questionnairePages.Where (page => page.Parent.Parent == Projekt).OrderBy (page => page.Name).ToList ();

            // First throws if a branch lacks an Investitionen or Sonstige page. Both are appended
            // after the sorted year pages, so they are the last parts that the next/previous
            // searches reach.
            ProjektJahre.Add (questionnairePages.First (page => page.Name == "Investitionen" && page.Parent == Projekt));
            ProjektJahre.Add (questionnairePages.First (page => page.Name == "Sonstige" && page.Parent == Projekt));

            LaufendeAuswirkungenJahre = questionnairePages.Where (page => page.Parent.Parent == LaufendeAuswirkungen).OrderBy (page => page.Name).ToList ();

            LaufendeAuswirkungenJahre.Add (
                questionnairePages.First (page => page.Name == "Investitionen" && page.Parent == LaufendeAuswirkungen));
            LaufendeAuswirkungenJahre.Add (
                questionnairePages.First (page => page.Name == "Sonstige" && page.Parent == LaufendeAuswirkungen));

            // Each Single throws unless exactly one page with that name sits directly under the
            // branch page. Renaming one of these model elements breaks these lookups and stops
            // page creation.
            ProjektPersonalaufwand = questionnairePages.Single (page => page.Name == "Personalaufwand" && page.Parent == Projekt) as QuestionnairePage;
            ProjektBetrieblicherSachaufwand = questionnairePages.Single (page => page.Name == "Betrieblicher Sachaufwand" && page.Parent == Projekt) as QuestionnairePage;
            ProjektWerkleistungen = questionnairePages.Single (page => page.Name == "Werkleistungen" && page.Parent == Projekt) as QuestionnairePage;
            ProjektTransferaufwand = questionnairePages.Single (page => page.Name == "Transferaufwand" && page.Parent == Projekt) as QuestionnairePage;
            ProjektEoVT = questionnairePages.Single (page => page.Name == "Erträge aus der operativen Verwaltungstätigkeit und Transfers" && page.Parent == Projekt) as QuestionnairePage;
            ProjektInvestitionen = questionnairePages.Single (page => page.Name == "Investitionen" && page.Parent == Projekt) as QuestionnairePage;
            ProjektSonstige = questionnairePages.Single (page => page.Name == "Sonstige" && page.Parent == Projekt) as QuestionnairePage;
            LaufendeAuswirkungenPersonalaufwand = questionnairePages.Single (page => page.Name == "Personalaufwand" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenBetrieblicherSachaufwand = questionnairePages.Single (page => page.Name == "Betrieblicher Sachaufwand" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenWerkleistungen = questionnairePages.Single (page => page.Name == "Werkleistungen" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenTransferaufwand = questionnairePages.Single (page => page.Name == "Transferaufwand" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenEoVT = questionnairePages.Single (page => page.Name == "Erträge aus der operativen Verwaltungstätigkeit und Transfers" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenInvestitionen = questionnairePages.Single (page => page.Name == "Investitionen" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;
            LaufendeAuswirkungenSonstige = questionnairePages.Single (page => page.Name == "Sonstige" && page.Parent == LaufendeAuswirkungen) as QuestionnairePage;

            var isEUVorhaben = (Model as Models.FinanzenModel).ProfilDesVorhabens.IsEUVorhaben;

            if (isEUVorhaben) {
                AddToOrderedPagesEU();
            } else {
                AddToOrderedPagesEU();
            }
        }

        /// <summary>
        /// Builds the linear order from fixed questionnairePages positions: four leading pages,
        /// then 30 passes adding one page from each of five runs, then three single pages, then 35
        /// passes over five more runs, then five closing pages, 337 entries in all. Pass i=1 adds
        /// positions 13, 44, 75, 106 and 138; pass i=30 adds 42, 73, 104, 135 and 167.
        /// </summary>
        private void AddToOrderedPagesEU() {
            OrderedPages = new List<QuestionnairePage>();
            OrderedPages.Add (questionnairePages[0] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[1] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[10] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[11] as QuestionnairePage);
            for (var i = 1; i < 31; i++) {
                var jahr = i;
                OrderedPages.Add (questionnairePages[12 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[43 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[74 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[105 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[137 + jahr] as QuestionnairePage);
            }
            OrderedPages.Add (questionnairePages[136] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[168] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[170] as QuestionnairePage);
            // In the second block, pass i=1 adds positions 172, 208, 244, 280 and 317, and pass
            // i=35 adds 206, 242, 278, 314 and 351. Any change in page count or creation order
            // shifts all of these positions.
            for (var i = 1; i < 36; i++) {
                var jahr = i;
                OrderedPages.Add (questionnairePages[171 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[207 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[243 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[279 + jahr] as QuestionnairePage);
                OrderedPages.Add (questionnairePages[316 + jahr] as QuestionnairePage);
            }
            OrderedPages.Add (questionnairePages[315] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[352] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[353] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[354] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[355] as QuestionnairePage);
        }

        /// <summary>
        /// Same layout as AddToOrderedPagesEU, with every position after the first two lowered by
        /// two. For example it takes 8 and 9 instead of 10 and 11, and the first pass adds 11, 42,
        /// 73, 104 and 136. It also yields 337 entries.
        /// </summary>
        private void AddToOrderedPagesStandard() {
            OrderedPages = new List<QuestionnairePage>();
            OrderedPages.Add(questionnairePages[0] as QuestionnairePage);
            OrderedPages.Add(questionnairePages[1] as QuestionnairePage);
            OrderedPages.Add(questionnairePages[8] as QuestionnairePage);
            OrderedPages.Add(questionnairePages[9] as QuestionnairePage);
            for (var i = 1; i < 31; i++) {
                var jahr = i;
                OrderedPages.Add(questionnairePages[10 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[41 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[72 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[103 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[135 + jahr] as QuestionnairePage);
            }
            OrderedPages.Add(questionnairePages[134] as QuestionnairePage);
            OrderedPages.Add(questionnairePages[166] as QuestionnairePage);
            OrderedPages.Add(questionnairePages[168] as QuestionnairePage);
            for (var i = 1; i < 36; i++) {
                var jahr = i;
                OrderedPages.Add(questionnairePages[169 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[205 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[241 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[277 + jahr] as QuestionnairePage);
                OrderedPages.Add(questionnairePages[314 + jahr] as QuestionnairePage);
            }
            OrderedPages.Add (questionnairePages[313] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[350] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[351] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[352] as QuestionnairePage);
            OrderedPages.Add (questionnairePages[353] as QuestionnairePage);
        }

        #endregion Question Pages

        #region Basisdatenänderung

        /// <summary>
        /// Mit dieser Methode wird auf eine Basisdatenänderung reagiert
        /// </summary>
        /// <param name="payload">Parameter payload geben die geänderten Größen an, auf die reagiert werden kann</param>
        public override void HandleBaseDataChanged (IBaseDataChangedEventPayload payload) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            var laufendes_Finanzjahr = 0;
            var counterForRepeatingPageTitles = 0;
            Notification notification;

            // Everything except the final notification runs only when the changed base data
            // includes the current financial year.
            if (payload.BaseDataAnswers.ContainsKey ("Laufendes_Finanzjahr")) {

                // Each '|' in the resource text is turned into a line break before the information
                // dialog is shown.
                ServiceLocator.Current.GetInstance<IDialogService> ().ShowInformationDialog (Resources.LaufendesFinanzjahrChangedMessage.Replace ("|", Environment.NewLine), "Ok", "Hinweis");
                // short.Parse throws when the text is not a number in short range. The parsed
                // value becomes the first year number used below.
                laufendes_Finanzjahr =
                    short.Parse (
                        payload.BaseDataAnswers.First (item => item.Key == "Laufendes_Finanzjahr").Value.Text);

                // Cumulated-AEG year pages get their header and navigation header from their
                // model, unless they show the representative-year title. Their numbers are not
                // touched.
                foreach (var item in questionnairePages.Where (item => item.Parent == (IElement)AegsKumuliert)) {
                    var questionnairePage = (QuestionnairePage)item;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr) {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.Kumuliert.Jahr)questionnairePage.Model).Name;
                        GetNavigationItem(questionnairePage).Header = ((Models.AEGs.Kumuliert.Jahr)questionnairePage.Model).ShortName;
                    }
                }

                // For each AEG year model type, every matching page is renumbered consecutively in
                // collection order, starting at the financial year, and its Name is set from the
                // model. Headers showing the representative-year, Gesamtberechnung or current-AEG
                // titles are kept. Example: with year F, the first three matching pages get F, F+1
                // and F+2.
                foreach (var item in questionnairePages.Where (item => item is QuestionnairePage && ((QuestionnairePage)item).Model.GetType () == typeof (Models.AEGs.PersonalaufwandNeu.Jahr))) {
                    var questionnairePage = item as QuestionnairePage;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr && header != Resources.Gesamtberechnung && header != Resources.AegMatrixDerzeitBearbeiteterAEGTeil)
                    {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.PersonalaufwandNeu.Jahr)questionnairePage.Model).Name;
                    }
                    ((NumberedParentElement)questionnairePage).Number = (laufendes_Finanzjahr + counterForRepeatingPageTitles);
                    ((ParentElement)questionnairePage).Name = ((Models.AEGs.PersonalaufwandNeu.Jahr)questionnairePage.Model).Name;
                    counterForRepeatingPageTitles++;
                }
                // The counter is reset before the next model type, so each type starts again at
                // the financial year.
                counterForRepeatingPageTitles = 0;

                foreach (var item in questionnairePages.Where(item => item is QuestionnairePage && ((QuestionnairePage)item).Model.GetType() == typeof(Models.AEGs.BetrieblicherSachaufwand.Jahr))) {
                    var questionnairePage = item as QuestionnairePage;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr && header != Resources.Gesamtberechnung) {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.BetrieblicherSachaufwand.Jahr)questionnairePage.Model).Name;
                    }
                    ((NumberedParentElement)questionnairePage).Number = (laufendes_Finanzjahr + counterForRepeatingPageTitles);
                    ((ParentElement)questionnairePage).Name = ((Models.AEGs.BetrieblicherSachaufwand.Jahr)questionnairePage.Model).Name;
                    counterForRepeatingPageTitles++;
                }
                counterForRepeatingPageTitles = 0;

                foreach (var item in questionnairePages.Where(item => item is QuestionnairePage && ((QuestionnairePage)item).Model.GetType() == typeof(Models.AEGs.Werkleistungen.Jahr))) {
                    var questionnairePage = item as QuestionnairePage;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr && header != Resources.Gesamtberechnung) {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.Werkleistungen.Jahr)questionnairePage.Model).Name;
                    }
                    ((NumberedParentElement)questionnairePage).Number = (laufendes_Finanzjahr + counterForRepeatingPageTitles);
                    ((ParentElement)questionnairePage).Name = ((Models.AEGs.Werkleistungen.Jahr)questionnairePage.Model).Name;
                    counterForRepeatingPageTitles++;
                }
                counterForRepeatingPageTitles = 0;

                foreach (var item in questionnairePages.Where(item => item is QuestionnairePage && ((QuestionnairePage)item).Model.GetType() == typeof(Models.AEGs.Transferaufwand.Jahr))) {
                    var questionnairePage = item as QuestionnairePage;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr && header != Resources.Gesamtberechnung) {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.Transferaufwand.Jahr)questionnairePage.Model).Name;
                    }
                    ((NumberedParentElement)questionnairePage).Number = (laufendes_Finanzjahr + counterForRepeatingPageTitles);
                    ((ParentElement)questionnairePage).Name = ((Models.AEGs.Transferaufwand.Jahr)questionnairePage.Model).Name;
                    counterForRepeatingPageTitles++;
                }
                counterForRepeatingPageTitles = 0;

                foreach (var item in questionnairePages.Where(item => item is QuestionnairePage && ((QuestionnairePage)item).Model.GetType() == typeof(Models.AEGs.EoVT.Jahr))) {
                    var questionnairePage = item as QuestionnairePage;
                    var header = ((Title)questionnairePage.PageHeader.Children[0]).Text;
                    if (header != Resources.RepraesentativesJahr && header != Resources.Gesamtberechnung) {
                        ((Title)questionnairePage.PageHeader.Children[0]).Text = ((Models.AEGs.EoVT.Jahr)questionnairePage.Model).Name;
                    }
                    ((NumberedParentElement)questionnairePage).Number = (laufendes_Finanzjahr + counterForRepeatingPageTitles);
                    ((ParentElement)questionnairePage).Name = ((Models.AEGs.EoVT.Jahr)questionnairePage.Model).Name;
                    counterForRepeatingPageTitles++;
                }
                counterForRepeatingPageTitles = 0;



                // After renumbering, the view returns to the first page.
                QuestionnairePageViews.MoveCurrentToFirst ();
            }
            // The notification is added for every base data change, including changes without a
            // financial-year entry.
            notification = new Notification {
                Category = NotificationCategory.Info,
                Message = String.Format (Resources.Notification_BaseDataChangeProcessed),
                ModelGuid = Model.Guid
            };
            Notifications.Add (notification);
            LastNotification = notification;
        }

        #endregion Basisdatenänderung

        public override void HandleQuestionnairePageViews_CurrentChanged () {
            // Inside Projekt or LaufendeAuswirkungen, one or two levels down, the matrix button is
            // enabled except on the Gesamtberechnung page. Leaving that area, or landing on
            // Gesamtberechnung, disables the button and both dummy navigation entries. Parent must
            // be non-null because Parent.Parent is read.
            if (CurrentQuestionnairePage.Parent == Projekt || CurrentQuestionnairePage.Parent.Parent == Projekt ||
                CurrentQuestionnairePage.Parent == LaufendeAuswirkungen || CurrentQuestionnairePage.Parent.Parent == LaufendeAuswirkungen) {
                if (CurrentQuestionnairePage != Gesamtberechnung) {
                    DoEnableNavigateToAegMatrix = true;
                } else {
                    DoEnableNavigateToAegMatrix = false;
                    ProjektDummyNavigationItem.IsEnabled = false;
                    LaufendeAuswirkungenDummyNavigationItem.IsEnabled = false;
                }
            } else {
                DoEnableNavigateToAegMatrix = false;
                ProjektDummyNavigationItem.IsEnabled = false;
                LaufendeAuswirkungenDummyNavigationItem.IsEnabled = false;
            }
        }

        public override void PrepareForClose () {
            base.PrepareForClose ();

            // Unsubscribes with the token stored by the constructor. First throws if no token
            // exists for the event type.
            EventAggregator.GetEvent<NavigateToPageRequested> ().Unsubscribe (SubscriptionTokens.First (item => item.Key == typeof (NavigateToPageRequested)).Value);
        }

        protected override void RemoveChildElement (IRemoveElementCommandParameter elementParameter) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);
            if (elementParameter == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "elementParameter ist null.");
                return;
            }
            // The user is asked to confirm before anything is removed. Declining returns with
            // nothing changed.
            var deleteQuestion = ServiceLocator.Current.GetInstance<IDialogService> ().ShowYesNoDialog (Resources.ObjektLoeschenBestaetigen,
                                                                                                        "Aktion bestätigen", "_Nein", "_Ja");

            if (!deleteQuestion) {
                return;
            }
            var parentElement = elementParameter.ParentElement;
            var childElement = elementParameter.ElementToDelete;

            if (parentElement == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "parentElement ist null.");
                return;
            }

            if (childElement == null) {
                LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "childElement ist null.");
                return;
            }

            var elementName = childElement.UserFriendlyName;

            // A child that is not in the parent's collection is ignored, and nothing is
            // renumbered.
            if (parentElement.Children.Contains (childElement)) {
                parentElement.Children.Remove (childElement);

                // After removing a numbered element, the remaining siblings of exactly its type
                // are renumbered 1..n in collection order and their display names are updated.
                // Example: removing number 2 of 1, 2, 3 leaves the former 3 as number 2.
                // IsSubclassOf excludes elements of the NumberedParentElement type itself.
                if (childElement.GetType ().IsSubclassOf (typeof (NumberedParentElement))) {
                    var children = parentElement.Children.Where (item => item.GetType () == childElement.GetType ()).ToList();
                    if (children != null && children.Count > 0) {
                        for (int i = 0; i < children.Count; i++) {
                           (children[i] as NumberedParentElement).Number = i + 1;
                           (children[i] as NumberedParentElement).UpdateUserFriendlyName (i + 1);
                        }
                    }
                }
            }
        }

        protected override void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent (object sender, Lanvarex.Wfa.DataStructures.ClassicEvents.ModelComponentsAvailabilityChangedEventArgs e) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            QuestionnairePage currentViewModel = null;

            #region Änderung der Größenordnung ==> alle anderen Seiten disablen
            // Each known event type is tested in its own if block, with exact type comparisons, so
            // derived event types match none of them. A size-class change re-syncs almost every
            // area and returns to the first page.
            if (e.EventData.GetType () == typeof (GroessenordnungChangedEventArgs)) {
                SetKumulierteAegsAvailability();
                SetProjektLaufendeAuswirkungenExistsAvailability();
                SetLaufendeAuswirkungenAvailability();
                SetProjektAvailability();
                SetBedeckungAvailability();
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                currentViewModel = questionnairePages[0] as QuestionnairePage;
            } 
            #endregion Änderung der Größenordnung ==> alle anderen Seiten disablen
            #region Änderung der Vorhabensart ==> alle anderen Seiten disablen
            if (e.EventData.GetType () == typeof (VorhabensartChangedEventArgs)) {
                SetEUBudgetAvailability();
                SetKumulierteAegsAvailability();

                // Projekt availability is re-synced only for the four EU kinds of project. Node
                // names are recomputed for every kind, because they depend on the EU flag.
                var vorhabensArt = (e.EventData as VorhabensartChangedEventArgs).Vorhabensart;
                if (vorhabensArt == "EU-Richtlinie" || vorhabensArt == "EU, sonstiges Vorhaben"
                    || vorhabensArt == "EU-Verordnung" || vorhabensArt == "EU-Beschluss") {
                    SetProjektAvailability();
                }

                SetNodeNames();

                SetProjektLaufendeAuswirkungenExistsAvailability();
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                currentViewModel = questionnairePages[0] as QuestionnairePage;
            } 
            #endregion
            #region Änderung der Langfristigen Auswirkungen
            if (e.EventData.GetType () == typeof (LangfristigeAuswirkungenChangedEventArgs)) {
                // A change to the long-term effects shows the LaufendeAuswirkungen page after
                // updating the long-term page's availability.
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                currentViewModel = LaufendeAuswirkungen;
            } 
            #endregion
            #region Änderung der laufenden Auswirkungen
            if (e.EventData.GetType () == typeof (LaufendeAuswirkungenExistsChangedEventArgs)) {
                // Both the laufende and long-term pages depend on whether laufende effects exist,
                // so both are re-synced and the existence page stays in view.
                SetLaufendeAuswirkungenAvailability();
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                currentViewModel = ProjektLaufendeAuswirkungenExist;
            } 
            #endregion
            #region Änderung der Projektexistenz
            if (e.EventData.GetType () == typeof (ProjektExistsChangedEventArgs)) {
                SetProjektAvailability();
                currentViewModel = ProjektLaufendeAuswirkungenExist;
            } 
            #endregion
            #region Auswirkungsdauer
            if (e.EventData.GetType () == typeof (AuswirkungsdauerChangedEventArgs)) {
                // For duration changes, the event source type decides which branch is re-synced
                // and shown. An unknown source leaves the target unset, which later falls back to
                // the first page.
                if (e.EventSource.GetType () == typeof (Models.LaufendeAuswirkungen)) {
                    SetLaufendeAuswirkungenAvailability();
                    currentViewModel = LaufendeAuswirkungen;
                } else if (e.EventSource.GetType () == typeof (Models.Projekt)) {
                    SetProjektAvailability();
                    currentViewModel = Projekt;
                } else if(e.EventSource.GetType() == typeof (Models.AEGs.Kumuliert.AegsKumuliert)) {
                    SetKumulierteAegsAvailability();
                    currentViewModel = AegsKumuliert;
                }
            } 
            #endregion
            #region Änderung repräsentatives Jahr
            if (e.EventData.GetType () == typeof(RepraesentativesJahrChangedEventArgs)) {
                // Representative-year changes pass true, so enabled year pages also get their
                // representative-year or Gesamtberechnung labels refreshed.
                if (e.EventSource.GetType() == typeof(Models.LaufendeAuswirkungen)) {
                    SetLaufendeAuswirkungenAvailability(true);
                    currentViewModel = LaufendeAuswirkungen;
                } else if (e.EventSource.GetType() == typeof(Models.Projekt)) {
                    SetProjektAvailability(true);
                    currentViewModel = Projekt;
                } else if(e.EventSource.GetType() == typeof (Models.AEGs.Kumuliert.AegsKumuliert)) {
                    SetKumulierteAegsAvailability(true);
                    currentViewModel = AegsKumuliert;
                }
            }
            #endregion Änderung repräsentatives Jahr
            #region Infotext-Kombinationsfeld
            if (e.EventData.GetType () == typeof (AegAuswahlChangedEventArgs)) {
                // An AEG selection re-syncs only that AEG and its years. Any source other than
                // LaufendeAuswirkungen is treated as Projekt.
                if (e.EventSource.GetType () == typeof (Models.LaufendeAuswirkungen)) {
                    SetAegAvailability (((AegAuswahlChangedEventArgs)e.EventData).Aeg, ((Models.FinanzenModel)Model).LaufendeAuswirkungen.RepraesentativesJahr,
                                         false);
                    currentViewModel = LaufendeAuswirkungen;
                } else {
                    SetAegAvailability (((AegAuswahlChangedEventArgs)e.EventData).Aeg, ((Models.FinanzenModel)Model).Projekt.RepraesentativesJahr,
                                        true);
                    currentViewModel = Projekt;
                }
            }
            #endregion Infotext-Kombinationsfeld

            // No handled event set a target, so the first page is used.
            if (currentViewModel == null) {
                Debug.Print("page ist null!");
                currentViewModel = questionnairePages[0] as QuestionnairePage;
            }

            // Navigation happens only when the target differs from the current page, so re-syncing
            // the current area does not rerun ExecuteNavigateTo's recalculations.
            if (currentQuestionnairePage != currentViewModel) {
                ExecuteNavigateTo(currentViewModel);
            }
        }

        /// <summary>
        /// Builds the page for one model element by its type, appends it to pageList, adds a
        /// navigation item to navigationList and recurses into the children that get pages of their
        /// own. Those children are filtered out of the parent page's Children so they are not shown
        /// twice. Dictionary.Add throws if the same model is recorded twice.
        /// </summary>
        protected QuestionnairePage CreateQuestionnairePage (ObservableCollection<IParentElement> pageList, IParentElement item,
            ObservableCollection<NavigationItem> navigationList,
            IParentElement parentPage = null) {
            QuestionnairePage page = null;

            if (((IElement)item).GetType() == typeof(Models.EU.EUBudget)) {
                page = GetPageViewModel(item);

                // The page shares the model's Children collection instead of filtering it, so page
                // and model show the same children.
                page.Children = item.Children;
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                    Children = new ObservableCollection<IElement> {
                        new Title () { ID = item.ID + "_Header_Title", Text = item.Name }
                    },
                    ID = item.ID + "_Header",
                    Parent = page
                };
                // The title is linked back to the header only after construction, because the
                // header object does not exist while its own initializer runs.
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add(page);

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = item.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);

                ModelsAndTheirPages.Add(item, page);
            } else if (((IElement)item).GetType() == typeof(Models.AEGs.Kumuliert.AegsKumuliert)) {
                page = GetPageViewModel (item);

                // Cumulated year elements are filtered out of the page's children, because each
                // one gets its own page below.
                page.Children = new ObservableCollection<IElement> (item.Children.Where (element => element.GetType () != typeof (Models.AEGs.Kumuliert.Jahr)));
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                                                                  Children = new ObservableCollection<IElement>
                                                                      {
                                                                          new Title () { ID = item.ID + "_Header_Title", Text = item.Name }
                                                                      },
                                                                  ID = item.ID + "_Header",
                                                                  Parent = page
                                                              };
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add (page);

                var jahre = item.ChildIParentElements.Where (element => element.GetType () == typeof (Models.AEGs.Kumuliert.Jahr)).ToList();
                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add (navigationItem);
                // Year pages are created after their parent was appended, using the parent's
                // navigation item as their list. They become children in the navigation tree and
                // follow the parent in pageList.
                foreach (var jahr in jahre) {
                    var oneJahrPage = CreateQuestionnairePage (pageList, jahr, navigationItem.Children, page);
                }

                ModelsAndTheirPages.Add (item, page);
            } else if (((IElement)item).GetType() == typeof(Models.AEGs.Kumuliert.Jahr)) {
                page = GetPageViewModel(item);

                page.Children = item.Children;
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                                                                  Children = new ObservableCollection<IElement>
                                                                      {
                                                                          new Title () { ID = item.ID + "_Header_Title" }
                                                                      },
                                                                  ID = item.ID + "_Header",
                                                                  Parent = page
                                                              };
                // With the representative year set on the parent, the year page's title and
                // navigation header show the representative-year text instead of its own name.
                if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert.AegsKumuliert)item.Parent).RepraesentativesJahr == YesNoUndefined.Yes) {
                    ((Title)page.PageHeader.Children[0]).Text = Resources.RepraesentativesJahr;
                } else {
                    ((Title)page.PageHeader.Children[0]).Text = item.Name;
                }
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add (page);

                var navigationItem = new NavigationItem();
                if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert.AegsKumuliert)item.Parent).RepraesentativesJahr == YesNoUndefined.Yes) {
                    navigationItem.Header = Resources.RepraesentativesJahr;
                } else {
                    navigationItem.Header = page.ShortName;
                }
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add (navigationItem);

                ModelsAndTheirPages.Add (item, page);
            } else if (((IElement)item).GetType () == typeof (Models.Projekt)) {
                page = GetPageViewModel (item);

                // The Projekt page's children exclude AEGs and Gesamtberechnung, because each of
                // these gets a page of its own below.
                page.Children = new ObservableCollection<IElement>(item.Children.Where(element => !element.GetType().IsSubclassOf(typeof(global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase)) && element.GetType () != typeof (Models.AEGs.Gesamtberechnung)));
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                    Children = new ObservableCollection<IElement> {
                        new Title () {
                            ID = item.ID + "_Header_Title",
                            Text = item.Name
                        }
                    },
                    ID = item.ID + "_Header",
                    Parent = page
                };
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add (page);

                var aegViewModels = item.ChildIParentElements.Where(element => element.GetType().IsSubclassOf(typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase))).ToList();
                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);


                // adding an empty NavigationItem that exists until any AEG was chosen in the AEG-Matrix
                ProjektDummyNavigationItem = new NavigationItem();
                ProjektDummyNavigationItem.Header = Resources.AegMatrixDerzeitBearbeiteterAEGTeil;
                ProjektDummyNavigationItem.IsEnabled = false;
                ProjektDummyNavigationItem.Page = null;
                // Added before any AEG item, so the placeholder is always the first child of the
                // Projekt navigation node.
                navigationItem.Children.Add(ProjektDummyNavigationItem);



                // AEG pages are created in model order and Gesamtberechnung after all of them, so
                // in pageList the Gesamtberechnung page follows every Projekt AEG and its years.
                // The First lookup below throws if Projekt has no Gesamtberechnung element.
                for (int i = 0; i < aegViewModels.Count; i++) {
                    var oneAegPage = CreateQuestionnairePage(pageList, aegViewModels[i], navigationItem.Children, page);
                }

                var gesamtberechnung = item.ChildIParentElements.First (element => element.GetType () == typeof (Models.AEGs.Gesamtberechnung));
                var gesamtberechnungPage = CreateQuestionnairePage (pageList, gesamtberechnung, navigationItem.Children, page);

                ModelsAndTheirPages.Add (item, page);
            } else if (((IElement)item).GetType () == typeof (Models.LaufendeAuswirkungen)) {
                page = GetPageViewModel (item);

                // The LaufendeAuswirkungen page's children exclude AEGs only; unlike Projekt, this
                // branch builds no Gesamtberechnung page.
                page.Children = new ObservableCollection<IElement>(item.Children.Where(element => !element.GetType().IsSubclassOf(typeof (global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase))));
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                    Children = new ObservableCollection<IElement> {
                        new Title () { ID = item.ID + "_Header_Title", Text = item.Name }
                    },
                    ID = item.ID + "_Header",
                    Parent = page
                };
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add (page);

                var aegViewModels = item.ChildIParentElements.Where (element => element.GetType ().IsSubclassOf (typeof (global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase))).ToList();

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add (navigationItem);

                // adding an empty NavigationItem that exists until any AEG was chosen in the AEG-Matrix
                LaufendeAuswirkungenDummyNavigationItem = new NavigationItem();
                LaufendeAuswirkungenDummyNavigationItem.Header = Resources.AegMatrixDerzeitBearbeiteterAEGTeil;
                LaufendeAuswirkungenDummyNavigationItem.IsEnabled = false;
                LaufendeAuswirkungenDummyNavigationItem.Page = null;
                navigationItem.Children.Add (LaufendeAuswirkungenDummyNavigationItem);

                foreach (var aeg in aegViewModels) {
                    var onaAegPage = CreateQuestionnairePage (pageList, aeg, navigationItem.Children, page);
                }

                ModelsAndTheirPages.Add (item, page);
            } else if (((IElement)item).GetType () == typeof (Models.AEGs.Investitionen.Investitionen)) {
                // These branches are checked before the AegBase branch below, so Investitionen and
                // Sonstige elements take them even if they derive from AegBase. They get a default
                // page with no year children, and their navigation item starts disabled.
                page = GetDefaultQuestionnairePage (item, parentPage);
                pageList.Add (page);

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = false;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);

                ModelsAndTheirPages.Add(item, page);
            } else if (((IElement)item).GetType() == typeof(Sonstige)) {
                page = GetDefaultQuestionnairePage (item, parentPage);
                pageList.Add (page);

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = false;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);

                ModelsAndTheirPages.Add(item, page);
            } else if (((IElement)item).GetType().IsSubclassOf(typeof(AegBase))) {
                // AEG pages drop their year children from their own Children, and each year gets
                // its own page and navigation child. The AEG navigation item starts disabled
                // whatever the model says.
                page = GetPageViewModel(item);

                page.Children = new ObservableCollection<IElement>(item.Children.Where(element => !element.GetType().IsSubclassOf(typeof(AegJahrBase))));
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                page.PageHeader = new QuestionnairePageHeader {
                    Children = new ObservableCollection<IElement> {
                        new Title () { ID = item.ID + "_Header_Title", Text = item.Name }
                    },
                    ID = item.ID + "_Header",
                    Parent = page
                };
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add (page);

                var jahre = item.ChildIParentElements.Where(element => element.GetType().IsSubclassOf(typeof(AegJahrBase))).ToList();
                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = false;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);
                foreach (var currentJahr in jahre) {
                    var oneJahrPage = CreateQuestionnairePage(pageList, currentJahr, navigationItem.Children, page);
                }

                ModelsAndTheirPages.Add(item, page);
            } else if (((IElement)item).GetType().IsSubclassOf(typeof(AegJahrBase))) {
                page = GetPageViewModel(item);

                page.Children = item.Children;
                page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
                page.DefaultAddableElementType = item.DefaultAddableElementType;
                page.ID = item.ID;
                page.IsEnabled = item.IsEnabled;
                page.Name = item.Name;
                // Year pages copy the model's Number; HandleBaseDataChanged later rewrites it from
                // the financial year.
                page.Number = ((NumberedParentElement)item).Number;
                page.PageHeader = new QuestionnairePageHeader {
                    Children = new ObservableCollection<IElement> {
                        new Title () { ID = item.ID + "_Header_Title" }
                    },
                    ID = item.ID + "_Header",
                    Parent = page
                };
                // With the representative year set, an AEG inside the project gets the
                // Gesamtberechnung title and any other AEG the representative-year title;
                // otherwise the year's own name is used. The navigation header below follows the
                // same rule.
                if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase)item.Parent).RepraesentativesJahr == YesNoUndefined.Yes) {
                    if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase)item.Parent).IsInProject) {
                        ((Title)page.PageHeader.Children[0]).Text = Resources.Gesamtberechnung;
                    } else {
                        ((Title)page.PageHeader.Children[0]).Text = Resources.RepraesentativesJahr;
                    }
                } else {
                    ((Title)page.PageHeader.Children[0]).Text = item.Name;
                }
                page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
                page.Parent = parentPage;
                page.ShortName = item.ShortName;
                page.UserFriendlyName = item.UserFriendlyName;
                page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
                page.UserMayAddChildren = item.UserMayAddChildren;

                pageList.Add(page);

                var navigationItem = new NavigationItem();
                if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase)item.Parent).RepraesentativesJahr == YesNoUndefined.Yes) {
                    if (((global::Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegBase)item.Parent).IsInProject) {
                        navigationItem.Header = Resources.Gesamtberechnung;
                    } else {
                        navigationItem.Header = Resources.RepraesentativesJahr;
                    }
                } else {
                    navigationItem.Header = page.ShortName;
                }
                // Year navigation items start disabled, whatever the page's own enabled state.
                navigationItem.IsEnabled = false;
                navigationItem.Page = page;

                navigationList.Add(navigationItem);

                ModelsAndTheirPages.Add(item, page);
            } else if(((IElement) item).GetType() == typeof(Models.AEGs.Gesamtberechnung)) {
                page = GetDefaultQuestionnairePage(item, parentPage);
                // The Gesamtberechnung page is enabled only when the Projekt's representative year
                // is Yes, overriding the model flag; its parent must be the Projekt model for the
                // cast to work. This branch does not record the page in ModelsAndTheirPages, and
                // SetProjektAvailability finds the page by its ID instead.
                page.IsEnabled = ((item as Models.AEGs.Gesamtberechnung).Parent as Models.Projekt).RepraesentativesJahr == YesNoUndefined.Yes;
                pageList.Add(page);

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);
            } else {
                // Any other element gets a default page that copies the model's properties and
                // shares its Children.
                page = GetDefaultQuestionnairePage (item, parentPage);
                pageList.Add (page);

                var navigationItem = new NavigationItem();
                navigationItem.Header = page.ShortName;
                navigationItem.IsEnabled = page.IsEnabled;
                navigationItem.Page = page;
                navigationList.Add(navigationItem);

                ModelsAndTheirPages.Add(item, page);
            }

            return page;
        }

        /// <summary>
        /// Builds a page with the standard properties copied from the model and a header with one
        /// title showing the model's name. It does not add the page to any list or dictionary.
        /// </summary>
        protected QuestionnairePage GetDefaultQuestionnairePage (IParentElement item, IParentElement parentPage) {
            QuestionnairePage page = null;

            page = GetPageViewModel (item);

            page.Children = item.Children;
            page.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
            page.DefaultAddableElementType = item.DefaultAddableElementType;
            page.ID = item.ID;
            page.IsEnabled = item.IsEnabled;
            page.Name = item.Name;
            page.PageHeader = new QuestionnairePageHeader {
                Children = new ObservableCollection<IElement> {
                    new Title () {
                        ID = item.ID + "_Header_Title",
                        Text = item.Name
                    }
                },
                ID = item.ID + "_Header",
                Parent = page
            };
            page.PageHeader.Children[0].Parent = (IElement)page.PageHeader;
            page.Parent = parentPage;
            page.ShortName = item.ShortName;
            page.UserFriendlyName = item.UserFriendlyName;
            page.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
            page.UserMayAddChildren = item.UserMayAddChildren;
            return page;
        }

        protected override QuestionnairePage GetPageViewModel (IParentElement model) {
            QuestionnairePage questionnairePage = null;

            // Selects a specialised page class by the model's full type name and stores it in the
            // matching named field; other types go to the base implementation. Because the match
            // is on the exact name string, a moved or renamed model class falls silently into the
            // base branch.
            switch (model.GetType ().FullName) {
                case "Lanvarex.Wfa.Modules.Finanzen.Models.ProfilDesVorhabens":
                    questionnairePage = ProfilDesVorhabens = new ProfilDesVorhabens (model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUBudget":
                    EUBudget = new EU.EUBudget(model);
                    questionnairePage = EUBudget;
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert.AegsKumuliert":
                    AegsKumuliert = new QuestionnairePage (model);
                    questionnairePage = AegsKumuliert;
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.Projekt":
                    // Projekt is built with the LaufendeAuswirkungen page class. That is why the
                    // casts to LaufendeAuswirkungen in IsPageAvailable and NavigateToPage also
                    // work for Projekt pages.
                    questionnairePage = Projekt = new LaufendeAuswirkungen (model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.LaufendeAuswirkungen":
                    questionnairePage = LaufendeAuswirkungen = new LaufendeAuswirkungen (model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.ProjektLaufendeAuswirkungenExist":
                    ProjektLaufendeAuswirkungenExist = new QuestionnairePage (model);
                    questionnairePage = ProjektLaufendeAuswirkungenExist;
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Gesamtberechnung":
                    questionnairePage = Gesamtberechnung = new Gesamtberechnung (model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung.BedeckungErlaeuterungen":
                    questionnairePage = BedeckungErlaeuterung = new ViewModels.BedeckungErlaeuterung.BedeckungErlaeuterungen(model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.ErlaeuterungFinanzielleAuswirkungen":
                    questionnairePage = ErlaeuterungFinanzielleAuswirkungen = new ErlaeuterungFinanzielleAuswirkungen (model);
                    break;
                case "Lanvarex.Wfa.Modules.Finanzen.Models.LFinA.LangfristigeFinanzielleAuswirkungen":
                    questionnairePage = LangfristigeFinanzielleAuswirkungen = new LFinA.LangfristigeFinanzielleAuswirkungen (model);
                    break;
            }

            // UserFriendlyName is copied only onto the specialised pages here. Pages created by
            // the base implementation are returned unchanged.
            if (questionnairePage != null) {
                questionnairePage.UserFriendlyName = model.UserFriendlyName;
                return questionnairePage;
            } else
                return base.GetPageViewModel (model);
        }

        /// <summary>
        /// Diese Methode setzt die Verfügbarkeit eines bestimmten AEGs.
        /// </summary>
        /// <param name="aeg">Gibt den AEG dessen Verfügbarkeit gändert wird an.</param>
        /// <param name="repraesentativesJahr">Gibt an ob bezüglich des Projekts das repräsentative Jahr gesetzt ist.</param>
        /// <param name="isInProject">Gibt an ob der betrachtete AEG ein Projekt-AEG ist oder nicht.</param>
        void SetAegAvailability (AegBase aeg, YesNoUndefined repraesentativesJahr, bool isInProject) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // The indexer throws KeyNotFoundException if the AEG has no page. The page's enabled
            // state follows the model's IsEnabled, and its years are then synced with the same
            // project flag.
            var aegPage = ModelsAndTheirPages[aeg];
            aegPage.IsEnabled = aeg.IsEnabled;

            SetAegsJahreAvailability (aeg, aegPage, isInProject);
        }

        /// <summary>
        /// Diese Methode setzt die Werte der Seiten eines vorher spezifizierten AEGs.
        /// </summary>
        /// <param name="aeg">Gibt den übergeordneten AEG an dessen Jahre überprüft werden sollen.</param>
        /// <param name="aegPage">Gibt die zugehörige QuestionPage des AEGs an.</param>
        /// <param name="isInProject">Gibt an ob der betrachtete AEG ein Projekt-AEG ist oder nicht.</param>
        void SetAegsJahreAvailability (AegBase aeg, QuestionnairePage aegPage, bool isInProject) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // Only year children are processed. Each year page's enabled flag mirrors its model,
            // and labels are rewritten only for enabled pages, so disabled pages keep their old
            // label. Navigation item IsEnabled is not changed here.
            var jahrModels = aeg.ChildIParentElements.Where(item => item.GetType().IsSubclassOf(typeof(AegJahrBase)));
            foreach (AegJahrBase jahr in jahrModels) {
                var jahrPage = ModelsAndTheirPages[jahr];
                jahrPage.IsEnabled = jahr.IsEnabled;

                if (jahrPage.IsEnabled) {
                    if (aeg.RepraesentativesJahr == YesNoUndefined.Yes) {
                        if (isInProject) {
                            jahrPage.ShortName = Resources.Gesamtberechnung;
                            ((Title)jahrPage.PageHeader.Children[0]).Text = Resources.Gesamtberechnung;
                            GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                        } else {
                            jahrPage.ShortName = Resources.RepraesentativesJahr;
                            ((Title)jahrPage.PageHeader.Children[0]).Text = Resources.RepraesentativesJahr;
                            GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                        }
                    } else {
                        jahrPage.ShortName = jahr.ShortName;
                        ((Title)jahrPage.PageHeader.Children[0]).Text = jahr.Name;
                        GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                    }
                }
            }
        }

        void SetBedeckungAvailability () {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // Copies the model flag to both the page and its navigation item. The EU budget,
            // long-term and existence setters below follow the same pattern.
            BedeckungErlaeuterung.IsEnabled = ((FinanzenModel)Model).BedeckungErlaeuterungen.IsEnabled;
            GetNavigationItem (BedeckungErlaeuterung).IsEnabled = BedeckungErlaeuterung.IsEnabled;
        }

        void SetEUBudgetAvailability() {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            EUBudget.IsEnabled = ((FinanzenModel) Model).EUBudget.IsEnabled;
            GetNavigationItem(EUBudget).IsEnabled = EUBudget.IsEnabled;
        }

        /// <summary>
        /// Diese Methode setzt die Verfügbarkeit der kumulierten AEGs und kann angeben, ob das repräsentatives Jahr geändert wurde.
        /// </summary>
        /// <param name="representativeYearHasChanged">Optionaler Paramter (Standardmäßig deaktiviert), gibt an ob die Änderung die Änderung des repräsentativen Jahrs beinhaltet muss.</param>
        void SetKumulierteAegsAvailability (bool representativeYearHasChanged = false) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // The cumulated page, its navigation item and every year page with its navigation item
            // mirror the model. Enabled years are labelled as the representative year or by their
            // own name, following the model's RepraesentativesJahr.
            AegsKumuliert.IsEnabled = ((FinanzenModel) Model).AegsKumuliert.IsEnabled;
            GetNavigationItem(AegsKumuliert).IsEnabled = AegsKumuliert.IsEnabled;

            foreach (var jahr in ((FinanzenModel)Model).AegsKumuliert.Jahre) {
                var jahrPage = ModelsAndTheirPages[jahr];
                jahrPage.IsEnabled = jahr.IsEnabled;

                GetNavigationItem(jahrPage).IsEnabled = jahrPage.IsEnabled;

                if (jahrPage.IsEnabled) {
                    if (((FinanzenModel) Model).AegsKumuliert.RepraesentativesJahr == YesNoUndefined.Yes) {
                        jahrPage.ShortName = Resources.RepraesentativesJahr;
                        ((Title) jahrPage.PageHeader.Children[0]).Text = Resources.RepraesentativesJahr;
                        GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                    } else {
                        jahrPage.ShortName = jahr.ShortName;
                        ((Title) jahrPage.PageHeader.Children[0]).Text = jahr.Name;
                        GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode setzt die Verfügbarkeit des neuen Fragebogens "Langfristige Finanzielle Auswirkungen".
        /// </summary>
        void SetLangfristigeFinanzielleAuswirkungenAvailability() {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            LangfristigeFinanzielleAuswirkungen.IsEnabled = ((FinanzenModel) Model).LangfristigeFinanzielleAuswirkungen.IsEnabled;
            GetNavigationItem(LangfristigeFinanzielleAuswirkungen).IsEnabled = LangfristigeFinanzielleAuswirkungen.IsEnabled;
        }

        /// <summary>
        /// Diese Methode setzt die Bezeichnungen der Seiten "Laufende Auswirkungen", "Bedeckung/Erläuterungen" und "Abschluss" abhängig von der Art des Vorhabens.
        /// </summary>
        void SetNodeNames () {
            // Names are written onto the page models, then copied into the header title and the
            // navigation header. The lookups by ID use First, which throws when an ID is missing,
            // and the casts require the expected view model classes.
            var isEUVorhaben = (Model as Models.FinanzenModel).ProfilDesVorhabens.IsEUVorhaben;
            var isNonVorblattVorhaben = (Model as Models.FinanzenModel).ProfilDesVorhabens.IsNonVorblattVorhaben;

            var laufendeAuswirkungenPage = (LaufendeAuswirkungen)QuestionnairePages.First (page => page.ID == "LaufendeAuswirkungen");
            laufendeAuswirkungenPage.Model.UserFriendlyName = isEUVorhaben ? Resources.EUBudget_LaufendeAuswirkungen : Resources.LaufendeAuswirkungen;
            (laufendeAuswirkungenPage.PageHeader.Children[0] as Title).Text = laufendeAuswirkungenPage.Model.UserFriendlyName;
            GetNavigationItem (laufendeAuswirkungenPage).Header = laufendeAuswirkungenPage.UserFriendlyName;

            var bedeckungPage = (ViewModels.BedeckungErlaeuterung.BedeckungErlaeuterungen)QuestionnairePages.First (page => page.ID == "BedeckungErlaeuterung");
            bedeckungPage.Model.UserFriendlyName = isEUVorhaben ? Resources.EUBudget_Bedeckung : Resources.BedeckungErlaeuterungen;
            (bedeckungPage.PageHeader.Children[0] as Title).Text = bedeckungPage.Model.UserFriendlyName;
            GetNavigationItem (bedeckungPage).Header = bedeckungPage.UserFriendlyName;

            var abschlussPage = (Abschluss)QuestionnairePages.First (page => page.ID == "Abschluss");
            // The Abschluss name has three outcomes. An EU project gets the EU text; otherwise a
            // non-Vorblatt project gets the literal 'Abschluss'; any other project gets the
            // Abschluss resource text.
            abschlussPage.Model.UserFriendlyName = isEUVorhaben ? Resources.EUBudget_Abschluss : isNonVorblattVorhaben ? "Abschluss" : Resources.Abschluss;
            (abschlussPage.PageHeader.Children[0] as Title).Text = abschlussPage.Model.UserFriendlyName;
            GetNavigationItem (abschlussPage).Header = abschlussPage.UserFriendlyName;
        }

        void SetProjektLaufendeAuswirkungenExistsAvailability () {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            // Syncs the existence page and its navigation item with the model flag.
            ProjektLaufendeAuswirkungenExist.IsEnabled = ((FinanzenModel)Model).ProjektLaufendeAuswirkungenExist.IsEnabled;
            GetNavigationItem (ProjektLaufendeAuswirkungenExist).IsEnabled = ProjektLaufendeAuswirkungenExist.IsEnabled;
        }

        /// <summary>
        /// Diese Methode setzt die Verfügbarkeit der Seiten der laufenden Auswirkungen und ihrer Jahre.
        /// </summary>
        /// <param name="representativeYearHasChanged">Optionaler Paramter (Standardmäßig deaktiviert), gibt an ob die Änderung die Änderung des repräsentativen Jahrs beinhaltet.</param>
        void SetLaufendeAuswirkungenAvailability (bool representativeYearHasChanged = false) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            LaufendeAuswirkungen.IsEnabled = ((FinanzenModel)Model).LaufendeAuswirkungen.IsEnabled;
            GetNavigationItem (LaufendeAuswirkungen).IsEnabled = LaufendeAuswirkungen.IsEnabled;

            // Pages directly under the LaufendeAuswirkungen page are matched to model children by
            // ID, which works because CreateQuestionnairePage copies each model's ID to its page.
            // First throws if a page has no model with its ID.
            foreach (var laufendeAuswirkungenQuestionnairePage in questionnairePages.Where (item => item.Parent == (IElement)LaufendeAuswirkungen)) {
                var page = (QuestionnairePage)laufendeAuswirkungenQuestionnairePage;

                var aegModel = ((FinanzenModel)Model).LaufendeAuswirkungen.ChildIParentElements.First (item => item.ID == page.ID) as AegBase;
                if (aegModel == null) {
                    LogService.LogErrorMessage (ClassTypeName, MethodBase.GetCurrentMethod ().Name, "Die Seite " + page.Name + " hat kein Model.");
                }

                page.IsEnabled = aegModel.IsEnabled;

                // Year pages are only enabled or disabled here. Their labels change only when
                // representativeYearHasChanged is true and the year is enabled.
                foreach (AegJahrBase jahrModel in aegModel.ChildIParentElements.Where (item => item.GetType ().IsSubclassOf (typeof (AegJahrBase)))) {
                    var jahrPage = ModelsAndTheirPages[jahrModel];
                    jahrPage.IsEnabled = jahrModel.IsEnabled;

                    if (representativeYearHasChanged && jahrPage.IsEnabled) {
                        if (((FinanzenModel)Model).LaufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes) {
                            jahrPage.ShortName = Resources.RepraesentativesJahr;
                            ((Title)jahrPage.PageHeader.Children[0]).Text = Resources.RepraesentativesJahr;
                            GetNavigationItem (jahrPage).Header = jahrPage.ShortName;
                        } else {
                            jahrPage.ShortName = jahrModel.ShortName;
                            ((Title)jahrPage.PageHeader.Children[0]).Text = jahrModel.Name;
                            GetNavigationItem (jahrPage).Header = jahrPage.ShortName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode setzt die Verfügbarkeit der Projekt-Liste bezüglich der von einem bestimmten AEG abgeleiteten Seiten.
        /// </summary>
        /// <param name="gesamtberechnungHasChanged">Optionaler Paramter (Standardmäßig deaktiviert), gibt an ob die Änderung die Änderung der Gesamtberechnung beinhaltet muss.</param>
        void SetProjektAvailability (bool gesamtberechnungHasChanged = false) {
            LogService.LogMessageMethodExecutionHasStarted (ClassTypeName, MethodBase.GetCurrentMethod ().Name);

            Projekt.IsEnabled = ((FinanzenModel)Model).Projekt.IsEnabled;
            GetNavigationItem(Projekt).IsEnabled = Projekt.IsEnabled;

            // Direct children of Projekt include the Gesamtberechnung page, which is not an AEG.
            // The model is therefore cast with as, and years are processed only for AEG models.
            foreach (var projektQuestionnairePage in questionnairePages.Where (item => item.Parent == (IElement)Projekt)) {
                var page = (QuestionnairePage)projektQuestionnairePage;

                var projektModels = ((FinanzenModel)Model).Projekt.ChildIParentElements;

                var model = projektModels.First(item => item.ID == page.ID);
                if (model == null) {
                    Debug.Print("eine Seite ohne Model!");
                }
                
                page.IsEnabled = model.IsEnabled;

                // Only the Gesamtberechnung child has its navigation item synced here; AEG
                // navigation items are left as they are.
                if (page.ID == "Gesamtberechnung") {
                    GetNavigationItem(page).IsEnabled = page.IsEnabled;
                }

                var aegModel = model as AegBase;
                if (aegModel != null) {
                    foreach (var jahrModel in aegModel.ChildIParentElements.Where(item => item.GetType().IsSubclassOf(typeof(AegJahrBase)))) {
                        var jahrPage = ModelsAndTheirPages[jahrModel];
                        jahrPage.IsEnabled = jahrModel.IsEnabled;

                        // With the flag set, enabled Projekt years are labelled Gesamtberechnung
                        // when the Projekt's representative year is Yes, and otherwise get their
                        // own names.
                        if (gesamtberechnungHasChanged && jahrPage.IsEnabled) {
                            if (((FinanzenModel)Model).Projekt.RepraesentativesJahr == YesNoUndefined.Yes) {
                                jahrPage.ShortName = Resources.Gesamtberechnung;
                                ((Title)jahrPage.PageHeader.Children[0]).Text = Resources.Gesamtberechnung;
                                GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                            } else {
                                jahrPage.ShortName = jahrModel.ShortName;
                                ((Title)jahrPage.PageHeader.Children[0]).Text = jahrModel.Name;
                                GetNavigationItem(jahrPage).Header = jahrPage.ShortName;
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Exposes the state of an attached finance module model as bindable flags for the view. Assigning
 * FinanzenModel updates HasFinanzenModel and raises notifications for the model, the export flags
 * and IsVisible. The financial-effects flag is not part of that set and is refreshed only through
 * UpdateFinanzenModulHasFinanzielleAuswirkungen. KeineFinanzielleAuswirkungen reads the parent
 * Vorblatt's BasisModel instead of the finance model.
 */
using System;
using System.Windows;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class VorblattFinanzen : NotificationObject
    {
        private IWfaModuleModel finanzenModel;

        private bool hasFinanzenModel;

        public Vorblatt Parent;

        public IWfaModuleModel FinanzenModel
        {
            get { return finanzenModel; }
            // The value is stored before the flags and notifications, so bound readers already see
            // the new model; null clears HasFinanzenModel.
            set
            {
                finanzenModel = value;

                if (value != null)
                    HasFinanzenModel = true;
                else
                    HasFinanzenModel = false;

                UpdateBindings();
            }
        }

        public bool FinanzenModulHasFinanzielleAuswirkungen
        {
            get
            {
                // Without a model the answer is false, and the cast below is never reached.
                if (!HasFinanzenModel)
                    return false;

                bool hasFinanzielleAuswirkungen = false;
                // This expects the assigned model to be a FinanzenModel. The loop stops at the
                // first non-empty entry of its Abschluss list.
                foreach (
                    FinanzielleAuswirkung fA in (FinanzenModel as FinanzenModel).Abschluss.FinanzielleAuswirkungen)
                {
                    if (fA.IsEmpty) continue;
                    hasFinanzielleAuswirkungen = true;
                    break;
                }

                return hasFinanzielleAuswirkungen;
            }
        }

        public bool HasFinanzenModel
        {
            get { return hasFinanzenModel; }
            set
            {
                if (hasFinanzenModel != value)
                {
                    hasFinanzenModel = value;
                    RaisePropertyChanged(() => HasFinanzenModel);
                }
            }
        }

        public bool IsExported
        {
            get
            {
                if (FinanzenModel == null)
                    return false;

                // A model counts as exported once its ExportId is any non-empty Guid.
                return FinanzenModel.ExportId != Guid.Empty;
            }
        }

        public bool IsNotExported
        {
            get { return !IsExported; }
        }

        public bool IsVisible
        {
            get
            {
                // The && stops evaluation when no model is set, so the casts run only with a
                // model. Example: a model with a non-empty ExportId is visible even if every
                // answer and explanation is empty.
                bool isVisible = HasFinanzenModel &&
                                 (IsExported ||
                                  FinanzenModulHasFinanzielleAuswirkungen ||
                                  !string.IsNullOrEmpty(
                                      (FinanzenModel as FinanzenModel).Abschluss.ZusammenfassungVorblatt.
                                          Answer) ||
                                  (FinanzenModel as FinanzenModel).BedeckungErlaeuterungen.NichtKumuliertHasValues ||
                                  (FinanzenModel as FinanzenModel).BedeckungErlaeuterungen.KumuliertHasValues);

                return isVisible;
            }
        }

        public bool KeineFinanzielleAuswirkungen
        {
            // This needs Parent to be set and does not depend on HasFinanzenModel.
            get { return Parent.BasisModel.Abschaetzung.HasNoFinanzielleAuswirkungen; }
        }

        public VorblattFinanzen(Guid basisModelGUID, Vorblatt parent)
        {
            Parent = parent;
        }

        public VorblattFinanzen(Guid basisModelGUID, Vorblatt parent, IWfaModuleModel finanzenModel) : this(
            basisModelGUID, parent)
        {
            FinanzenModel = finanzenModel;
        }

        public void UpdateBindings()
        {
            RaisePropertyChanged(() => FinanzenModel);
            RaisePropertyChanged(() => IsExported);
            RaisePropertyChanged(() => IsNotExported);
            RaisePropertyChanged(() => IsVisible);
        }

        /// <summary>
        /// Call this whenever the financial effects change, because UpdateBindings does not raise
        /// this property.
        /// </summary>
        public void UpdateFinanzenModulHasFinanzielleAuswirkungen()
        {
            RaisePropertyChanged(() => FinanzenModulHasFinanzielleAuswirkungen);
        }
    }
}

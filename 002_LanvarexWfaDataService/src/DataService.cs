/*
 * Loads, imports, exports and saves WFA modules kept in XML files, and remembers in
 * LoadedWfaModules which file each open module belongs to, keyed by the module's Guid. Load and
 * the import path first read the file's version element and pass the file through
 * UpdateFileVersion. That method chains embedded XSLT resources until the content matches the
 * program's Version. The result is then scanned for Modul elements, and each is deserialized by
 * the data transformer of the controller registered for its typeid. Save and SaveAs choose the
 * target from that Guid mapping, a dialog or a timestamped backup name, then write a version
 * element and let each model's controller serialize it. Controllers are known only once they have
 * published WfaModuleControllerInitializedEvent, so loading and saving depend on that event having
 * arrived first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.Xsl;

using Lanvarex.Wfa.DataService.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.DataService
{
	/// <summary>
	/// Exported through MEF as IDataService; the container builds it with the parameterless
	/// importing constructor below.
	/// </summary>
	[Export(typeof(IDataService))]
	public class DataService : IDataService
	{
		#region Private Fields

		/// <summary>
		/// Cache behind ClassTypeName, filled on first read and handed to the log calls as the
		/// class name.
		/// </summary>
		private string classTypeName;
		/// <summary>
		/// Cache behind DialogService, resolved from the service locator on first use.
		/// </summary>
		private IDialogService dialogService;
		/// <summary>
		/// Resolved once in the constructor and used for every event this class publishes or
		/// subscribes to.
		/// </summary>
		private IEventAggregator EventAggregator;
		/// <summary>
		/// Cache behind LogService, resolved on first use.
		/// </summary>
		private LogService.LogService logService;

		#endregion

		#region Properties

		/// <summary>
		/// Filled only by WfaModuleControllerInitializedEventHandler; both GetIWfaModuleController
		/// overloads search this list, so a controller must have published its initialization event
		/// before its modules can be loaded or saved.
		/// </summary>
		public List<IWfaModuleController> InitializedIWfaModuleControllers { get; protected set; }

		/// <summary>
		/// Set to false at the start of every UpdateFileVersion call and to true only after an
		/// older file was converted, so it describes only the most recently read file.
		/// </summary>
		public bool LastVorhabenWasUpdated { get; private set; }

		/// <summary>
		/// Key = WFA-Module-GUID, Value = Filename
		/// </summary>
		public Dictionary<Guid, string> LoadedWfaModules { get; set; }

		/// <summary>
		/// The program's file format version; Save writes it into each file, and UpdateFileVersion
		/// converts older files until their version equals its first three or four characters.
		/// </summary>
		public string Version
		{
			get { return Resources.Version; }
		}

		/// <summary>
		/// Uses the runtime type, so a subclass logs under its own name.
		/// </summary>
		private string ClassTypeName
		{
			get
			{
				if (string.IsNullOrEmpty(classTypeName))
				{
					classTypeName = GetType().Name;
				}
				return classTypeName;
			}
		}

		/// <summary>
		/// Used only by UpdateFileVersion; the other methods resolve IDialogService from the
		/// locator at each call.
		/// </summary>
		private IDialogService DialogService
		{
			get
			{
				if (dialogService == null)
				{
					dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
				}
				return dialogService;
			}
		}

		/// <summary>
		/// Resolved on first use so that construction does not depend on the log service being
		/// registered yet.
		/// </summary>
		private LogService.LogService LogService
		{
			get
			{
				if (logService == null)
				{
					logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
				}
				return logService;
			}
		}

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// The service locator must already be set when the container calls this, because the event
		/// aggregator is resolved right away; controllers that published their initialization event
		/// before this subscription are not recorded.
		/// </summary>
		[ImportingConstructor]
		// ReSharper disable once UnusedMember.Global
		public DataService()
		{
			// Starts empty and grows only through the event handler below.
			InitializedIWfaModuleControllers = new List<IWfaModuleController>();

			// Starts empty; entries are added by Load, the import paths and the save paths, and
			// removed by CancelExport and CloseWfaModule.
			LoadedWfaModules = new Dictionary<Guid, string>();

			EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
			EventAggregator.GetEvent<WfaModuleControllerInitializedEvent>().Subscribe(WfaModuleControllerInitializedEventHandler);
		}

		/// <summary>
		/// Appends without a duplicate check; a controller that publishes twice appears twice, and
		/// a lookup by its type id then throws the ambiguity exception.
		/// </summary>
		private void WfaModuleControllerInitializedEventHandler(IWfaModuleController moduleController)
		{
			InitializedIWfaModuleControllers.Add(moduleController);
		}

		#endregion

		#region Import, Load and Save

		/// <summary>
		/// Setzt alle Änderungen am ViewModel der übergebenen View zurück. Nach dem Rückgängigmachen der Export-Operation enthält
		/// die dem ViewModel zugrunde liegende Model-Instanz die Werte der zuletzt geladenen Datei.
		/// 
		/// Liefert null, wenn der Vorgang abgebrochen wird oder die View, das ViewModel, das Model oder der Dateiname fehlen.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="baseModel"></param>
		/// <returns></returns>
		public IWfaModuleModel CancelExport(IWfaModuleView view, IWfaModuleModel baseModel)
		{
			// When the confirmation dialog returns false, null is returned before anything else is
			// checked, and the view and LoadedWfaModules stay untouched.
			if (!ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Resources.ConfirmCancelExportMessage, "Aktion bestätigen", "_Nein", "_Ja"))
			{
				return null;
			}

			if (view == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyExportNotCancelled(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForCancellingExport);
				return null;
			}

			if (!view.HasViewModelAndModel)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.", null);
				NotifyExportNotCancelled(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForCancellingExport);
				return null;
			}

			// A base model without an entry in LoadedWfaModules yields no file name, which the
			// null-or-empty check below reports.
			string fileName;
			LoadedWfaModules.TryGetValue(baseModel.Guid, out fileName);
			if (string.IsNullOrEmpty(fileName))
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Für das WFA-Basis-Modul konnte kein Dateiname ermittelt werden.", null);
				NotifyExportNotCancelled(view.ViewModel.Model.Name, Resources.Notification_NoFileForThisWfaModule);
				return null;
			}
			// Re-reads the base module's file and returns the module there whose type id and
			// export id equal those of the view's current model, so the module in the view is
			// replaced by what that file holds.
			var model = ImportWfaModule(view, fileName);

			if (model != null)
			{
				// Moves the file mapping from the discarded model's Guid to the reloaded one;
				// Dictionary.Add throws if the reloaded Guid is already a key.
				LoadedWfaModules.Add(model.Guid, fileName);
				LoadedWfaModules.Remove(view.ViewModel.Model.Guid);

				// The message names the view's model, that is, the module being replaced.
				EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_WfaModuleExportCancelled, view.ViewModel.Model.Name) });
			}

			return model;
		}

		/// <summary>
		/// Exportiert das in der übergebenen View enthaltene WFA-Modul in eine Datei mit der Endung wf2. Der Speicherort wird im Speichern-Unter-Dialog festgelegt.
		/// 
		/// Liefert false, wenn die View, das ViewModel oder das Model fehlen oder das Speichern nicht erfolgreich war.
		/// 
		/// Existiert die Datei bereits, so wird sie überschrieben.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="loadExportedWfaModule"></param>
		/// <returns></returns>
		public bool ExportWfaModule(IWfaModuleView view, bool loadExportedWfaModule)
		{
			if (view == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyWfaModuleNotExported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForExport);
				return false;
			}

			if (!view.HasViewModelAndModel)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.", null);
				NotifyWfaModuleNotExported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForExport);
				return false;
			}

			// Uses the export branch of SaveAs: the export extension and filter are offered, and
			// after writing the view is not remapped, so LoadedWfaModules still points at the file
			// the module came from.
			var status = SaveAs(new List<IWfaModuleView> { view }, true);
			if (status)
			{
				EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_WfaModuleExported, view.ViewModel.Model.Name) });
			}
			else
			{
				// Also reached when the user cancels the Save-As dialog, because SaveAs returns
				// false then.
				NotifyWfaModuleNotExported(view.ViewModel.Model.Name);
			}
			return status;
		}

		/// <summary>
		/// Ermöglicht das Laden von WFA-Modulen im wf2-Format per Importieren-Dialog.
		/// </summary>
		/// <param name="view"></param>
		/// <param name="baseModel">Muss nicht-null sein, da der Dateiname aus der Liste geladener WFA-Module ermittelt wird.</param>
		/// <returns></returns>
		public IWfaModuleModel ImportWfaModule(IWfaModuleView view, IWfaModuleModel baseModel)
		{
			var filename = "";

			if (view == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyWfaModuleNotImported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForImport);
				return null;
			}

			if (!view.HasViewModelAndModel)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.", null);
				NotifyWfaModuleNotImported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForImport);
				return null;
			}

			string baseFileName;
			// The base module must already be mapped to a file; its Guid is looked up here, and an
			// unmapped Guid ends the import before any dialog opens.
			if (!LoadedWfaModules.TryGetValue(baseModel.Guid, out baseFileName))
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Für das WFA-Basis-Modul konnte kein Dateiname ermittelt werden.", null);
				NotifyWfaModuleNotImported(view.ViewModel.Model.Name, Resources.Notification_NoFileForThisWfaModule);
				return null;
			}

			// Only null counts as cancel here; an empty string goes on to the private overload,
			// which reports that no file was given.
			filename = ServiceLocator.Current.GetInstance<IDialogService>().ShowLoadDialog(Resources.DialogFilter_wf2, Resources.DialogTitle_ImportFile, "");
			if (filename == null)
			{
				LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Der Aufruf von IDialogService.ShowLoadDialog() hat keinen Dateinamen zurückgeliefert.");
				NotifyWfaModuleNotImported(view.ViewModel.Model.Name, Resources.Notification_NoFileSpecified);
				return null;
			}

			var model = ImportWfaModule(view, filename);
			if (model != null)
			{
				// The imported module is mapped to the base module's file, not to the file it was
				// imported from. A later Save therefore writes it into the main file. Add throws
				// if the module's Guid is already mapped.
				LoadedWfaModules.Add(model.Guid, baseFileName);
				EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_WfaModuleImported, view.ViewModel.Model.Name) });
			}

			return model;
		}

		/// <summary>
		/// Reads and converts the file, then looks for the Modul element whose typeid equals the
		/// view model's TypeId and whose exportid parses to the view model's ExportId. It returns
		/// that module as a new model, or null. It does not touch LoadedWfaModules; the public
		/// callers map the result.
		/// </summary>
		private IWfaModuleModel ImportWfaModule(IWfaModuleView view, string filename)
		{
			var typeid = "";
			var outerXml = "";
			string exportid;

			IWfaModuleModel model = null;

			if (view == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyWfaModuleNotImported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForImport);
				return model;
			}

			if (!view.HasViewModelAndModel)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.", null);
				NotifyWfaModuleNotImported(Resources.Notification_UnknownWfaModule, Resources.Notification_NoWfaModuleDataAvailableForImport);
				return model;
			}

			if (string.IsNullOrEmpty(filename))
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "filename ist null oder leer.", null);
				NotifyWfaModuleNotImported(view.ViewModel.Model.Name, Resources.Notification_NoFileSpecified);
				return model;
			}

			XmlDocument doc;

			UIServices.SetBusyState();

			try
			{
				string wfaVersion;

				// get wf2-file version
				using (var reader = XmlReader.Create(filename))
				{
					// Takes the first version element anywhere in the file; Save writes it as the
					// first child of the root, before any module.
					if (!reader.ReadToFollowing("version"))
					{
						LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "In der Datei " + filename + " konnte keine WFA-Version ermittelt werden.");
						NotifyFileNotLoaded(filename, Resources.Notification_NoVersionFound);
						return model;
					}
					wfaVersion = reader.ReadInnerXml();
				}

				// update file version
				doc = UpdateFileVersion(wfaVersion, filename);
				// Null means the user declined the conversion dialog.
				if (doc == null)
				{
					NotifyFileNotUpdated(filename);
					return model;
				}
			}
			catch (Exception e)
			{
				LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Aus der Datei " + filename + " konnte kein passendes WFA-Modul geladen werden. Der aufgetretene Fehler lautet: " + e.Message);
				NotifyFileNotLoaded(filename, Resources.Notification_InvalidVersion);
				return model;
			}

			try
			{
				// The converted document is turned back into text, encoded as ISO-8859-15 and
				// parsed again as a forward-only stream for the module scan.
				using (var reader = XmlReader.Create(new MemoryStream(Encoding.GetEncoding("ISO-8859-15").GetBytes(doc.OuterXml))))
				{
					// The scan does not stop at a match, so if several Modul elements match both
					// ids, the model from the last one is returned.
					while (reader.ReadToFollowing("Modul"))
					{
						reader.ReadToFollowing("Wirkungsdimension");
						// Read moves from the Wirkungsdimension element to the next node, which
						// must be the element carrying typeid and exportid; otherwise
						// MoveToAttribute fails and this Modul is passed over.
						reader.Read();
						if (reader.MoveToAttribute("typeid"))
						{
							typeid = reader.Value;
							// Modules of other types are skipped before any controller lookup, so
							// an unregistered type id elsewhere in the file does not abort the
							// import.
							if (view.ViewModel.Model.TypeId != typeid)
							{
								continue;
							}
							// Throws if no controller, or more than one, is registered for the
							// type id; the outer catch then reports the file as unreadable.
							var controller = GetIWfaModuleController(typeid);

							if (reader.MoveToAttribute("exportid"))
							{
								exportid = reader.Value;
								// Guid.Parse throws FormatException on a malformed exportid, which
								// also ends in the outer catch.
								if (view.ViewModel.Model.ExportId != Guid.Parse(exportid))
								{
									continue;
								}

								// Deserialize data
								// ReSharper disable once PossibleNullReferenceException
								var dataTransformer = (WfaModuleDataTransformer)controller.CreateIWfaModuleDataTransformer();
								// ReadOuterXml must start on the element, not on the exportid
								// attribute, to return the whole module markup; it also moves the
								// reader past that element.
								reader.MoveToElement();

								outerXml = reader.ReadOuterXml();

								// Removes the namespace declaration and its closing bracket, e.g.
								// <m exportid="1" xmlns="ns"> becomes <m exportid="1" >. Because
								// .+ is greedy and stops at line ends, the match runs to the last
								// "> on the first line that has one, and Replace removes every
								// copy of that text.
								var regEx = new Regex("xmlns=\".+\">");
								var captures = regEx.Match(outerXml).Captures;
								if (captures.Count > 0)
								{
									var xmlns = regEx.Match(outerXml).Captures[0].Value;
									outerXml = outerXml.Replace(xmlns, ">");
								}
								else
								{
									// Saving the file via Notepad or Word changes the separation char to a space ' ' instead of a blank/no character.
									// This causes wf2-files to be not readable ("XmlSerializationException") anymore.
									// So here, we correct this problem by replacing each occurence of invalid node <WFA_MODULE exportid with the correct node <modul exportid.
									// If we replaced such a node, we will search for a matching closing node, too.
									regEx = new Regex("<(\\w)* exportid");
									captures = regEx.Match(outerXml).Captures;

									string invalidNodeToken = string.Empty;
									bool replaceClosingTag = false;
									if (captures.Count > 0)
									{
										var invalidExportIdToken = regEx.Match(outerXml).Captures[0].Value;
										invalidNodeToken = invalidExportIdToken.Replace("<", "").Replace(" exportid", "");

										// Elements named AllgemeinerTeil, FinanzielleAuswirkungen,
										// Gleichstellung or Gesamtwirtschaft are kept as they are;
										// any other name found before exportid is renamed to
										// modul.
										if (invalidNodeToken != "AllgemeinerTeil" &&
											invalidNodeToken != "FinanzielleAuswirkungen" &&
											invalidNodeToken != "Gleichstellung" &&
											invalidNodeToken != "Gesamtwirtschaft")
										{
											replaceClosingTag = true;

											// string.Replace renames every occurrence of the
											// matched text, not only the first.
											outerXml = outerXml.Replace(invalidExportIdToken, "<modul exportid");
										}
									}

									if (replaceClosingTag)
									{
										// The token holds only word characters, so it can go into
										// the pattern unescaped; e.g. the token Foo gives </Foo>,
										// and each </Foo> then becomes </modul>.
										regEx = new Regex("</" + invalidNodeToken + ">");
										captures = regEx.Match(outerXml).Captures;

										if (captures.Count > 0)
										{
											var invalidClosingToken = regEx.Match(outerXml).Captures[0].Value;

											outerXml = outerXml.Replace(invalidClosingToken, "</modul>");
										}
									}
								}


								// Deserialization errors also end in the outer catch, which shows
								// the invalid-file dialog.
								XmlModel xmlModel = dataTransformer.Deserialize(outerXml);
								model = dataTransformer.GetIWfaModuleModelFromXmlModel(xmlModel);

								if (model != null)
								{
									// Each model returned from here is marked Unsaved, whatever
									// state the file held.
									model.SaveState = SaveState.Unsaved;
								}
							}
						}
					}
				}

				// Also reached when the file has modules but none matches both ids; the user is
				// told that no matching module was found.
				if (model == null)
				{
					LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Aus der Datei " + filename + " konnte kein passendes WFA-Modul geladen werden.");
					NotifyWfaModuleNotImported(view.ViewModel.Model.Name, Resources.Notification_ModelIsNull);

					ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(string.Format(Resources.NoMatchingWfaModuleFoundInExportFile, filename), "Ok", "Hinweis");
				}
			}
			catch (Exception exception)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Beim Lesen der Datei " + filename + " ist ein Fehler aufgetreten:", exception);
				NotifyWfaModuleNotImported(view.ViewModel.Model.Name, Resources.Notification_ExceptionWasThrown);
				ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(Resources.InvalidFile, "Ok", "Hinweis");
				return model;
			}

			return model;
		}

		/// <summary>
		/// Überprüft, dass alle übergebenen IWfaModuleViews höchstens einer in der Liste geladener WFA-Module referenzierten Datei zugeordnet sind. Wenn das der Fall ist, wird true zurückgeliefert, ansonsten false. Im Parameter filename wird der Dateiname zurückgeliefert, der den Views zugeordnet ist. Wenn die übergebenen Views keine Dateizuordnung haben, ist filename leer.
		/// </summary>
		/// <param name="views"></param>
		/// <param name="filename"></param>
		protected bool CheckViewsHaveSingleSaveLocation(List<IWfaModuleView> views, ref string filename)
		{
			// Distinct file names of the mapped views, in the order first seen.
			var saveLocationTokens = new List<string>();

			// On null or empty input, false is returned before filename is reset, so the caller's
			// value is left as it was passed.
			if (views == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "views ist null.", null);
				return false;
			}

			if (views.Count == 0)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Anzahl der übergebenen Views ist Null.", null);
				return false;
			}

			filename = "";

			// Views without a model or without an entry in LoadedWfaModules are ignored. Example:
			// views mapped to a.wf1, unmapped and a.wf1 give one token, true, and filename a.wf1;
			// views mapped to a.wf1 and b.wf1 give false, and filename holds b.wf1, the last
			// mapped one.
			foreach (var v in views)
			{
				if (v == null || v.ViewModel == null || v.ViewModel.Model == null)
				{
					continue;
				}

				var guid = v.ViewModel.Model.Guid;
				if (!LoadedWfaModules.ContainsKey(guid))
				{
					continue;
				}

				var saveLocationToken = LoadedWfaModules[guid];
				filename = saveLocationToken;


				if (!saveLocationTokens.Contains(saveLocationToken))
				{
					saveLocationTokens.Add(saveLocationToken);
				}
			}

			// If no view is mapped at all, the result is still true and filename stays empty; Save
			// reads that as never saved and opens the Save-As dialog.
			if (saveLocationTokens.Count == 0)
			{
				return true;
			}

			if (saveLocationTokens.Count > 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Überprüft, dass die übergebene Versionsnummer mit der vom Programm verarbeiteten Versionsnummer übereinstimmt. Wenn das nicht der Fall ist wird eine Meldung ausgegeben und der Vergleich mit false zurückgegeben.
		/// </summary>
		/// <param name="version">Versionsnummer in Dateiformat.</param>
		/// <returns></returns>
		// ReSharper disable UnusedMethodReturnValue.Local
		private bool CheckVersion(string version)
		// ReSharper restore UnusedMethodReturnValue.Local
		{
			if (version != Version && Environment.UserDomainName != "BRZG")
			{
				LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Die angegebene Modul-Version kann mit dieser Programmversion nicht bearbeitet werden.");
				ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(string.Format(Resources.InvalidVersion, version, Version).Replace("|", Environment.NewLine), "Ok", "Hinweis");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Ermittelt aus der Menge der geladenen IWfaModuleController die zum mitgegebenen TypeId( z.B. BWFA.NHB) passende Instanz.
		/// </summary>
		/// <param name="typeId">Muss nicht-null und nicht-leer sein.</param>
		protected IWfaModuleController GetIWfaModuleController(string typeId)
		{
			// Deferred query: each Count() and ElementAt runs the filter again over the current
			// list. Exactly one match is required; none throws UnknownTypeIdException, two or more
			// throw AmbigousTypeIdException, each after logging.
			var controllers = InitializedIWfaModuleControllers.Where(module => module.TypeId == typeId);
			if (controllers.Count() < 1)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Für die TypeId " + typeId + " wurde kein Modul-Controller gefunden.", null);
				throw new UnknownTypeIdException(string.Format(Resources.UnknownTypeIdException, typeId));
			}
			if (controllers.Count() > 1)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Für die TypeId " + typeId + " wurde mehr als ein passender Modul-Controller gefunden.", null);
				throw new AmbigousTypeIdException(string.Format(Resources.AmbigousTypeIdException, typeId));
			}
			var controller = controllers.ElementAt(0);
			return controller;
		}

		/// <summary>
		/// Ermittelt aus der Menge der geladenen IWfaModuleController die zum mitgegebenen IWfaModuleModel passende Instanz. Beim Vergleich wird der Datentyp des IWfaModuleModels verwendet.
		/// </summary>
		/// <param name="model">Muss nicht-null sein.</param>
		/// <returns></returns>
		protected IWfaModuleController GetIWfaModuleController(IWfaModuleModel model)
		{
			// Compares the model's exact runtime type with each controller's declared model type,
			// so a subclass of that type finds no controller; if several controllers declare the
			// same type, the first in the list wins.
			IWfaModuleController controller = InitializedIWfaModuleControllers.FirstOrDefault(item => item.GetIWfaModuleModelType() == model.GetType());
			if (controller != null)
			{
				return controller;
			}

			LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der Modul-Controller für das Modul des Typs " + model.GetType().Name + " wurde nicht gefunden.", null);
			throw new WfaModuleControllerNotLoadedException(string.Format(Resources.WfaModuleControllerNotFoundException, model.GetType().Name));
		}

		/// <summary>
		/// Names of all embedded .xsl resources of this assembly; the version conversion picks
		/// stylesheets from this list by name fragment.
		/// </summary>
		private List<string> GetXslFiles()
		{
			var currentAssembly = Assembly.GetExecutingAssembly();
			var resources = currentAssembly.GetManifestResourceNames();
			return resources.Where(file => file.EndsWith(".xsl")).ToList();
		}

		/// <summary>
		/// Ermöglicht das Laden von WFA-Modulen im wf1- und wf2-Format. 
		/// 
		/// Das Laden aus einer Datei kann auch nur einzelne WFA-Module zurück liefern. Wenn eines der WFA-Module in der Datei nicht geladen werden kann, wird es in der zurückgeliefterten Instanz von List(IWfaModuleModel) nicht enthalten sein.
		/// </summary>
		/// <returns></returns>
		public List<IWfaModuleModel> Load()
		{
			var filename = "";

			// A null or empty name from the dialog counts as cancel and yields an empty list, the
			// same value a failed or repeated load returns.
			filename = ServiceLocator.Current.GetInstance<IDialogService>().ShowLoadDialog(Resources.DialogFilter_wfaFiles, Resources.DialogTitle_OpenFile, "");
			if (string.IsNullOrEmpty(filename))
			{
				LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Der Ladevorgang wurde abgebrochen.");
				return new List<IWfaModuleModel>();
			}

			UIServices.SetBusyState();

			return Load(filename);
		}

		/// <summary>
		/// Lädt alle WFA-Module aus der angegebenen Datei.
		/// </summary>
		/// <param name="saveLocationToken">Filename, etc. pp.</param>
		/// <returns></returns>
		public List<IWfaModuleModel> Load(string saveLocationToken)
		{
			var models = new List<IWfaModuleModel>();
			// True only while the first Modul element is handled. The first module keeps the
			// export id from its own data; later modules take it from the attribute and become
			// read-only.
			bool isFirstElement = true;

			// Changes the process-wide current directory, so relative names, such as the
			// timestamped backup names the save paths create, resolve against the application base
			// directory afterwards.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

			if (string.IsNullOrEmpty(saveLocationToken))
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "filename ist null oder leer.", null);
				NotifyFileNotLoaded(Resources.Notification_EmptyFilename);
				return models;
			}

			// A file that is already open is not read again. The first module mapped to it is made
			// active through ActiveIWfaModuleModelChangedEvent, and an empty list is returned.
			var fileWasLoadedBefore = LoadedWfaModules.ContainsValue(saveLocationToken);
			if (fileWasLoadedBefore)
			{
				EventAggregator.GetEvent<ActiveIWfaModuleModelChangedEvent>().Publish(LoadedWfaModules.First(item => item.Value == saveLocationToken).Key);
				return models;
			}

			UIServices.SetBusyState();
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_FileLoading, saveLocationToken) });
			// Pushes an empty delegate through the dispatcher at Background priority; the call
			// returns only after pending work of higher priority, such as drawing the notification
			// just published, has run, before the load below blocks the UI thread.
			if (Application.Current != null) Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate { }));

			var version = "";
			XmlDocument doc;
			try
			{
				// get wf2-file version
				using (var reader = XmlReader.Create(saveLocationToken))
				{
					if (!reader.ReadToFollowing("version"))
					{
						LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "In der Datei " + saveLocationToken + " konnte keine WFA-Version ermittelt werden.");
						NotifyFileNotLoaded(saveLocationToken, Resources.Notification_NoVersionFound);
						return new List<IWfaModuleModel>();
					}
					version = reader.ReadInnerXml();
				}

				// update file version
				doc = UpdateFileVersion(version, saveLocationToken);
				// Null means the user declined converting an older file.
				if (doc == null)
				{
					NotifyFileNotUpdated(saveLocationToken);
					return models;
				}
			}
			catch (Exception e)
			{
				LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Aus der Datei " + saveLocationToken + " konnte kein passendes WFA-Modul geladen werden. Der aufgetretene Fehler lautet: " + e.Message);
				NotifyFileNotLoaded(saveLocationToken, Resources.Notification_InvalidVersion);
				return new List<IWfaModuleModel>();
			}
			try
			{

				// Same re-encoding of the converted document as in the import path.
				using (var reader = XmlReader.Create(new MemoryStream(Encoding.GetEncoding("ISO-8859-15").GetBytes(doc.OuterXml))))
				{
					string typeid;

					// Moves to the first Modul element; each pass of the loop then handles one
					// module until the reader reaches the end or a pass finds no typeid attribute.
					reader.ReadToFollowing("Modul");
					do
					{
						// From the second pass on, this goes straight to the next
						// Wirkungsdimension, because ReadOuterXml has already consumed the
						// previous module element.
						reader.ReadToFollowing("Wirkungsdimension");
						reader.Read();
						if (reader.MoveToAttribute("typeid"))
						{
							typeid = reader.Value;
							// Unlike the import path, every type id is looked up, so one module
							// without exactly one registered controller throws and the whole file
							// yields an empty list.
							var controller = GetIWfaModuleController(typeid);

							// A module element without exportid is left out but still clears
							// isFirstElement.
							if (reader.MoveToAttribute("exportid"))
							{
								var exportid = reader.Value;

								// Deserialize data
								// ReSharper disable once PossibleNullReferenceException
								var dataTransformer = (WfaModuleDataTransformer)controller.CreateIWfaModuleDataTransformer();
								reader.MoveToElement();

								var outerXml = reader.ReadOuterXml();

								var regEx = new Regex("xmlns=\".+\">");
								var captures = regEx.Match(outerXml).Captures;
								if (captures.Count > 0)
								{
									var xmlns = regEx.Match(outerXml).Captures[0].Value;
									outerXml = outerXml.Replace(xmlns, ">");
								}
								else
								{
									// Saving the file via Notepad or Word changes the separation char to a space ' ' instead of a blank/no character.
									// This causes wf2-files to be not readable ("XmlSerializationException") anymore.
									// So here, we correct this problem by replacing each occurence of invalid node <WFA_MODULE exportid with the correct node <modul exportid.
									// If we replaced such a node, we will search for a matching closing node, too.
									regEx = new Regex("<(\\w)* exportid");
									captures = regEx.Match(outerXml).Captures;

									string invalidNodeToken = string.Empty;
									bool replaceClosingTag = false;
									if (captures.Count > 0)
									{
										var invalidExportIdToken = regEx.Match(outerXml).Captures[0].Value;
										invalidNodeToken = invalidExportIdToken.Replace("<", "").Replace(" exportid", "");

										if (invalidNodeToken != "AllgemeinerTeil" &&
											invalidNodeToken != "FinanzielleAuswirkungen" &&
											invalidNodeToken != "Gleichstellung" &&
											invalidNodeToken != "Gesamtwirtschaft")
										{
											replaceClosingTag = true;

											outerXml = outerXml.Replace(invalidExportIdToken, "<modul exportid");
										}
									}

									if (replaceClosingTag)
									{
										regEx = new Regex("</" + invalidNodeToken + ">");
										captures = regEx.Match(outerXml).Captures;

										if (captures.Count > 0)
										{
											var invalidClosingToken = regEx.Match(outerXml).Captures[0].Value;

											outerXml = outerXml.Replace(invalidClosingToken, "</modul>");
										}
									}
								}

								// Spaced hyphens in the module markup become spaced en dashes
								// before deserialization; this happens when loading only, not when
								// importing.
								outerXml = outerXml.Replace(" - ", " – ");

								XmlModel xmlModel = dataTransformer.Deserialize(outerXml);
								IWfaModuleModel model = dataTransformer.GetIWfaModuleModelFromXmlModel(xmlModel);

								if (model != null)
								{
									model.SaveState = SaveState.Unsaved;
									// Example: a file with a main module followed by two exported
									// modules yields three models. The first keeps its
									// deserialized ExportId and stays editable. Each later one
									// whose exportid text differs from default(Guid).ToString()
									// gets that Guid and IsReadOnly set to true.
									if (!isFirstElement && exportid != default(Guid).ToString())
									{
										model.ExportId = Guid.Parse(exportid);
										model.IsReadOnly = true;
									}
									models.Add(model);
								}
								else
								{
									// A module the transformer cannot build is left out of the
									// result, while the rest of the file still loads.
									LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Das Model mit der TypeId " + typeid + " konnte nicht geladen werden.", null);
									NotifyFileNotLoaded(saveLocationToken, Resources.Notification_ModelIsNull);
								}
							}

						}
						else
						{
							// A pass without a typeid attribute ends the scan, even if more
							// modules follow.
							break;
						}

						isFirstElement = false;
					}
					while (!reader.EOF);
				}
			}
			catch (Exception exception)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Beim Lesen der Datei " + saveLocationToken + " ist ein Fehler aufgetreten:", exception);
				NotifyFileNotLoaded(saveLocationToken, Resources.Notification_ExceptionWasThrown);
				ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(Resources.InvalidFile, "Ok", "Hinweis");
				return new List<IWfaModuleModel>();
			}
			// Mapping happens only after the whole file was read without exception, so a failed
			// load leaves LoadedWfaModules unchanged; Add throws if a returned Guid is already a
			// key, and that exception is not caught here.
			foreach (var m in models)
			{
				LoadedWfaModules.Add(m.Guid, saveLocationToken);
			}

			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_FileLoaded, saveLocationToken) });

			return models;
		}

		/// <summary>
		/// Versucht das XmlDocument aus der durch den Dateinamen referenzierten Quelle zu laden.
		/// Wenn die referenzierte Quelle kein valides XML enthält, wird eine Meldung ausgegeben und ein leeres XmlDocument zurückgeliefert.
		/// </summary>
		/// <param name="fileName"></param>
		public XmlDocument LoadXmlFile(string fileName)
		{
			// Never returns null: a missing file or unparsable content gives an empty document,
			// and failures are only reported as notifications.
			var doc = new XmlDocument();
			// With XmlResolver set to null, external DTDs and entities are not fetched while
			// parsing.
			doc.XmlResolver = null;
			var html = "";

			if (File.Exists(fileName))
			{
				try
				{
					// If reading fails, html stays empty, so the parse below also fails and both
					// notifications are published.
					html = File.ReadAllText(fileName);
				}
				catch (Exception)
				{
					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Datei mit dem Namen '" + fileName + "' konnte nicht geladen werden.", null);
					NotifyFileNotLoaded(fileName);
				}

				try
				{
					// The file name serves only as the base URI; the content comes from the string
					// read above.
					doc.Load(new XmlTextReader(fileName, new StringReader(html)) { XmlResolver = null });
				}
				catch (Exception)
				{
					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der Inhalt der Datei '" + fileName + "' stellt kein valides XML-Dokument dar.", null);
					NotifyFileContentIsNotXml(fileName);
				}
			}

			return doc;
		}

		/// <summary>
		/// Erstellt ein Mapping aller mitgegebenen IWfaModuleViews auf den angegebenen Speicherort-Token. Der Speicherort-Token lässt sich aus WFA-Sicht aber nicht nur als physikalischer Speicherort einer Datei, sondern auch als logischer Verweis auf einen Ort an einem anderen Datenträger interpretieren.
		/// </summary>
		/// <param name="views"></param>
		/// <param name="saveLocationToken"></param>
		private void MapViewsToSaveLocation(List<IWfaModuleView> views, string saveLocationToken)
		{
			// Insert or update: each view with a model ends up mapped to the token, replacing any
			// earlier file, while views without a model are ignored.
			foreach (var view in views.Where(view => view != null && view.ViewModel != null && view.ViewModel.Model != null))
			{
				var guid = view.ViewModel.Model.Guid;
				if (LoadedWfaModules.ContainsKey(guid))
				{
					LoadedWfaModules[guid] = saveLocationToken;
					continue;
				}
				LoadedWfaModules.Add(guid, saveLocationToken);
			}
		}

		/// <summary>
		/// A public Save-As is never an export, but the extension still switches to the export one
		/// for a single view whose model has a non-default ExportId.
		/// </summary>
		public bool SaveAs(List<IWfaModuleView> views)
		{
			return SaveAs(views, false);
		}

		/// <summary>
		/// Speichert die übergebenen Views unter einem neuen Dateinamen, der über den Speichern-Unter Dialog festgelegt wird. War die Operation erfolgreich, so wird true zurückgeliefert, ansonsten false. Sind die übergebenen Views verschiedenen Dateien zugeordnet, wird für alle übergebenen Views eine Sicherheitsbackup-Datei erstellt.
		/// </summary>
		/// <param name="views"></param>
		/// <param name="isExport"></param>
		private bool SaveAs(List<IWfaModuleView> views, bool isExport)
		{
			var saveLocationToken = "";
			string fileExtension;

			// An export always uses the export extension. Otherwise a single view whose model
			// carries an ExportId other than default(Guid) gets it too, and every other case,
			// including several views, uses the main-file extension. The dialog filter then
			// follows from the chosen extension.
			if (isExport)
			{
				fileExtension = Resources.ExportdateiExtension;
			}
			else
			{
				if (views != null && views.Count == 1 && views[0].ViewModel.Model.ExportId != default(Guid))
				{
					fileExtension = Resources.ExportdateiExtension;
				}
				else
				{
					fileExtension = Resources.HauptdateiExtension;
				}
			}


			string dialogFilter;

			if (fileExtension == Resources.ExportdateiExtension)
			{
				dialogFilter = Resources.DialogFilter_wf2;
			}
			else
			{
				dialogFilter = Resources.DialogFilter_wf1;
			}

			if (views == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyFileNotSaved(Resources.Notification_UnknownFilename, Resources.Notification_NothingToSave);
				return false;
			}

			if (views.Count == 0)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Anzahl der übergebenen Views ist Null.", null);
				NotifyFileNotSaved(Resources.Notification_UnknownFilename, Resources.Notification_NothingToSave);
				return false;
			}

			// The dialog is shown only when the views share one file or none; views spread over
			// several files are written straight to a timestamped backup.
			if (CheckViewsHaveSingleSaveLocation(views, ref saveLocationToken))
			{
				// default-Filebase in SaveAsFileDialog automatically created upon launch
				var documentName = string.Empty;
				var firstView = views.First();
				if (firstView != null && firstView.HasViewModelAndModel)
				{
					IWfaModuleModel model = firstView.ViewModel.Model;
					if (model != null)
					{
						// The suggested name comes from the first view's answer to the
						// Vorhabensbezeichnung question: its first three runs of letters, digits,
						// umlauts or ß, joined by spaces. Example: "  Neues Gesetz, zur Änderung "
						// gives "Neues Gesetz zur ", trimmed to "Neues Gesetz zur" for the dialog.
						var questionnaireEntry = model.Data.GetQuestion("Vorhabensbezeichnung");
						if (questionnaireEntry != null)
						{
							var expression = new Regex("[a-zA-Z0-9äöüÄÖÜß]+");
							var matches = expression.Matches(questionnaireEntry.Value.Trim());
							int matchCount = 0;
							foreach (Match match in matches)
							{
								matchCount++;
								documentName += match.Value + " ";
								if (matchCount == 3)
								{
									break;
								}
							}
						}

						// Without such words, the module's displayed name without slashes is
						// suggested, because a slash would be taken as a path separator.
						if (string.IsNullOrEmpty(documentName))
							documentName = firstView.ViewModel.DisplayedModuleName.Replace("/", "");
					}
				}

				var saveFileName = ServiceLocator.Current.GetInstance<IDialogService>().ShowSaveAsDialog(fileExtension, documentName.TrimEnd(), dialogFilter, Resources.DialogTitle_SaveAsFile, true, "", true);

				// Null means the user cancelled; no notification is published in that case.
				if (saveFileName == null)
				{
					LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Der Aufruf von IDialogService.ShowSaveAsDialog() hat keinen Dateinamen zurückgeliefert.");
					return false;
				}

				var writeSuccessful = Save(views, saveFileName);
				// An export leaves the mapping unchanged, so a later Save of the module still
				// writes to its original file.
				if (writeSuccessful && !isExport)
				{
					// Map each view to saveFileName
					MapViewsToSaveLocation(views, saveFileName);

					// Only publish event if save location changes
					if (saveLocationToken != saveFileName)
					{
						// Lists each passed view with the new file name for
						// SaveLocationChangedEvent subscribers.
						var dictNotify = new Dictionary<IWfaModuleView, string>();
						foreach (var v in views)
						{
							dictNotify.Add(v, saveFileName);
						}
						if (dictNotify.Count > 0)
						{
							EventAggregator.GetEvent<SaveLocationChangedEvent>().Publish(dictNotify);
						}
					}
				}

				return writeSuccessful;
			} // if
			else
			{
				// Create backup for future save operations if not exported
				var saveFilenameBackup = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + Resources.AmbiguousSaveLocationExceptionFilenameEnd + Resources.HauptdateiExtension;
				bool writeSuccessful = Save(views, saveFilenameBackup);

				if (writeSuccessful)
				{
					// After a successful backup every view maps to it, so the next Save finds a
					// single location and writes there without asking.
					MapViewsToSaveLocation(views, saveFilenameBackup);

					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die angegebenen WFA-Module befinden sich nicht in derselben Datei und wurden in der Datei " + saveFilenameBackup + " gespeichert.", null);
					ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(string.Format(Resources.AmbiguousSaveLocationException, saveFilenameBackup), "Ok", "Hinweis");
				}
				else
				{
					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Es konnte keine Sicherheitskopie angelegt werden.", null);
					ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(Resources.FileBackupCouldNotBeSaved, "Ok", "Hinweis");
				}

				return writeSuccessful;
			}
		}

		/// <summary>
		/// Speichert das WFA-Modul das mit der IWfaModuleView verknüpft ist in der Datei die in der Liste geladener WFA-Module mit der View assoziiert ist. Ist kein Dateiname mit der View assoziiert, wird der Speichern-Unter-Dialog angezeigt. War die Operation erfolgreich, so wird true zurückgeliefert, ansonsten false.
		/// </summary>
		/// <param name="views"></param>
		public bool Save(List<IWfaModuleView> views)
		{
			var saveLocationToken = "";
			if (views == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyFileNotSaved(Resources.Notification_UnknownFilename, Resources.Notification_NothingToSave);
				return false;
			}

			if (views.Count == 0)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Anzahl der übergebenen Views ist Null.", null);
				NotifyFileNotSaved(Resources.Notification_UnknownFilename, Resources.Notification_NothingToSave);
				return false;
			}

			if (CheckViewsHaveSingleSaveLocation(views, ref saveLocationToken))
			{
				// An empty token means no view is mapped to a file yet, so the user is asked for
				// one through Save-As.
				if (saveLocationToken == "")
				{
					return SaveAs(views);
				}
				else
				{
					bool writeSuccessful = Save(views, saveLocationToken);
					if (writeSuccessful)
					{
						// Remapping also ties views that were not mapped yet to this file, so they
						// are saved there next time as well.
						MapViewsToSaveLocation(views, saveLocationToken);
					}
					return writeSuccessful;
				}
			}
			else
			{
				// Create backup for future save operations if not exported
				saveLocationToken = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + Resources.AmbiguousSaveLocationExceptionFilenameEnd + Resources.HauptdateiExtension;
				var writeSuccessful = Save(views, saveLocationToken);
				if (writeSuccessful)
				{
					MapViewsToSaveLocation(views, saveLocationToken);

					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die angegebenen WFA-Module befinden sich nicht in derselben Datei und wurden in der Datei" + saveLocationToken + " gespeichert.", null);
					ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(string.Format(Resources.AmbiguousSaveLocationException, saveLocationToken), "Ok", "Hinweis");
				}
				else
				{
					LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Es konnte keine Sicherheitskopie angelegt werden.", null);
					ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(Resources.FileBackupCouldNotBeSaved, "Ok", "Hinweis");
				}
				return writeSuccessful;
			}
		}

		private bool Save(List<IWfaModuleView> views, string saveLocationToken)
		{
			if (string.IsNullOrEmpty(saveLocationToken))
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "saveLocationToken ist null oder leer.", null);
				NotifyFileNotSaved(Resources.Notification_EmptyFilename);
				return false;
			}

			if (views == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				NotifyFileNotSaved(saveLocationToken, Resources.Notification_NothingToSave);
				return false;
			}

			if (views.Count == 0)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Anzahl der übergebenen Views ist Null.", null);
				NotifyFileNotSaved(saveLocationToken, Resources.Notification_NothingToSave);
				return false;
			}

			// Same notification and dispatcher pass as in Load, so the message is shown before the
			// blocking write.
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_FileSaving, saveLocationToken) });
			if (Application.Current != null) Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate { }));

			UIServices.SetBusyState();

			try
			{
				var settings = new XmlWriterSettings();
				settings.Encoding = Encoding.UTF8;

				// XmlWriter.Create creates or overwrites the file as soon as the writer opens,
				// before any module is serialized. The layout is a wf1 root holding a version
				// element and then one element per module, which is what Load reads back.
				using (var writer = XmlWriter.Create(saveLocationToken, settings))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("wf1");
					writer.WriteElementString("version", Version);

					foreach (var view in views)
					{
						if (view == null || view.ViewModel == null || view.ViewModel.Model == null)
						{
							continue;
						}

						// Views whose IsVisible returns false are not written.
						if (!view.IsVisible())
						{
							continue;
						}

						var model = view.ViewModel.Model;
						// Each model is prepared, then serialized by the transformer of the
						// controller registered for its exact runtime type; a missing controller
						// throws into the catch below, and the save reports failure.
						model.PrepareForSave();
						IWfaModuleController controller = GetIWfaModuleController(model);
						// ReSharper disable once PossibleNullReferenceException
						var dataTransformer = (WfaModuleDataTransformer)controller.CreateIWfaModuleDataTransformer();
						dataTransformer.Serialize(model, writer);
					}
				}
			}
			catch (Exception exception)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Beim Speichern der Datei " + saveLocationToken + " ist ein Fehler aufgetreten:", exception);
				NotifyFileNotSaved(saveLocationToken, Resources.Notification_ExceptionWasThrown);
				return false;
			}

			// Published only after the writer was closed without exception.
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Message = string.Format(Resources.Notification_FileSaved, saveLocationToken) });

			return true;
		}

		#endregion

		#region Misc

		/// <summary>
		/// Entfernt das WFA-Modul, des mit der übergebenen View verknüpften Models, aus der Liste geladener WFA-Module. Wenn das WFA-Modul in keiner Datei enthalten war, wird keine Änderung an der Liste vorgenommen.
		/// </summary>
		/// <param name="view"></param>
		public void CloseWfaModule(IWfaModuleView view)
		{
			if (view == null)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "view ist null.", null);
				return;
			}

			if (!view.HasViewModelAndModel)
			{
				LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.", null);
				return;
			}

			// Only the mapping is removed; the file name is read for the notification before the
			// entry disappears.
			if (LoadedWfaModules.Keys.Contains(view.ViewModel.Model.Guid))
			{
				NotifyFileClosed(LoadedWfaModules[view.ViewModel.Model.Guid]);
				LoadedWfaModules.Remove(view.ViewModel.Model.Guid);
			}
		}

		/// <summary>
		/// Each Notify helper publishes one NotificationEvent in the FileOperation category, with a
		/// resource text formatted from its arguments; all of them except NotifyFileClosed mark it
		/// as an error.
		/// </summary>
		private void NotifyExportNotCancelled(string moduleName, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_ExportNotCancelled, moduleName, optionalMessage) });
		}

		private void NotifyFileClosed(string loadLocationToken)
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Information, Message = string.Format(Resources.Notification_FileClosed, loadLocationToken) });
		}

		private void NotifyFileContentIsNotXml(string loadLocationToken, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_FileContentIsNotXml, loadLocationToken, optionalMessage) });
		}

		private void NotifyFileNotLoaded(string loadLocationToken, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_FileNotLoaded, loadLocationToken, optionalMessage) });
		}

		private void NotifyFileNotSaved(string saveLocationToken, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_FileNotSaved, saveLocationToken, optionalMessage) });
		}

		/// <summary>
		/// Uses the UpdateVersionFail text; the read paths call it when UpdateFileVersion returns
		/// null.
		/// </summary>
		private void NotifyFileNotUpdated(string loadLocationToken)
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.UpdateVersionFail, loadLocationToken) });
		}

		private void NotifyWfaModuleNotExported(string moduleName, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_WfaModuleNotExported, moduleName, optionalMessage) });
		}

		private void NotifyWfaModuleNotImported(string moduleName, string optionalMessage = "")
		{
			EventAggregator.GetEvent<NotificationEvent>().Publish(new Notification { Category = NotificationCategory.FileOperation, Type = NotificationType.Error, Message = string.Format(Resources.Notification_WfaModuleNotImported, moduleName, optionalMessage) });
		}

		/// <summary>
		/// Returns the file's content converted to the program's version as an XmlDocument, or null
		/// if the user declines the conversion; transformation errors reach the caller.
		/// </summary>
		private XmlDocument UpdateFileVersion(string version, string saveLocationToken)
		{
			// Versions are compared on their first three or four characters: a three-character
			// value is kept whole, a longer one is cut to four. Example: "5.3" stays "5.3", while
			// "5.12.0" becomes "5.12".
			var fileVersion = version.Length == 3 ? version.Substring(0, 3) : version.Substring(0, 4);
			var wfaVersion = Resources.Version.Length == 3 ? Resources.Version.Substring(0, 3) : Resources.Version.Substring(0, 4);

			// ReSharper disable once RedundantAssignment
			var doc = new XmlDocument();
			var xslFilename = "";

			// Reset before any work, so a declined or failed conversion leaves it false.
			LastVorhabenWasUpdated = false;

			// Transformation up-to-date
			if (fileVersion == wfaVersion)
			{
				// Same version: the file still runs through the version_self.xsl resource, without
				// asking the user, and LastVorhabenWasUpdated stays false.
				using (var reader = XmlReader.Create(saveLocationToken))
				{
					var transform = new XslCompiledTransform();
					var resources = GetXslFiles();

					// Single throws unless exactly one embedded resource name contains the
					// fragment.
					xslFilename = resources.Single(file => file.Contains("version_self.xsl"));

					var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(xslFilename));
					transform.Load(xslReader);

					// The transform writes into memory, and the bytes are decoded with the
					// encoding the stylesheet declares before they are parsed again.
					using (var memoryStream = new MemoryStream())
					{
						using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
						{
							transform.Transform(reader, writer);
						}

						var resultBytes = memoryStream.ToArray();
						var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

						doc = new XmlDocument();
						doc.LoadXml(resultString);
					}
				}
				return doc;
			}


			var xsltNeedsToRun = false;

			// Check for old wfa-file-format
			if (fileVersion != wfaVersion)
			{
				try
				{
					// ReSharper disable once RedundantArgumentDefaultValue
					if (!DialogService.ShowYesNoDialog(Resources.UpdateVersion, Resources.UpdateVersionWindowTitle, "_Nein", "_Ja"))
					{
						return null;
					}

					// For the listed versions, the BeforeScriptVersion_4_2_Onwards.xsl
					// pre-transform runs on the file first, and the version step then runs on its
					// output. For any other version the step runs on the file directly, and the
					// pre-transform is left to the first pass of the loop below.
					if (fileVersion == "4.2" ||
						fileVersion == "4.3" ||
						fileVersion == "4.4" ||
						fileVersion == "4.5" ||
						fileVersion == "4.6" ||
						fileVersion == "4.7" ||
						fileVersion == "4.8" ||
						fileVersion == "4.9" ||
						fileVersion == "5.0" ||
						fileVersion == "5.1" ||
						fileVersion == "5.2" ||
						fileVersion == "5.3" ||
						fileVersion == "5.4" ||
						fileVersion == "5.5" ||
						fileVersion == "5.6" ||
						fileVersion == "5.7" ||
						fileVersion == "5.8" ||
						fileVersion == "5.9" ||
						fileVersion == "5.10" ||
						fileVersion == "5.11" ||
						fileVersion == "5.12" ||
						fileVersion == "6.0")
					{
						doc = BeforeVersionUpdate(fileVersion, saveLocationToken);
						xsltNeedsToRun = true;

						// Reads from the pre-transformed document in memory rather than from the
						// file.
						using (var reader = new XmlNodeReader(doc))
						{
							var transform = new XslCompiledTransform();
							var resources = GetXslFiles();

							// Steps are found by the fragment version_<from>-version_ with dots
							// turned into underscores; e.g. file version 5.11 looks for a name
							// containing version_5_11-version_.
							xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

							var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(xslFilename));
							// TrustedXslt enables the document() function and embedded scripts in
							// the stylesheet, and the URL resolver lets it load referenced
							// resources.
							transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

							using (var memoryStream = new MemoryStream())
							{
								using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
								{
									transform.Transform(reader, writer);
								}

								var resultBytes = memoryStream.ToArray();
								// Each step ends in a fresh XmlDocument, so the next step reads a
								// clean tree.
								var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

								doc = new XmlDocument();
								doc.LoadXml(resultString);
							}
						}
					}
					else
					{
						using (var reader = XmlReader.Create(saveLocationToken))
						{
							var transform = new XslCompiledTransform();
							var resources = GetXslFiles();

							xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

							var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(xslFilename));

							transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

							using (var memoryStream = new MemoryStream())
							{
								using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
								{
									transform.Transform(reader, writer);
								}

								var resultBytes = memoryStream.ToArray();
								var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

								doc = new XmlDocument();
								doc.LoadXml(resultString);
							}
						}
					}
					// Set only after the first step succeeded; an exception skips it.
					LastVorhabenWasUpdated = true;
				}
				catch (Exception exception)
				{
					throw exception;
				}
			}

			// Perform iterative XSLT-Transformation steps for files, update version number to newer WFA-version

			fileVersion = fileVersion = xslFilename.Replace("Lanvarex.Wfa.DataService.Transformation.", "")
				.Replace(".xsl", "")
				.Replace("version_", "")
				.Replace(fileVersion.Replace(".", "_")
				+ "-", "");

			// The version reached is read back from the last resource name. Example: after the
			// step version_5_11-version_5_12.xsl ran on a 5.11 file, removing the transformation
			// namespace prefix, .xsl, every version_ and 5_11- leaves 5_12. Compared as 5.12, this
			// ends the loop if it equals the program version and otherwise selects the next step.
			while (fileVersion.Replace("_", ".") != wfaVersion)
			{
				try
				{
					// The flag is false here only on the first pass for versions outside the list,
					// so the pre-transform runs at most once per conversion, and never if a single
					// step already reached the target.
					if (!xsltNeedsToRun)
					{
						doc = BeforeVersionUpdate(fileVersion, doc);
						xsltNeedsToRun = true;

						using (var reader = new XmlNodeReader(doc))
						{
							var transform = new XslCompiledTransform();
							var resources = GetXslFiles();

							xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

							var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(xslFilename));

							transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

							using (var memoryStream = new MemoryStream())
							{
								using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
								{
									transform.Transform(reader, writer);
								}

								var resultBytes = memoryStream.ToArray();
								var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

								doc = new XmlDocument();
								doc.LoadXml(resultString);
							}
						}
					}
					else
					{
						using (var reader = new XmlNodeReader(doc))
						{
							var transform = new XslCompiledTransform();
							var resources = GetXslFiles();

							xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

							var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(xslFilename));

							transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

							using (var memoryStream = new MemoryStream())
							{
								using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
								{
									transform.Transform(reader, writer);
								}

								var resultBytes = memoryStream.ToArray();
								var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

								doc = new XmlDocument();
								doc.LoadXml(resultString);
							}
						}
					}
					// Re-derives the version reached from the step just applied; if no resource
					// leads further, Single throws on the next pass and the conversion fails.
					fileVersion = xslFilename.Replace("Lanvarex.Wfa.DataService.Transformation.", "")
						.Replace(".xsl", "")
						.Replace("version_", "")
						.Replace(fileVersion.Replace(".", "_")
						+ "-", "");
				}
				catch (Exception exception)
				{
					throw exception;
				}
			}
			return doc;
		}

		/// <summary>
		/// Applies the embedded BeforeScriptVersion_4_2_Onwards.xsl to a document already held in
		/// memory and returns the result as a new XmlDocument.
		/// </summary>
		private XmlDocument BeforeVersionUpdate(string fileVersion, XmlDocument inputDocument)
		{
			XmlDocument doc;
			using (var reader = new XmlNodeReader(inputDocument))
			{
				var transform = new XslCompiledTransform();
				var resources = GetXslFiles();

				var xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

				// ReSharper disable StringLiteralTypo
				var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("Lanvarex.Wfa.DataService.Transformation.BeforeScriptVersion_4_2_Onwards.xsl"));
				// ReSharper restore StringLiteralTypo

				transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

				// Same in-memory transform, decode and re-parse sequence as the version steps use.
				using (var memoryStream = new MemoryStream())
				{
					using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
					{
						transform.Transform(reader, writer);
					}

					var resultBytes = memoryStream.ToArray();
					var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

					doc = new XmlDocument();
					doc.LoadXml(resultString);
				}
			}
			return doc;
		}

		/// <summary>
		/// Returns a XmlDocument that is result of the referenced input document transformed by XSLT "BeforeScriptVersion_4_2_Onwards.xsl".
		/// </summary>
		/// <param name="fileVersion"></param>
		/// <param name="saveLocationToken"></param>
		private XmlDocument BeforeVersionUpdate(string fileVersion, string saveLocationToken)
		{
			XmlDocument doc;
			// Reads the source straight from the file, unlike the overload above, which reads from
			// a document in memory.
			using (var reader = XmlReader.Create(saveLocationToken))
			{
				var transform = new XslCompiledTransform();
				var resources = GetXslFiles();

				var xslFilename = resources.Single(file => file.Contains("version_" + fileVersion.Replace('.', '_') + "-version_"));

				// ReSharper disable StringLiteralTypo
				var xslReader = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("Lanvarex.Wfa.DataService.Transformation.BeforeScriptVersion_4_2_Onwards.xsl"));
				// ReSharper restore StringLiteralTypo

				transform.Load(xslReader, XsltSettings.TrustedXslt, new XmlUrlResolver());

				using (var memoryStream = new MemoryStream())
				{
					using (var writer = XmlWriter.Create(memoryStream, transform.OutputSettings))
					{
						transform.Transform(reader, writer);
					}

					var resultBytes = memoryStream.ToArray();
					var resultString = transform.OutputSettings.Encoding.GetString(resultBytes);

					doc = new XmlDocument();
					doc.LoadXml(resultString);
				}
			}
			return doc;
		}

		#endregion
	}
}

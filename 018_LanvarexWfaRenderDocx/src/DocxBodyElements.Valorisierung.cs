/*
 * Collapses a DataTable of row groups keyed by an integer in column 0, so that a group whose cell
 * text repeats the group just before it shrinks to one labelled row. Valorisierung builds a text
 * signature per group, keeps the keys whose signature differs from the previous group's, then
 * edits the table in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lanvarex.Wfa.DataStructures;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Font = DocumentFormat.OpenXml.Wordprocessing.Font;

namespace Lanvarex.Wfa.RenderDocx
{
		public static partial class DocxBodyElements
		{
				/// <summary>
				/// letzteSpalte false leaves the last column out of the comparison; ColForText is
				/// the column that receives the label.
				/// </summary>
				private static void Valorisierung(DataTable tab, int ColForText, bool letzteSpalte = true)
				{
						var liste = new List<int>();
						var messageLi = new List<string>();
						var r = -1;
						var message = "";


						foreach (DataRow row in tab.Rows) // probe ersten Spalte zum Finden einer Tabellenzeile
								{
										int numb;
										bool isNumeric = int.TryParse(row[0].ToString(), out numb);
										if (isNumeric)
										{
												// A new key closes the previous group; rows whose
												// column 0 is not an integer still add to the
												// current signature.
												if (r != int.Parse(row[0].ToString()))
												{
														if (r != -1)
														{
																liste.Add(r);
																messageLi.Add(message);
																message = "";
														}
														r = int.Parse(row[0].ToString());
												}

										}
										if (letzteSpalte)
										{
												for (var i = 1; i < (tab.Columns.Count); i++)
												{
														// The char 0 delimiters keep cells "a","bc" distinct
														// from "ab","c".
														message += (char)0 + row[i].ToString() + (char)0;
												}
										}
										else
										{
												for (var i = 1; i < (tab.Columns.Count - 1); i++)
												{
														message += (char)0 + row[i].ToString() + (char)0;
												}
										}
								}
						if (r != -1)
						{
								liste.Add(r);
								messageLi.Add(message);
						}
						else
						{
				return;
						}
						if (messageLi.Count > 1)
						{

								// messageLi is never shortened, so each group is compared with its
								// direct predecessor. With signatures A, A, A, keys 2 and 3 are
								// both dropped.
								for (var i = messageLi.Count - 1; i > 0; i--)
								{
										var messageAkt = messageLi.ToArray()[i];
										var messageAlt = messageLi.ToArray()[i - 1];
										if (messageAkt == messageAlt)
										{
												liste.RemoveAt(i);
										}
								}
						}


						message = "";

						foreach (var l in liste)
						{
								if (l != -1)
								{
										// Wrapping in # stops key 1 from matching inside 12.
										message += "#" + l.ToString() + "#";
								}
						}
						// Walking backwards keeps removals from shifting unvisited rows; row 0 is
						// never changed.
						for (var i = tab.Rows.Count - 1; (i > 0); i--)
						{
								var key = tab.Rows[i][0].ToString();
								int keyNum;
								if (!message.Contains(int.TryParse(key, out keyNum) ? "#" + key + "#" : key))
								{
										// Later rows of a dropped group are deleted; its first row
										// stays, blanked and labelled.
										if (tab.Rows[i][0].ToString() == tab.Rows[i - 1][0].ToString())
										{
												tab.Rows.Remove(tab.Rows[i]);
										}
										else
										{
												for (var k = 1; (k < tab.Columns.Count); k++)
												{

														if (k != ColForText)
														{
																if (tab.Columns[k].DataType == typeof(string))
																		tab.Rows[i][k] = "";
														}
														else
														{
																tab.Rows[i][ColForText] = "Ident zum Vorjahr";
														}
												}
										}
								}
						}

				}

				/// <summary>
				/// Static, so these values persist between calls.
				/// </summary>
				private static bool tausend = false;
				private static bool imAnhang = false;
				private static DataTable tmpTab = null;
				private static string tabheader = "";
				private static string tabdescription = "";
				private static bool anderejahre = false;
				private static bool LargeValueFirstRow = true;
		}

}

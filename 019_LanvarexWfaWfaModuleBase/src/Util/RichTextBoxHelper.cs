/*
 * Attached string properties that keep a RichTextBox's FlowDocument in sync with RTF or XAML text
 * in both directions. When the bound string changes, the callback parses it into a new
 * FlowDocument and installs it in the box. It then subscribes to that document's range changes, so
 * edits are saved back to the same property. The per-thread set stops this write-back from
 * re-entering the callback and rebuilding the document being edited. The XAML path also hooks
 * hyperlink clicks, and only absolute http, https and mailto links are opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    /// <summary>Attached document properties for rich text boxes, with hyperlink support</summary>
    public class RichTextBoxHelper : DependencyObject
    {
        /// <summary>
        /// Holds the threads that are currently inside SetDocumentRtf or SetDocumentXaml. While a
        /// thread is listed, both property-changed callbacks return at once on that thread.
        /// </summary>
        private static HashSet<Thread> _recursionProtection = new HashSet<Thread>();

        public static readonly DependencyProperty DocumentRtfProperty =
            DependencyProperty.RegisterAttached("DocumentRtf", typeof(string), typeof(RichTextBoxHelper),
                new FrameworkPropertyMetadata("") { BindsTwoWayByDefault = true, AffectsRender = true,
                    PropertyChangedCallback = (obj, e) => {
                        // Changes raised by SetDocumentRtf's own write-back are skipped here, so
                        // the document being edited is not replaced after every edit.
                        if (_recursionProtection.Contains(Thread.CurrentThread)) return;
                        // The cast is outside the try, so attaching this property to anything
                        // other than a RichTextBox throws instead of falling back to an empty
                        // document.
                        var richTextBox = (RichTextBox)obj;
                        try
                        {
                            string xaml = GetDocumentRtf(richTextBox);
                            var doc = new FlowDocument();
                            var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                            // The string is encoded as UTF-8 and parsed as RTF. Input that cannot
                            // be parsed throws and is handled by the catch below.
                            range.Load(new MemoryStream(Encoding.UTF8.GetBytes(xaml)), DataFormats.Rtf);
                            richTextBox.Document = doc;
                            range.Changed += (obj2, e2) => {
                                // Each load installs a new document and adds another handler. This
                                // check stops handlers of replaced documents from writing their
                                // old text back.
                                if (richTextBox.Document == doc) {
                                    MemoryStream buffer = new MemoryStream();
                                    range.Save(buffer, DataFormats.Rtf);
                                    SetDocumentRtf(richTextBox, Encoding.UTF8.GetString(buffer.ToArray()));
                                }
                            };
                        }
                        catch (Exception)
                        {
                            // After any load failure the box shows an empty document, while the
                            // property still holds the string that failed to parse.
                            richTextBox.Document = new FlowDocument();
                        }
                    }
                });

        public static string GetDocumentRtf(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentRtfProperty);
        }

        public static void SetDocumentRtf(DependencyObject obj, string value)
        {
            // The thread is marked before the value is set, so the callback on this thread skips
            // reloading. The mark is removed afterwards so that later outside changes load again.
            _recursionProtection.Add(Thread.CurrentThread);
            obj.SetValue(DocumentRtfProperty, value);
            _recursionProtection.Remove(Thread.CurrentThread);
        }


        public static readonly DependencyProperty DocumentXamlProperty =
            DependencyProperty.RegisterAttached("DocumentXaml", typeof(string), typeof(RichTextBoxHelper),
                new FrameworkPropertyMetadata("") { BindsTwoWayByDefault = true, AffectsRender = true,
                    PropertyChangedCallback = (obj, e) => {
                        if (_recursionProtection.Contains(Thread.CurrentThread)) return;
                        var richTextBox = (RichTextBox)obj;
                        try 
                        {
                            string xaml = GetDocumentXaml(richTextBox);
                            // Empty text, or text that does not start with '<', is ignored and the
                            // current document stays. So plain text in the property does not clear
                            // the box.
                            if (String.IsNullOrEmpty(xaml) || xaml[0] != '<') return;
                            var doc = new FlowDocument();
                            var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                            range.Load(new MemoryStream(Encoding.UTF8.GetBytes(xaml)), DataFormats.Xaml);
                            richTextBox.Document = doc;
                            range.Changed += (obj2, e2) => {
                                if (richTextBox.Document == doc) {
                                    MemoryStream buffer = new MemoryStream();
                                    range.Save(buffer, DataFormats.Xaml);
                                    SetDocumentXaml(richTextBox, Encoding.UTF8.GetString(buffer.ToArray()));
                                }
                            };
                            
                            //Attach hyperlink handler
                            foreach (Block block in richTextBox.Document.Blocks)
                            {
                                // Only two kinds of hyperlink get the handler: those directly in a
                                // top-level Paragraph, and those in a Paragraph directly inside an
                                // item of a top-level List. The exact type comparisons skip
                                // derived types, and links nested in spans, sections or inner
                                // lists are not hooked.
                                if (block.GetType() == typeof(Paragraph))
                                {
                                    Paragraph pg = (Paragraph)block; //cast block to Paragraph

                                    foreach (var pgline in pg.Inlines)
                                    {
                                        if (pgline.GetType() == typeof(Hyperlink))
                                        {
                                            Hyperlink hplink = (Hyperlink)pgline;
                                            hplink.RequestNavigate += link_RequestNavigate; //attach event handler to hyperlinks in paragraphs
                                        }
                                    }
                                }

                                if (block.GetType() == typeof(List))
                                {
                                    List list = (List)block; //cast block to List

                                    foreach (var listitem in list.ListItems)
                                    {
                                        foreach (var blk in listitem.Blocks)
                                        {
                                            if (blk.GetType() == typeof(Paragraph))
                                            {
                                                Paragraph par = (Paragraph)blk;
                                                foreach (var inline in par.Inlines)
                                                {
                                                    if (inline.GetType() == typeof(Hyperlink))
                                                    {
                                                        Hyperlink phlink = (Hyperlink)inline;
                                                        phlink.RequestNavigate += link_RequestNavigate; //attach event handler to hyperlinks in lists
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            richTextBox.Document = new FlowDocument();
                        }
                    }
                });

        public static string GetDocumentXaml(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentXamlProperty);
        }

        public static void SetDocumentXaml(DependencyObject obj, string value)
        {
            // Uses the same thread guard as SetDocumentRtf, here for the XAML property.
            _recursionProtection.Add(Thread.CurrentThread);
            obj.SetValue(DocumentXamlProperty, value);
            _recursionProtection.Remove(Thread.CurrentThread);
        }

        private static void link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var uri = e.Uri;
            // Missing and relative URIs are ignored, as are all schemes other than http, https and
            // mailto, so only those three reach Process.Start.
            if (uri == null || !uri.IsAbsoluteUri) return;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto) return;
            // The absolute URI is passed as a string, to be opened by the system's default
            // handler.
            Process.Start(uri.ToString());
        }
    }
}

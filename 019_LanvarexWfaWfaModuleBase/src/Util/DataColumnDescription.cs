/*
 * Describes one column of a data grid: its key, value kind, header text and alignment, width,
 * decimal precision, read-only flag and selectable options. Every constructor chains to the
 * four-argument one, which sets the defaults, then overrides only what its extra arguments name.
 * An object is therefore complete once constructed, and its setters stay open for later changes.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Util
{
  using System.Collections.Generic;
  using System.Drawing;

  public class DataColumnDescription
    {
        #region Enums
        public enum EnumType
        {
            Text,
            Integer,
            Currency,
            TextSelection,
            Guid,
            DateTime
        }
        #endregion

        #region Properties
        public string ID
        {
            get;
            set;
        }

        public EnumType Type
        {
            get;
            set;
        }

        public string Header
        {
            get;
            set;
        }

        public ContentAlignment HeaderAlignment
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public byte Precision
        {
            get;
            set;
        }

        public bool IsReadOnly
        {
            get;
            set;
        }

        public List<string> Options
        {
            get;
            set;
        }
        #endregion

        #region Ctor & Dtor
        /// <summary>
        /// Base constructor: Precision becomes 0 and the header is centred both ways; IsReadOnly
        /// stays false and Options stays null because nothing here sets them.
        /// </summary>
        public DataColumnDescription(string id, EnumType type, string header, int width)
        {
            ID = id;
            Type = type;
            Header = header;
            Width = width;
            Precision = 0;
            HeaderAlignment = ContentAlignment.MiddleCenter;
        }
        public DataColumnDescription(string id, EnumType type, string header, int width, bool isReadOnly)
            :
            this(id, type, header, width)
        {
            IsReadOnly = isReadOnly;
        }        
        /// <summary>
        /// Precision is a byte, so 0 to 255; with this constructor IsReadOnly keeps its default of
        /// false.
        /// </summary>
        public DataColumnDescription(string id, EnumType type, string header, int width, byte precision)
            :
            this(id, type, header, width)
        {
            Precision = precision;
        }
        public DataColumnDescription(string id, EnumType type, string header, int width, byte precision, bool isReadOnly)
            :
            this(id, type, header, width)
        {
            Precision = precision;
            IsReadOnly = isReadOnly;
        }
        /// <summary>
        /// Stores the caller's list reference itself, so later changes to that list show up in this
        /// description.
        /// </summary>
        public DataColumnDescription(string id, EnumType type, string header, int width, List<string> options)
            :
            this(id, type, header, width)
        {
            Options = options;
        }
        #endregion
    }
}

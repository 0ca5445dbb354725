// Stand-in for the Telerik WinForms controls, which no package registry here serves.
// It holds only the members that DataExpress calls, each built on the Windows Forms control
// that does the same work: RadMenu on MenuStrip, RadMenuItem on ToolStripMenuItem, RadGridView
// on DataGridView and RadProgressBar on ProgressBar. Themes are kept but change nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>
    /// Where a theme is stored.
    /// </summary>
    public enum ThemeStorageType
    {
        File,
        Resource
    }

    /// <summary>
    /// A theme file that the theme manager loads.
    /// </summary>
    public class ThemeSource
    {
        public ThemeStorageType StorageType { get; set; }

        public string ThemeLocation { get; set; }
    }

    /// <summary>
    /// Holds the loaded themes.
    /// </summary>
    public class RadThemeManager : Component
    {
        private List<ThemeSource> _loadedThemes = new List<ThemeSource>();

        public List<ThemeSource> LoadedThemes
        {
            get { return _loadedThemes; }
        }
    }

    /// <summary>
    /// The root element of a control, holding its padding.
    /// </summary>
    public class RadElement
    {
        public Padding Padding { get; set; }
    }

    /// <summary>
    /// An item of a menu.
    /// </summary>
    public class RadItem : ToolStripMenuItem
    {
    }
}

namespace Telerik.WinControls.Enumerations
{
    /// <summary>
    /// The check state of a menu item.
    /// </summary>
    public enum ToggleState
    {
        Off,
        On
    }
}

namespace Telerik.WinControls.Themes
{
    public class AquaTheme { }

    public class BreezeTheme { }

    public class BreezeExtendedTheme { }

    public class DesertTheme { }

    public class Office2010Theme { }

    public class TelerikTheme { }

    public class VistaTheme { }

    public class Windows7Theme { }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.Enumerations;

    /// <summary>
    /// A menu bar.
    /// </summary>
    public class RadMenu : MenuStrip, ISupportInitialize
    {
        public string ThemeName { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>
    /// A menu item whose sub-items drop down from it.
    /// </summary>
    public class RadMenuItem : RadItem
    {
        public RadMenuItem()
        {
        }

        public RadMenuItem(string text)
        {
            Text = text;
        }

        /// <summary>
        /// The sub-items.
        /// </summary>
        public ToolStripItemCollection Items
        {
            get { return DropDownItems; }
        }

        public bool IsChecked
        {
            get { return Checked; }
            set { Checked = value; }
        }

        public ToggleState ToggleState
        {
            get { return Checked ? ToggleState.On : ToggleState.Off; }
            set { Checked = value == ToggleState.On; }
        }
    }

    /// <summary>
    /// A progress bar.
    /// </summary>
    public class RadProgressBar : ProgressBar, ISupportInitialize
    {
        public int Value1
        {
            get { return Value; }
            set { Value = value; }
        }

        public bool Dash { get; set; }

        public Color SeparatorColor1 { get; set; }

        public Color SeparatorColor2 { get; set; }

        public int SeparatorWidth { get; set; }

        public bool ShowProgressIndicators { get; set; }

        public int StepWidth { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>
    /// A grid column bound to one field of the data source.
    /// </summary>
    public class GridViewDataColumn : DataGridViewTextBoxColumn
    {
        public string FieldName
        {
            get { return DataPropertyName; }
            set { DataPropertyName = value; }
        }

        public bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary>
        /// The culture the column's values are shown in. Mono's grid applies it only with a format
        /// set, so the general format is set with it.
        /// </summary>
        public IFormatProvider FormatInfo
        {
            get { return DefaultCellStyle.FormatProvider; }
            set
            {
                DefaultCellStyle.FormatProvider = value;
                DefaultCellStyle.Format = "G";
            }
        }

        public ContentAlignment TextAlignment
        {
            get { return (ContentAlignment)DefaultCellStyle.Alignment; }
            set { DefaultCellStyle.Alignment = (DataGridViewContentAlignment)value; }
        }

        /// <summary>
        /// Sizes the column to its contents.
        /// </summary>
        public void BestFit()
        {
            if (DataGridView != null && Visible)
            {
                DataGridView.AutoResizeColumn(Index);
            }
        }
    }

    /// <summary>
    /// A text column.
    /// </summary>
    public class GridViewTextBoxColumn : GridViewDataColumn
    {
    }

    /// <summary>
    /// The columns of a grid, found by name.
    /// </summary>
    public class GridViewColumnCollection : IEnumerable
    {
        private DataGridView _grid;

        public GridViewColumnCollection(DataGridView grid)
        {
            _grid = grid;
        }

        public GridViewDataColumn this[string name]
        {
            get { return (GridViewDataColumn)_grid.Columns[name]; }
        }

        public void AddRange(GridViewDataColumn[] columns)
        {
            _grid.Columns.AddRange(columns);
        }

        public IEnumerator GetEnumerator()
        {
            return _grid.Columns.GetEnumerator();
        }
    }

    /// <summary>
    /// The sort the user set by clicking a column header.
    /// </summary>
    public class SortDescriptorCollection
    {
        private DataGridView _grid;

        public SortDescriptorCollection(DataGridView grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// The sort of the rows the grid shows, as a DataView sort string such as "[Speed] DESC";
        /// empty when unsorted.
        /// </summary>
        public string Expression
        {
            get
            {
                DataView view = _grid.DataSource as DataView;
                return view == null ? string.Empty : view.Sort;
            }
        }
    }

    /// <summary>
    /// The grid's template: its columns, sort and editing rules.
    /// </summary>
    public class GridViewTemplate : ISupportInitialize
    {
        private DataGridView _grid;

        public GridViewTemplate(DataGridView grid)
        {
            _grid = grid;
            Columns = new GridViewColumnCollection(grid);
            SortDescriptors = new SortDescriptorCollection(grid);
        }

        public GridViewColumnCollection Columns { get; private set; }

        public SortDescriptorCollection SortDescriptors { get; private set; }

        public bool AutoGenerateColumns
        {
            get { return _grid.AutoGenerateColumns; }
            set { _grid.AutoGenerateColumns = value; }
        }

        public bool AllowAddNewRow
        {
            get { return _grid.AllowUserToAddRows; }
            set { _grid.AllowUserToAddRows = value; }
        }

        public bool AllowDeleteRow
        {
            get { return _grid.AllowUserToDeleteRows; }
            set { _grid.AllowUserToDeleteRows = value; }
        }

        public bool AllowEditRow
        {
            get { return !_grid.ReadOnly; }
            set { _grid.ReadOnly = !value; }
        }

        /// <summary>
        /// Sizes every column to its contents.
        /// </summary>
        public void BestFitColumns()
        {
            _grid.AutoResizeColumns();
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>
    /// A data grid.
    /// </summary>
    public class RadGridView : DataGridView
    {
        private GridViewTemplate _masterTemplate;

        public RadGridView()
        {
            _masterTemplate = new GridViewTemplate(this);
            RootElement = new RadElement();
        }

        public GridViewTemplate MasterTemplate
        {
            get { return _masterTemplate; }
        }

        public GridViewTemplate MasterGridViewTemplate
        {
            get { return _masterTemplate; }
        }

        public RadElement RootElement { get; private set; }

        public bool AutoScroll { get; set; }

        public bool ShowGroupPanel { get; set; }

        public string ThemeName { get; set; }
    }
}

/*
 * Loads a sensor text log into a list of per-lane records, aggregates them over a chosen time
 * span, shows them in a grid, and exports the result to Excel, a text file or a 3Card file.
 * Loading a file runs menuLoadFile_Click, then ResetGrid, then ParseDataFile, which fills _rawData
 * and _lanes and rebuilds the lane menu, and then DisplayGrid. DisplayGrid aggregates the records,
 * builds _currentTable through GetDataTable and binds that table to the grid. The Excel and text
 * exports start from GetExportDataTable, which copies _currentTable in the grid's sort order and
 * marks the columns the grid hides; the 3Card export reads _rawData directly. Menu check states
 * act as the form's settings: click handlers store them through UserSettingsManager, and the
 * constructor restores them through SetUserSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using Telerik.WinControls.UI;
using System.Globalization;
using System.Configuration;
using DataExpress;


namespace Obdelin.DataExpress
{
    /// <summary>
    /// All working state lives in this form's fields. Grid columns are looked up everywhere by the
    /// names given to them in InitializeComponent, so those names, the column names in GetDataTable
    /// and the Class/Speed name loops must stay in step.
    /// </summary>
    public class MainForm : Form
    {
        // Constant Declarations
        private const int NUM_CLASSES = 8;
        /// <summary>
        /// Class1–Class8 and Speed1–Speed15 columns exist in both the grid and GetDataTable. Loops
        /// build their names as "Class" + i and "Speed" + i for i from 1 up to these counts, so
        /// raising either count needs matching grid and table columns.
        /// </summary>
        private const int NUM_SPEEDBINS = 15;
        /// <summary>
        /// Milliseconds the constructor sleeps while the splash is visible; the sleep runs on the
        /// UI thread, so the form does nothing else during it.
        /// </summary>
        private const int SPLASH_DELAY = 2000;
        /// <summary>
        /// Aggregation spans in seconds, passed as the span argument of
        /// GetAggregateForSensorByLanes: FIFTEEN_MINUTES is 900, SIX_HOURS is 21600, DAY is 86400
        /// and WEEK is 604800. The month choice uses its own method and needs no constant.
        /// </summary>
        private const int FIVE_MINUTES = 5 * 60;
        private const int FIFTEEN_MINUTES = 15 * 60;
        private const int HOUR = 60 * 60;
        private const int SIX_HOURS = HOUR * 6;
        private const int TWELVE_HOURS = HOUR * 12;
        private const int DAY = 24 * HOUR;
        private const int WEEK = 7 * DAY;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        /// <summary>
        /// Its columns are defined in InitializeComponent with Name and FieldName equal to the
        /// DataTable column names from GetDataTable. DisplayGrid turns off column generation, so
        /// only these columns appear, and each is filled from the table column of the same name.
        /// </summary>
        private Telerik.WinControls.UI.RadGridView grdData;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Shared by the Excel, text and 3Card exports; each one sets its range, shows it together
        /// with lblProgress, and hides both again when done.
        /// </summary>
        private Telerik.WinControls.UI.RadProgressBar radProgressBar1;
        private System.Windows.Forms.Label lblProgress;
        private Telerik.WinControls.UI.RadMenuItem menuColumns;
        private Telerik.WinControls.UI.RadMenuItem menuVolume;
        private Telerik.WinControls.UI.RadMenuItem menuSpeed;
        private Telerik.WinControls.UI.RadMenuItem menuOccupancy;
        private Telerik.WinControls.UI.RadMenuItem menuSpeed85;
        private Telerik.WinControls.UI.RadMenuItem menuHeadway;
        private Telerik.WinControls.UI.RadMenuItem menuGap;
        private Telerik.WinControls.UI.RadMenuItem menuClass;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem1;
        private Telerik.WinControls.UI.RadMenuItem menuShowClass;
        private Telerik.WinControls.UI.RadMenuItem menuShowSpeed;
        private Telerik.WinControls.UI.RadMenuItem menuSpeedBins;
        /// <summary>
        /// Item 0 is the fixed "Show Lane Data" toggle. CreateLaneMenu appends one checkable item
        /// per lane after it, and DisplayGrid and GetDataTable find lane items by comparing their
        /// text with lane IDs.
        /// </summary>
        private Telerik.WinControls.UI.RadMenuItem menuLanes;
        private Telerik.WinControls.UI.RadMenuItem menuShowLanes;
        private System.Windows.Forms.TextBox txtSensor;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem2;
        private Telerik.WinControls.UI.RadMenuItem menuVolumeChart;
        private Telerik.WinControls.UI.RadMenuItem menuSpeedChart;
        private Telerik.WinControls.UI.RadMenuItem menuOccupancyChart;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem3;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem5;
        /// <summary>
        /// menuSensorInterval through menuMonth act as a single-choice group: each click handler
        /// unchecks the others, and SetUserSettings checks exactly one.
        /// </summary>
        private Telerik.WinControls.UI.RadMenuItem menuSensorInterval;
        private Telerik.WinControls.UI.RadMenuItem menuFive;
        private Telerik.WinControls.UI.RadMenuItem menuFifteen;
        private Telerik.WinControls.UI.RadMenuItem menuHour;
        private Telerik.WinControls.UI.RadMenuItem menuSixHour;
        private Telerik.WinControls.UI.RadMenuItem menuTwelveHour;
        private Telerik.WinControls.UI.RadMenuItem menuDay;
        private Telerik.WinControls.UI.RadMenuItem menuWeek;
        private Telerik.WinControls.UI.RadMenuItem menuMonth;
        private Telerik.WinControls.UI.RadMenuItem menuDirection;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.UI.RadMenuItem menuOptions;
        /// <summary>
        /// The checked state of menuUS is also handed to SmartSensorData during parsing and to the
        /// text export, while menuEurope drives the grid's number cultures.
        /// </summary>
        private Telerik.WinControls.UI.RadMenuItem menuUS;
        private Telerik.WinControls.UI.RadMenuItem menuEurope;
        private Telerik.WinControls.Themes.AquaTheme aquaTheme1;
        private Telerik.WinControls.Themes.BreezeTheme breezeTheme1;
        private Telerik.WinControls.Themes.BreezeExtendedTheme breezeExtendedTheme1;
        private Telerik.WinControls.Themes.DesertTheme desertTheme1;
        private Telerik.WinControls.Themes.Office2010Theme office2010Theme1;
        private Telerik.WinControls.Themes.TelerikTheme telerikTheme1;
        private Telerik.WinControls.Themes.VistaTheme vistaTheme1;
        private Telerik.WinControls.Themes.Windows7Theme windows7Theme1;
        private Telerik.WinControls.UI.RadMenuItem menuInterval;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem6;
        private Telerik.WinControls.UI.RadMenuItem menu3Card;
        private Telerik.WinControls.UI.RadMenuItem menuText;
        private Telerik.WinControls.UI.RadMenuItem menuExcel;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem8;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem9;
        private Telerik.WinControls.UI.RadMenu radMenu1;
         
        private List<SmartSensor> _sensors;
        /// <summary>
        /// Parsed records of the current file, in file order. ResetGrid clears it, and a count of
        /// zero makes DisplayGrid and the Excel and text exports return without doing anything.
        /// </summary>
        private List<SmartSensorData> _rawData;
        /// <summary>
        /// Rebuilt on every DisplayGrid call and null until a file has been displayed; the exports
        /// read it only after checking that _rawData is not empty.
        /// </summary>
        private DataTable _currentTable; // used for saving data to excel - default sorted

        /// <summary>
        /// Largest ClassData count among the rows of the last GetDataTable call. DisplayGrid hides
        /// ClassN columns above it, and menuClass_Click shows at most this many.
        /// </summary>
        private int _classColumns;
        /// <summary>
        /// Largest SpeedBins count seen so far. Unlike _classColumns, it is zeroed only in
        /// ResetGrid, so for one loaded file it keeps the largest count met by any GetDataTable
        /// call.
        /// </summary>
        private int _speedBinColumns;
        /// <summary>
        /// Distinct lane IDs in the order they first appear in the file. This order sets the order
        /// of the lane menu items, the per-lane Excel sheets and the lane columns of the chart data
        /// sheets.
        /// </summary>
        private List<string> _lanes;

        /// <summary>
        /// Order matters here. InitializeComponent must create the menu items before
        /// SetUserSettings writes their check states, and LoadSettings must run before
        /// SetUserSettings reads stored values.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            DataExpressSplash splash = new DataExpressSplash();
            splash.Show();
            splash.SetVersion(ConfigurationManager.AppSettings["VersionInfo"]);
            Thread.Sleep(SPLASH_DELAY);
            splash.Close();

            _sensors = new List<SmartSensor>();
            _rawData = new List<SmartSensorData>();
            _lanes = new List<string>();

            UserSettingsManager.Instance.LoadSettings();
            SetUserSettings();
        }

        /// <summary>
        /// Disposes the component container when disposing from code; base.Dispose runs in both
        /// cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every menu Click handler. The column Name values set here
        /// are the keys used by every Columns["..."] lookup in the other methods. The checked
        /// defaults set here are overwritten by SetUserSettings right after construction.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn7 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn8 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn9 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn10 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn11 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn12 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn13 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn14 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn15 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn16 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn17 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn18 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn19 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn20 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn21 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn22 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn23 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn24 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn25 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn26 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn27 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn28 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn29 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn30 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn31 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn32 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn33 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn34 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.ThemeSource themeSource1 = new Telerik.WinControls.ThemeSource();
            Telerik.WinControls.ThemeSource themeSource2 = new Telerik.WinControls.ThemeSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.grdData = new Telerik.WinControls.UI.RadGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.radProgressBar1 = new Telerik.WinControls.UI.RadProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.radMenuItem3 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuColumns = new Telerik.WinControls.UI.RadMenuItem();
            this.menuVolume = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSpeed = new Telerik.WinControls.UI.RadMenuItem();
            this.menuOccupancy = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSpeed85 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuHeadway = new Telerik.WinControls.UI.RadMenuItem();
            this.menuGap = new Telerik.WinControls.UI.RadMenuItem();
            this.menuInterval = new Telerik.WinControls.UI.RadMenuItem();
            this.menuClass = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSpeedBins = new Telerik.WinControls.UI.RadMenuItem();
            this.menuDirection = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem1 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuShowClass = new Telerik.WinControls.UI.RadMenuItem();
            this.menuShowSpeed = new Telerik.WinControls.UI.RadMenuItem();
            this.menuLanes = new Telerik.WinControls.UI.RadMenuItem();
            this.menuShowLanes = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem5 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSensorInterval = new Telerik.WinControls.UI.RadMenuItem();
            this.menuFive = new Telerik.WinControls.UI.RadMenuItem();
            this.menuFifteen = new Telerik.WinControls.UI.RadMenuItem();
            this.menuHour = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSixHour = new Telerik.WinControls.UI.RadMenuItem();
            this.menuTwelveHour = new Telerik.WinControls.UI.RadMenuItem();
            this.menuDay = new Telerik.WinControls.UI.RadMenuItem();
            this.menuWeek = new Telerik.WinControls.UI.RadMenuItem();
            this.menuMonth = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem2 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuVolumeChart = new Telerik.WinControls.UI.RadMenuItem();
            this.menuSpeedChart = new Telerik.WinControls.UI.RadMenuItem();
            this.menuOccupancyChart = new Telerik.WinControls.UI.RadMenuItem();
            this.menuOptions = new Telerik.WinControls.UI.RadMenuItem();
            this.menuUS = new Telerik.WinControls.UI.RadMenuItem();
            this.menuEurope = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem6 = new Telerik.WinControls.UI.RadMenuItem();
            this.menuExcel = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem8 = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem9 = new Telerik.WinControls.UI.RadMenuItem();
            this.menu3Card = new Telerik.WinControls.UI.RadMenuItem();
            this.menuText = new Telerik.WinControls.UI.RadMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.txtSensor = new System.Windows.Forms.TextBox();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.aquaTheme1 = new Telerik.WinControls.Themes.AquaTheme();
            this.breezeTheme1 = new Telerik.WinControls.Themes.BreezeTheme();
            this.breezeExtendedTheme1 = new Telerik.WinControls.Themes.BreezeExtendedTheme();
            this.desertTheme1 = new Telerik.WinControls.Themes.DesertTheme();
            this.office2010Theme1 = new Telerik.WinControls.Themes.Office2010Theme();
            this.telerikTheme1 = new Telerik.WinControls.Themes.TelerikTheme();
            this.vistaTheme1 = new Telerik.WinControls.Themes.VistaTheme();
            this.windows7Theme1 = new Telerik.WinControls.Themes.Windows7Theme();
            this.radMenu1 = new Telerik.WinControls.UI.RadMenu();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "SSM Text Files (*.txt; *.log)|*.txt;*.log";
            // 
            // grdData
            // 
            this.grdData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grdData.AutoScroll = true;
            this.grdData.Location = new System.Drawing.Point(12, 53);
            // 
            // 
            // 
            this.grdData.MasterTemplate.AllowAddNewRow = false;
            this.grdData.MasterTemplate.AllowDeleteRow = false;
            this.grdData.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.FieldName = "Time";
            gridViewTextBoxColumn1.HeaderText = "Time";
            gridViewTextBoxColumn1.Name = "Time";
            gridViewTextBoxColumn1.Width = 181;
            gridViewTextBoxColumn2.FieldName = "Lane";
            gridViewTextBoxColumn2.HeaderText = "Lane";
            gridViewTextBoxColumn2.Name = "Lane";
            gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn2.Width = 33;
            gridViewTextBoxColumn3.FieldName = "Volume";
            gridViewTextBoxColumn3.HeaderText = "Vol";
            gridViewTextBoxColumn3.Name = "Volume";
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 39;
            gridViewTextBoxColumn4.FieldName = "Speed";
            gridViewTextBoxColumn4.HeaderText = "Spd";
            gridViewTextBoxColumn4.Name = "Speed";
            gridViewTextBoxColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn4.Width = 41;
            gridViewTextBoxColumn5.FieldName = "Occupancy";
            gridViewTextBoxColumn5.HeaderText = "Occ";
            gridViewTextBoxColumn5.Name = "Occupancy";
            gridViewTextBoxColumn5.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn5.Width = 43;
            gridViewTextBoxColumn6.FieldName = "Speed85";
            gridViewTextBoxColumn6.HeaderText = "85%";
            gridViewTextBoxColumn6.Name = "Speed85";
            gridViewTextBoxColumn6.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn6.Width = 47;
            gridViewTextBoxColumn7.FieldName = "Headway";
            gridViewTextBoxColumn7.HeaderText = "Hdwy";
            gridViewTextBoxColumn7.Name = "Headway";
            gridViewTextBoxColumn7.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn7.Width = 52;
            gridViewTextBoxColumn8.FieldName = "Gap";
            gridViewTextBoxColumn8.HeaderText = "Gap";
            gridViewTextBoxColumn8.Name = "Gap";
            gridViewTextBoxColumn8.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn8.Width = 55;
            gridViewTextBoxColumn9.FieldName = "Interval";
            gridViewTextBoxColumn9.HeaderText = "Interval";
            gridViewTextBoxColumn9.Name = "Interval";
            gridViewTextBoxColumn9.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn10.FieldName = "Class1";
            gridViewTextBoxColumn10.HeaderText = "Class1";
            gridViewTextBoxColumn10.Name = "Class1";
            gridViewTextBoxColumn10.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn10.Width = 59;
            gridViewTextBoxColumn11.FieldName = "Class2";
            gridViewTextBoxColumn11.HeaderText = "Class2";
            gridViewTextBoxColumn11.Name = "Class2";
            gridViewTextBoxColumn11.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn11.Width = 62;
            gridViewTextBoxColumn12.FieldName = "Class3";
            gridViewTextBoxColumn12.HeaderText = "Class3";
            gridViewTextBoxColumn12.Name = "Class3";
            gridViewTextBoxColumn12.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn12.Width = 65;
            gridViewTextBoxColumn13.FieldName = "Class4";
            gridViewTextBoxColumn13.HeaderText = "Class4";
            gridViewTextBoxColumn13.Name = "Class4";
            gridViewTextBoxColumn13.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn13.Width = 72;
            gridViewTextBoxColumn14.FieldName = "Class5";
            gridViewTextBoxColumn14.HeaderText = "Class5";
            gridViewTextBoxColumn14.Name = "Class5";
            gridViewTextBoxColumn14.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn14.Width = 78;
            gridViewTextBoxColumn15.FieldName = "Class6";
            gridViewTextBoxColumn15.HeaderText = "Class6";
            gridViewTextBoxColumn15.Name = "Class6";
            gridViewTextBoxColumn15.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn15.Width = 83;
            gridViewTextBoxColumn16.FieldName = "Class7";
            gridViewTextBoxColumn16.HeaderText = "Class7";
            gridViewTextBoxColumn16.Name = "Class7";
            gridViewTextBoxColumn16.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn16.Width = 53;
            gridViewTextBoxColumn17.FieldName = "Class8";
            gridViewTextBoxColumn17.HeaderText = "Class8";
            gridViewTextBoxColumn17.Name = "Class8";
            gridViewTextBoxColumn17.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn17.Width = 54;
            gridViewTextBoxColumn18.FieldName = "Speed1";
            gridViewTextBoxColumn18.HeaderText = "Spd1";
            gridViewTextBoxColumn18.Name = "Speed1";
            gridViewTextBoxColumn18.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn19.FieldName = "Speed2";
            gridViewTextBoxColumn19.HeaderText = "Spd2";
            gridViewTextBoxColumn19.Name = "Speed2";
            gridViewTextBoxColumn19.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn20.FieldName = "Speed3";
            gridViewTextBoxColumn20.HeaderText = "Spd3";
            gridViewTextBoxColumn20.Name = "Speed3";
            gridViewTextBoxColumn20.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn21.FieldName = "Speed4";
            gridViewTextBoxColumn21.HeaderText = "Spd4";
            gridViewTextBoxColumn21.Name = "Speed4";
            gridViewTextBoxColumn21.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn22.FieldName = "Speed5";
            gridViewTextBoxColumn22.HeaderText = "Spd5";
            gridViewTextBoxColumn22.Name = "Speed5";
            gridViewTextBoxColumn22.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn23.FieldName = "Speed6";
            gridViewTextBoxColumn23.HeaderText = "Spd6";
            gridViewTextBoxColumn23.Name = "Speed6";
            gridViewTextBoxColumn23.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn24.FieldName = "Speed7";
            gridViewTextBoxColumn24.HeaderText = "Spd7";
            gridViewTextBoxColumn24.Name = "Speed7";
            gridViewTextBoxColumn24.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn25.FieldName = "Speed8";
            gridViewTextBoxColumn25.HeaderText = "Spd8";
            gridViewTextBoxColumn25.Name = "Speed8";
            gridViewTextBoxColumn25.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn26.FieldName = "Speed9";
            gridViewTextBoxColumn26.HeaderText = "Spd9";
            gridViewTextBoxColumn26.Name = "Speed9";
            gridViewTextBoxColumn26.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn27.FieldName = "Speed10";
            gridViewTextBoxColumn27.HeaderText = "Spd10";
            gridViewTextBoxColumn27.Name = "Speed10";
            gridViewTextBoxColumn27.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn28.FieldName = "Speed11";
            gridViewTextBoxColumn28.HeaderText = "Spd11";
            gridViewTextBoxColumn28.Name = "Speed11";
            gridViewTextBoxColumn28.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn29.FieldName = "Speed12";
            gridViewTextBoxColumn29.HeaderText = "Spd12";
            gridViewTextBoxColumn29.Name = "Speed12";
            gridViewTextBoxColumn29.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn30.FieldName = "Speed13";
            gridViewTextBoxColumn30.HeaderText = "Spd13";
            gridViewTextBoxColumn30.Name = "Speed13";
            gridViewTextBoxColumn30.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn31.FieldName = "Speed14";
            gridViewTextBoxColumn31.HeaderText = "Spd14";
            gridViewTextBoxColumn31.Name = "Speed14";
            gridViewTextBoxColumn31.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn32.FieldName = "Speed15";
            gridViewTextBoxColumn32.HeaderText = "Spd15";
            gridViewTextBoxColumn32.Name = "Speed15";
            gridViewTextBoxColumn32.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn33.FieldName = "Correct";
            gridViewTextBoxColumn33.HeaderText = "Correct";
            gridViewTextBoxColumn33.Name = "Correct";
            gridViewTextBoxColumn34.FieldName = "Wrong";
            gridViewTextBoxColumn34.HeaderText = "Wrong";
            gridViewTextBoxColumn34.Name = "Wrong";
            this.grdData.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewTextBoxColumn7,
            gridViewTextBoxColumn8,
            gridViewTextBoxColumn9,
            gridViewTextBoxColumn10,
            gridViewTextBoxColumn11,
            gridViewTextBoxColumn12,
            gridViewTextBoxColumn13,
            gridViewTextBoxColumn14,
            gridViewTextBoxColumn15,
            gridViewTextBoxColumn16,
            gridViewTextBoxColumn17,
            gridViewTextBoxColumn18,
            gridViewTextBoxColumn19,
            gridViewTextBoxColumn20,
            gridViewTextBoxColumn21,
            gridViewTextBoxColumn22,
            gridViewTextBoxColumn23,
            gridViewTextBoxColumn24,
            gridViewTextBoxColumn25,
            gridViewTextBoxColumn26,
            gridViewTextBoxColumn27,
            gridViewTextBoxColumn28,
            gridViewTextBoxColumn29,
            gridViewTextBoxColumn30,
            gridViewTextBoxColumn31,
            gridViewTextBoxColumn32,
            gridViewTextBoxColumn33,
            gridViewTextBoxColumn34});
            this.grdData.Name = "grdData";
            this.grdData.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.grdData.ReadOnly = true;
            // 
            // 
            // 
            this.grdData.RootElement.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.grdData.ShowGroupPanel = false;
            this.grdData.Size = new System.Drawing.Size(1028, 519);
            this.grdData.TabIndex = 2;
            this.grdData.ThemeName = "Office2007Black";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Sensor:";
            // 
            // radProgressBar1
            // 
            this.radProgressBar1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.radProgressBar1.Dash = false;
            this.radProgressBar1.Location = new System.Drawing.Point(110, 590);
            this.radProgressBar1.Name = "radProgressBar1";
            this.radProgressBar1.SeparatorColor1 = System.Drawing.Color.FromArgb(239, 239, 239);
            this.radProgressBar1.SeparatorColor2 = System.Drawing.Color.White;
            this.radProgressBar1.SeparatorWidth = 4;
            this.radProgressBar1.ShowProgressIndicators = true;
            this.radProgressBar1.Size = new System.Drawing.Size(929, 10);
            this.radProgressBar1.Step = 1;
            this.radProgressBar1.StepWidth = 10;
            this.radProgressBar1.TabIndex = 8;
            this.radProgressBar1.Text = "0%";
            this.radProgressBar1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radProgressBar1.Visible = false;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(12, 587);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(68, 13);
            this.lblProgress.TabIndex = 9;
            this.lblProgress.Text = "Now Saving:";
            this.lblProgress.Visible = false;
            // 
            // radMenuItem3
            // 
            this.radMenuItem3.Name = "radMenuItem3";
            this.radMenuItem3.Text = "Load File";
            this.radMenuItem3.Click += new System.EventHandler(this.menuLoadFile_Click);
            // 
            // menuColumns
            // 
            this.menuColumns.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuVolume,
            this.menuSpeed,
            this.menuOccupancy,
            this.menuSpeed85,
            this.menuHeadway,
            this.menuGap,
            this.menuInterval,
            this.menuClass,
            this.menuSpeedBins,
            this.menuDirection});
            this.menuColumns.Name = "menuColumns";
            this.menuColumns.Text = "Columns";
            // 
            // menuVolume
            // 
            this.menuVolume.CheckOnClick = true;
            this.menuVolume.IsChecked = true;
            this.menuVolume.Name = "menuVolume";
            this.menuVolume.Text = "Volume";
            this.menuVolume.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuVolume.Click += new System.EventHandler(this.menuVolume_Click);
            // 
            // menuSpeed
            // 
            this.menuSpeed.CheckOnClick = true;
            this.menuSpeed.IsChecked = true;
            this.menuSpeed.Name = "menuSpeed";
            this.menuSpeed.Text = "Speed";
            this.menuSpeed.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuSpeed.Click += new System.EventHandler(this.menuSpeed_Click);
            // 
            // menuOccupancy
            // 
            this.menuOccupancy.CheckOnClick = true;
            this.menuOccupancy.IsChecked = true;
            this.menuOccupancy.Name = "menuOccupancy";
            this.menuOccupancy.Text = "Occupancy";
            this.menuOccupancy.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuOccupancy.Click += new System.EventHandler(this.menuOccupancy_Click);
            // 
            // menuSpeed85
            // 
            this.menuSpeed85.CheckOnClick = true;
            this.menuSpeed85.IsChecked = true;
            this.menuSpeed85.Name = "menuSpeed85";
            this.menuSpeed85.Text = "Speed 85%";
            this.menuSpeed85.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuSpeed85.Click += new System.EventHandler(this.menuSpeed85_Click);
            // 
            // menuHeadway
            // 
            this.menuHeadway.CheckOnClick = true;
            this.menuHeadway.IsChecked = true;
            this.menuHeadway.Name = "menuHeadway";
            this.menuHeadway.Text = "Headway";
            this.menuHeadway.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuHeadway.Click += new System.EventHandler(this.menuHeadway_Click);
            // 
            // menuGap
            // 
            this.menuGap.CheckOnClick = true;
            this.menuGap.IsChecked = true;
            this.menuGap.Name = "menuGap";
            this.menuGap.Text = "Gap";
            this.menuGap.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuGap.Click += new System.EventHandler(this.menuGap_Click);
            // 
            // menuInterval
            // 
            this.menuInterval.CheckOnClick = true;
            this.menuInterval.IsChecked = true;
            this.menuInterval.Name = "menuInterval";
            this.menuInterval.Text = "Interval";
            this.menuInterval.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuInterval.Click += new System.EventHandler(this.menuInterval_Click);
            // 
            // menuClass
            // 
            this.menuClass.CheckOnClick = true;
            this.menuClass.IsChecked = true;
            this.menuClass.Name = "menuClass";
            this.menuClass.Text = "Class Data";
            this.menuClass.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuClass.Click += new System.EventHandler(this.menuClass_Click);
            // 
            // menuSpeedBins
            // 
            this.menuSpeedBins.CheckOnClick = true;
            this.menuSpeedBins.IsChecked = true;
            this.menuSpeedBins.Name = "menuSpeedBins";
            this.menuSpeedBins.Text = "Speed Bins";
            this.menuSpeedBins.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuSpeedBins.Click += new System.EventHandler(this.menuSpeedBins_Click);
            // 
            // menuDirection
            // 
            this.menuDirection.CheckOnClick = true;
            this.menuDirection.IsChecked = true;
            this.menuDirection.Name = "menuDirection";
            this.menuDirection.Text = "Direction Bins";
            this.menuDirection.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuDirection.Click += new System.EventHandler(this.menuDirection_Click);
            // 
            // radMenuItem1
            // 
            this.radMenuItem1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuShowClass,
            this.menuShowSpeed});
            this.radMenuItem1.Name = "radMenuItem1";
            this.radMenuItem1.Text = "Display";
            // 
            // menuShowClass
            // 
            this.menuShowClass.CheckOnClick = true;
            this.menuShowClass.Name = "menuShowClass";
            this.menuShowClass.Text = "Show Class as %";
            this.menuShowClass.Click += new System.EventHandler(this.menuShowClass_Click);
            // 
            // menuShowSpeed
            // 
            this.menuShowSpeed.CheckOnClick = true;
            this.menuShowSpeed.Name = "menuShowSpeed";
            this.menuShowSpeed.Text = "Show Speed Bins As %";
            this.menuShowSpeed.Click += new System.EventHandler(this.menuShowSpeed_Click);
            // 
            // menuLanes
            // 
            this.menuLanes.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuShowLanes});
            this.menuLanes.Name = "menuLanes";
            this.menuLanes.Text = "Lanes";
            // 
            // menuShowLanes
            // 
            this.menuShowLanes.CheckOnClick = true;
            this.menuShowLanes.IsChecked = true;
            this.menuShowLanes.Name = "menuShowLanes";
            this.menuShowLanes.Text = "Show Lane Data";
            this.menuShowLanes.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuShowLanes.Click += new System.EventHandler(this.menuShowLanes_Click);
            // 
            // radMenuItem5
            // 
            this.radMenuItem5.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuSensorInterval,
            this.menuFive,
            this.menuFifteen,
            this.menuHour,
            this.menuSixHour,
            this.menuTwelveHour,
            this.menuDay,
            this.menuWeek,
            this.menuMonth});
            this.radMenuItem5.Name = "radMenuItem5";
            this.radMenuItem5.Text = "Aggregation";
            // 
            // menuSensorInterval
            // 
            this.menuSensorInterval.CheckOnClick = true;
            this.menuSensorInterval.IsChecked = true;
            this.menuSensorInterval.Name = "menuSensorInterval";
            this.menuSensorInterval.Text = "Sensor Interval";
            this.menuSensorInterval.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuSensorInterval.Click += new System.EventHandler(this.menuSensorInterval_Click);
            // 
            // menuFive
            // 
            this.menuFive.CheckOnClick = true;
            this.menuFive.Name = "menuFive";
            this.menuFive.Text = "5 Minute";
            this.menuFive.Click += new System.EventHandler(this.menuFive_Click);
            // 
            // menuFifteen
            // 
            this.menuFifteen.CheckOnClick = true;
            this.menuFifteen.Name = "menuFifteen";
            this.menuFifteen.Text = "15 Minute";
            this.menuFifteen.Click += new System.EventHandler(this.menuFifteen_Click);
            // 
            // menuHour
            // 
            this.menuHour.CheckOnClick = true;
            this.menuHour.Name = "menuHour";
            this.menuHour.Text = "60 Minute";
            this.menuHour.Click += new System.EventHandler(this.menuHour_Click);
            // 
            // menuSixHour
            // 
            this.menuSixHour.CheckOnClick = true;
            this.menuSixHour.Name = "menuSixHour";
            this.menuSixHour.Text = "6 Hours";
            this.menuSixHour.Click += new System.EventHandler(this.menuSixHour_Click);
            // 
            // menuTwelveHour
            // 
            this.menuTwelveHour.CheckOnClick = true;
            this.menuTwelveHour.Name = "menuTwelveHour";
            this.menuTwelveHour.Text = "12 Hours";
            this.menuTwelveHour.Click += new System.EventHandler(this.menuTwelveHour_Click);
            // 
            // menuDay
            // 
            this.menuDay.CheckOnClick = true;
            this.menuDay.Name = "menuDay";
            this.menuDay.Text = "24 Hours";
            this.menuDay.Click += new System.EventHandler(this.menuDay_Click);
            // 
            // menuWeek
            // 
            this.menuWeek.CheckOnClick = true;
            this.menuWeek.Name = "menuWeek";
            this.menuWeek.Text = "7 Days";
            this.menuWeek.Click += new System.EventHandler(this.menuWeek_Click);
            // 
            // menuMonth
            // 
            this.menuMonth.CheckOnClick = true;
            this.menuMonth.Name = "menuMonth";
            this.menuMonth.Text = "Month";
            this.menuMonth.Click += new System.EventHandler(this.menuMonth_Click);
            // 
            // radMenuItem2
            // 
            this.radMenuItem2.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuVolumeChart,
            this.menuSpeedChart,
            this.menuOccupancyChart});
            this.radMenuItem2.Name = "radMenuItem2";
            this.radMenuItem2.Text = "Charts";
            // 
            // menuVolumeChart
            // 
            this.menuVolumeChart.CheckOnClick = true;
            this.menuVolumeChart.IsChecked = true;
            this.menuVolumeChart.Name = "menuVolumeChart";
            this.menuVolumeChart.Text = "Volume Chart";
            this.menuVolumeChart.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuVolumeChart.Click += new System.EventHandler(this.menuVolumeChart_Click);
            // 
            // menuSpeedChart
            // 
            this.menuSpeedChart.CheckOnClick = true;
            this.menuSpeedChart.IsChecked = true;
            this.menuSpeedChart.Name = "menuSpeedChart";
            this.menuSpeedChart.Text = "Speed Chart";
            this.menuSpeedChart.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuSpeedChart.Click += new System.EventHandler(this.menuSpeedChart_Click);
            // 
            // menuOccupancyChart
            // 
            this.menuOccupancyChart.CheckOnClick = true;
            this.menuOccupancyChart.IsChecked = true;
            this.menuOccupancyChart.Name = "menuOccupancyChart";
            this.menuOccupancyChart.Text = "Occupancy Chart";
            this.menuOccupancyChart.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuOccupancyChart.Click += new System.EventHandler(this.menuOccupancyChart_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuUS,
            this.menuEurope});
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Text = "Options";
            // 
            // menuUS
            // 
            this.menuUS.CheckOnClick = true;
            this.menuUS.IsChecked = true;
            this.menuUS.Name = "menuUS";
            this.menuUS.Text = "Use US Number System (.)";
            this.menuUS.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.menuUS.Click += new System.EventHandler(this.menuUS_Click);
            // 
            // menuEurope
            // 
            this.menuEurope.Name = "menuEurope";
            this.menuEurope.Text = "Use Europe Number System (,)";
            this.menuEurope.Click += new System.EventHandler(this.menuEurope_Click);
            // 
            // radMenuItem6
            // 
            this.radMenuItem6.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuExcel,
            this.menu3Card,
            this.menuText});
            this.radMenuItem6.Name = "radMenuItem6";
            this.radMenuItem6.Text = "Save To...";
            // 
            // menuExcel
            // 
            this.menuExcel.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItem8,
            this.radMenuItem9});
            this.menuExcel.Name = "menuExcel";
            this.menuExcel.Text = "Excel";
            // 
            // radMenuItem8
            // 
            this.radMenuItem8.Name = "radMenuItem8";
            this.radMenuItem8.Text = "Open File Immediately";
            this.radMenuItem8.Click += new System.EventHandler(this.menuOpenExcelFile_Click);
            // 
            // radMenuItem9
            // 
            this.radMenuItem9.Name = "radMenuItem9";
            this.radMenuItem9.Text = "Save To Disk";
            this.radMenuItem9.Click += new System.EventHandler(this.menuSaveExcelFile_Click);
            // 
            // menu3Card
            // 
            this.menu3Card.Name = "menu3Card";
            this.menu3Card.Text = "3Card";
            this.menu3Card.Click += new System.EventHandler(this.menu3Card_Click);
            // 
            // menuText
            // 
            this.menuText.Name = "menuText";
            this.menuText.Text = "Text";
            this.menuText.Click += new System.EventHandler(this.menuText_Click);
            // 
            // txtSensor
            // 
            this.txtSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSensor.Location = new System.Drawing.Point(62, 28);
            this.txtSensor.Name = "txtSensor";
            this.txtSensor.ReadOnly = true;
            this.txtSensor.Size = new System.Drawing.Size(530, 20);
            this.txtSensor.TabIndex = 17;
            // 
            // radThemeManager1
            // 
            themeSource1.StorageType = Telerik.WinControls.ThemeStorageType.Resource;
            themeSource1.ThemeLocation = "C:\\Program Files\\Telerik\\RadControls for WinForms Q3 2008\\bin\\Telerik.WinControls.Themes.Office2007Silver.dll";
            themeSource2.StorageType = Telerik.WinControls.ThemeStorageType.Resource;
            themeSource2.ThemeLocation = "C:\\Program Files\\Telerik\\RadControls for WinForms Q3 2008\\bin\\Telerik.WinControls.Themes.Office2007Black.dll";
            this.radThemeManager1.LoadedThemes.AddRange(new Telerik.WinControls.ThemeSource[] {
            themeSource1,
            themeSource2});
            // 
            // radMenu1
            // 
            this.radMenu1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItem3,
            this.menuColumns,
            this.radMenuItem1,
            this.menuLanes,
            this.radMenuItem5,
            this.radMenuItem2,
            this.menuOptions,
            this.radMenuItem6});
            this.radMenu1.Location = new System.Drawing.Point(0, 0);
            this.radMenu1.Name = "radMenu1";
            this.radMenu1.Size = new System.Drawing.Size(1052, 22);
            this.radMenu1.TabIndex = 12;
            this.radMenu1.Text = "radMenu1";
            this.radMenu1.ThemeName = "Windows7";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(1052, 618);
            this.Controls.Add(this.txtSensor);
            this.Controls.Add(this.radMenu1);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.radProgressBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grdData);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Obdelin DataExpress";
            ((System.ComponentModel.ISupportInitialize)(this.grdData.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radMenu1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Copies stored settings onto the menu check states; each key matches the one its click
        /// handler writes. It is called from the constructor after LoadSettings and does not redraw
        /// the grid, which stays empty until a file is loaded.
        /// </summary>
        public void SetUserSettings()
        {
            menuClass.IsChecked = UserSettingsManager.Instance.GetBoolValue("Class");
            menuDirection.IsChecked = UserSettingsManager.Instance.GetBoolValue("Direction");
            menuOccupancy.IsChecked = UserSettingsManager.Instance.GetBoolValue("Occupancy");
            menuSpeed.IsChecked = UserSettingsManager.Instance.GetBoolValue("Speed");
            menuVolume.IsChecked = UserSettingsManager.Instance.GetBoolValue("Volume");
            menuSpeed85.IsChecked = UserSettingsManager.Instance.GetBoolValue("Speed85");
            menuHeadway.IsChecked = UserSettingsManager.Instance.GetBoolValue("Headway");
            menuGap.IsChecked = UserSettingsManager.Instance.GetBoolValue("Gap");
            menuInterval.IsChecked = UserSettingsManager.Instance.GetBoolValue("Interval");
            menuSpeedBins.IsChecked = UserSettingsManager.Instance.GetBoolValue("SpeedBins");
            menuShowLanes.IsChecked = UserSettingsManager.Instance.GetBoolValue("Lanes");
            menuShowClass.IsChecked = UserSettingsManager.Instance.GetBoolValue("Class%");
            menuShowSpeed.IsChecked = UserSettingsManager.Instance.GetBoolValue("Speed%");
            menuVolumeChart.IsChecked = UserSettingsManager.Instance.GetBoolValue("VolumeChart");
            menuSpeedChart.IsChecked = UserSettingsManager.Instance.GetBoolValue("SpeedChart");
            menuOccupancyChart.IsChecked = UserSettingsManager.Instance.GetBoolValue("OccupancyChart");
            // All aggregation items are cleared first, so the switch below leaves exactly one
            // checked whatever InitializeComponent set.
            menuSensorInterval.IsChecked = false;
            menuFive.IsChecked = false;
            menuFifteen.IsChecked = false;
            menuHour.IsChecked = false;
            menuSixHour.IsChecked = false;
            menuTwelveHour.IsChecked = false;
            menuDay.IsChecked = false;
            menuWeek.IsChecked = false;
            menuMonth.IsChecked = false;

            // Only the exact value "Europe" selects the comma system; an empty, missing or any
            // other stored value falls back to US.
            if (string.IsNullOrEmpty(UserSettingsManager.Instance.GetStringValue("NumberSystem")))
            {
                menuUS.IsChecked = true;
                menuEurope.IsChecked = false;
            }
            else
            {
                if (UserSettingsManager.Instance.GetStringValue("NumberSystem") == "Europe")
                {
                    menuEurope.IsChecked = true;
                    menuUS.IsChecked = false;
                }
                else
                {
                    menuUS.IsChecked = true;
                    menuEurope.IsChecked = false;
                }
            }

            // The codes are the ones the aggregation click handlers write, so "6" means six hours,
            // "60" means one hour and "7" means seven days. An unknown code falls back to the
            // sensor interval, the same as an empty one.
            if (string.IsNullOrEmpty(UserSettingsManager.Instance.GetStringValue("Aggregation")))
            {
                menuSensorInterval.IsChecked = true;
            }
            else
            {
                switch (UserSettingsManager.Instance.GetStringValue("Aggregation"))
                {
                    case "Sensor": menuSensorInterval.IsChecked = true; break;
                    case "5": menuFive.IsChecked = true; break;
                    case "15": menuFifteen.IsChecked = true; break;
                    case "60": menuHour.IsChecked = true; break;
                    case "6": menuSixHour.IsChecked = true; break;
                    case "12": menuTwelveHour.IsChecked = true; break;
                    case "24": menuDay.IsChecked = true; break;
                    case "7": menuWeek.IsChecked = true; break;
                    case "Month": menuMonth.IsChecked = true; break;
                    default: menuSensorInterval.IsChecked = true; break;
                }
            }
        }

        /// <summary>
        /// Builds a new workbook from an export table. It always writes one sheet with every
        /// non-hidden column. While lane data is shown, it also writes one sheet per lane plus
        /// Volume, Speed and Occupancy pivot sheets with optional charts. It then either shows the
        /// running Excel application or saves the workbook. Any exception is reported in a message
        /// box, and the progress UI is hidden afterwards in both cases because that cleanup sits
        /// after the try/catch.
        /// </summary>
        private void OutputToExcel(DataTable dt, bool show)
        {
            try
            {
                // initialize progress bar
                radProgressBar1.Minimum = 0;
                radProgressBar1.Maximum = dt.Rows.Count;
                
                if (menuShowLanes.IsChecked)
                {
                    // With lanes shown the range is doubled, so 100 export rows give a maximum of
                    // 200; the per-lane sheets written after the main sheet receive the same bar.
                    radProgressBar1.Maximum = dt.Rows.Count * 2;
                }

                radProgressBar1.Step = 1;
                radProgressBar1.Value1 = 0;

                lblProgress.Visible = true;
                lblProgress.Refresh();
                radProgressBar1.Show();

                string file = "";
                ExcelManager.Instance.CreateNewWorkBook(file);
                // Worksheet name
                Excel.Worksheet worksheet = ExcelManager.Instance.GetWorksheet("SmartSensorData");

                // Only columns that GetExportDataTable left unhidden become headers, which keeps
                // the header row in line with the columns visible in the grid.
                List<string> headerNames = new List<string>();
                
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.ColumnMapping != MappingType.Hidden)
                    {
                        headerNames.Add(column.ColumnName);
                    }
                }

                // sets all the header formatting
                ExcelManager.Instance.SetHeader(worksheet, headerNames);

                // do the data
                ExcelManager.Instance.SetData(worksheet, dt, radProgressBar1);
                
                // Counts the visible columns. Inside the lane loop below, the same variable is
                // reset for each row and used as the write position in the new lane row.
                int colCount = 0;
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.ColumnMapping != MappingType.Hidden)
                    {
                        colCount += 1;
                    }
                }

                if (menuShowLanes.IsChecked)
                {
                    
                    // this part uses a dirty trick -- goes through the datatable once per lane which means multiple passes over data
                    // but its slightly better than copying every row to a new datatable twice and checking for each condition

                    // FIRST - do the data for each lane
                    foreach (string lane in _lanes)
                    {
                        // Each lane gets its own sheet named after the lane ID, with the same
                        // headers as the main sheet.
                        Excel.Worksheet laneSheet = ExcelManager.Instance.GetWorksheet(lane);
                        ExcelManager.Instance.SetHeader(laneSheet, headerNames);
                        DataTable laneTable = new DataTable();
                        int cols = 0;
                        // ignore collects the source indexes of hidden columns so that values can
                        // be copied by position into laneTable, which holds only the visible
                        // columns. For example, if Volume at index 2 is hidden, source index 3
                        // lands at laneTable index 2.
                        List<int> ignore = new List<int>();
                        
                        foreach (DataColumn column in dt.Columns)
                        {
                            if (column.ColumnMapping != MappingType.Hidden)
                            {
                                laneTable.Columns.Add(new DataColumn(column.ColumnName, column.DataType));
                            }
                            else
                            {
                                ignore.Add(cols);
                            }
                            cols += 1;
                        }

                        // just sets the rows that are this lane 
                        foreach (DataRow row in dt.Rows)
                        {
                            // Lane is compared as text, so lane IDs must match the _lanes entries
                            // exactly. Rows for other lanes are skipped on this pass, which means
                            // dt is read once per lane.
                            if (row["Lane"].ToString() == lane)
                            {
                                DataRow newRow = laneTable.NewRow();
                                colCount = 0;
                                for (int i = 0; i < row.ItemArray.Length; i++)
                                {
                                    if (!ignore.Contains(i))
                                    {
                                        newRow[colCount++] = row[i];
                                    }
                                }

                                laneTable.Rows.Add(newRow);
                            }
                        }

                        // set the actual data
                        ExcelManager.Instance.SetData(laneSheet, laneTable, radProgressBar1);
                        
                    }

                    // SECOND -- do charts data

                    foreach (DataColumn column in dt.Columns)
                    {
                        if (column.ColumnMapping != MappingType.Hidden)
                        {
                            // Each of these three columns, when visible, gets a pivot sheet with
                            // one row per timestamp and one column per lane; the optional chart is
                            // drawn from that sheet.
                            if (column.ColumnName == "Volume"
                            || column.ColumnName == "Speed"
                            || column.ColumnName == "Occupancy")
                            {
                                DataTable tempTable = new DataTable();
                                List<String> headers = new List<string>();
                                // These columns are added without a type, so they are string
                                // columns and the time and the values are stored as text.
                                tempTable.Columns.Add("Time");
                                headers.Add("Time");
                                foreach (string lane in _lanes)
                                {
                                    tempTable.Columns.Add(lane);
                                    headers.Add(lane);
                                }

                                Excel.Worksheet tempWork = ExcelManager.Instance.GetWorksheet(column.ColumnName + " Data");
                                ExcelManager.Instance.SetHeader(tempWork, headers);
                                // Maps each timestamp to one value slot per entry of _lanes. With
                                // _lanes ["1","2"] and rows (10:00, lane 1, 5) and (10:00, lane 2,
                                // 7), the entry for 10:00 holds ["5","7"]. A lane with no row at
                                // that time keeps a null slot, and a repeated time and lane pair
                                // overwrites the earlier value.
                                Dictionary<DateTime, String[]> parsedData = new Dictionary<DateTime, string[]>();

                                foreach (DataRow row in dt.Rows)
                                {
                                    // The cast relies on Time being a DateTime column, as
                                    // GetDataTable defines it.
                                    DateTime time = (DateTime)row["Time"];
                                    string lane = row["Lane"].ToString();
                                    string toStore = row[column.ColumnName].ToString();

                                    if (!parsedData.ContainsKey(time))
                                    {
                                        parsedData[time] = new string[_lanes.Count];
                                    }

                                    // Finds the slot by lane position; a lane that is not in
                                    // _lanes gets no slot, and its value is dropped.
                                    for (int j = 0; j < _lanes.Count; j++)
                                    {
                                        if (_lanes[j] == lane)
                                        {
                                            parsedData[time][j] = toStore;
                                            break;
                                        }
                                    }
                                }

                                foreach (DateTime time in parsedData.Keys)
                                {
                                    DataRow rw = tempTable.NewRow();
                                    rw[0] = time;

                                    for (int j = 0; j < _lanes.Count; j++)
                                    {
                                        rw[j + 1] = parsedData[time][j];
                                    }

                                    tempTable.Rows.Add(rw);
                                }

                                ExcelManager.Instance.SetData(tempWork, tempTable, radProgressBar1);

                                // Charts are created only inside the lane branch, so the three
                                // chart options have no effect while lane data is hidden. The
                                // letter taken from ColumnLetters at _lanes.Count and the pivot
                                // row count are passed along with the chart title.
                                if (column.ColumnName == "Volume" && menuVolumeChart.IsChecked)
                                {
                                    ExcelManager.Instance.CreateLaneChart(tempWork, ExcelManager.Instance.ColumnLetters[_lanes.Count], tempTable.Rows.Count, "Volume By Lane Chart");
                                }
                                else if (column.ColumnName == "Speed" && menuSpeedChart.IsChecked)
                                {
                                    ExcelManager.Instance.CreateLaneChart(tempWork, ExcelManager.Instance.ColumnLetters[_lanes.Count], tempTable.Rows.Count, "Speed By Lane Chart");
                                }
                                else if (column.ColumnName == "Occupancy" && menuOccupancyChart.IsChecked)
                                {
                                    ExcelManager.Instance.CreateLaneChart(tempWork, ExcelManager.Instance.ColumnLetters[_lanes.Count], tempTable.Rows.Count, "Occupancy By Lane Chart");
                                }
                            }
                        }
                    }
                }

                // With show set, the workbook is handed to the visible Excel application;
                // otherwise it goes to SaveFile.
                if (show)
                {
                    ExcelManager.Instance.ShowApplication();
                }
                else
                {
                    ExcelManager.Instance.SaveFile(file);
                }
                
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // COM errors from the Excel interop are caught before the general handler, which
                // must stay second. Both handlers show the full exception text, including the
                // stack trace.
                ShowMessage("Error accessing Excel: " + e.ToString(), true);
            }
            catch (Exception e)
            {
                ShowMessage("Error: " + e.ToString(), true);
            }

            // Runs after success and after a caught error alike.
            lblProgress.Visible = false;
            lblProgress.Refresh();
            radProgressBar1.Hide();
        }
      
        // resets the raw data store for use with current file
        // also resets the number of bins respectively, and the grid
        // ensures visibility of columns based on current settings
        private void ResetGrid()
        {
            // Clearing _lanes here, before ParseDataFile, makes the new file's lane IDs start a
            // fresh list. The bin counters are zeroed so that GetDataTable recomputes them.
            _rawData.Clear();
            _classColumns = 0;
            _speedBinColumns = 0;
            _lanes.Clear();

            // Column visibility is set from the menu state here; DisplayGrid later hides ClassN
            // and SpeedN columns beyond the counts found in the data.
            grdData.MasterGridViewTemplate.Columns["Volume"].IsVisible = menuVolume.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Speed"].IsVisible = menuSpeed.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Occupancy"].IsVisible = menuOccupancy.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Speed85"].IsVisible = menuSpeed85.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Headway"].IsVisible = menuHeadway.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Gap"].IsVisible = menuGap.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Interval"].IsVisible = menuInterval.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Correct"].IsVisible = menuDirection.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Wrong"].IsVisible = menuDirection.IsChecked;

            for (int i = 1; i <= NUM_CLASSES; i++)
            {
                grdData.MasterGridViewTemplate.Columns["Class" + i.ToString()].IsVisible = menuClass.IsChecked;
            }

            for (int i = 1; i <= NUM_SPEEDBINS; i++)
            {
                grdData.MasterGridViewTemplate.Columns["Speed" + i.ToString()].IsVisible = menuSpeedBins.IsChecked;
            }
        }
        
        // method that reads in all of the lines from the file and determines the type of SmartSensorData
        // will recognize a large number of file types/formats but still has some issues
        private void ParseDataFile(string fileName)
        {
            // The file is read into memory at once, so its handle is closed even when a line fails.
            StreamReader sr = new StreamReader(new MemoryStream(File.ReadAllBytes(fileName)));

            // Lives for one parse only. Its Location and Description come from header lines, and
            // its SensorID is passed into every record.
            SmartSensor sensor = new SmartSensor();

            // The type starts as SS125_133 and header lines may change it. Each data line is
            // parsed with the type in force when it is read, so header lines must come before data
            // lines to affect them.
            SSMFileType fileType = SSMFileType.SS125_133;
            // Collects key=value lines. A repeated key keeps its last value, and anything after a
            // second '=' is dropped, so "a=b=c" stores b under a.
            Dictionary<string, string> hidden = new Dictionary<string, string>();

            while (!sr.EndOfStream)
            {
                string newLine = sr.ReadLine();
                // Blank lines and lines containing five underscores in a row are skipped. The
                // tests below run in order, so a line containing '=' is always taken as key=value,
                // even if it also has '#' or starts with '|'.
                if (newLine.Trim().Length == 0 || newLine.IndexOf("_____") != -1)
                {
                    continue;
                }
                else if (newLine.IndexOf("=") != -1)
                {
                    string[] pair = newLine.Split('=');
                    if (pair.Length >= 2)
                    {
                        hidden[pair[0]] = pair[1];
                    }
                }
                else if (newLine.IndexOf("#") != -1)
                {
                    // Only the text between the first and second ':' is used, and its last two
                    // characters are removed before trimming. A value shorter than two characters
                    // throws, which menuLoadFile_Click reports as a parse failure.
                    string[] result = newLine.Split(':');

                    if (result.Length > 1)
                    {
                        if (result[0].IndexOf("DESCRIPTION") != -1)
                        {
                            sensor.Description = result[1].Remove(result[1].Length - 2).Trim();
                        }
                        else if (result[0].IndexOf("LOCATION") != -1)
                        {
                            sensor.Location = result[1].Remove(result[1].Length - 2).Trim();
                        }
                        else if (result[0].IndexOf("NOTES") != -1)
                        {
                            // A NOTES header switches the data lines that follow to the SS125_141
                            // layout.
                            fileType = SSMFileType.SS125_141;
                        }
                    }

                }
                else if (newLine.IndexOf("|") == 0)
                {
                    // Any line starting with '|' sets the SS105 layout. It is otherwise read like
                    // a '#' header, except that NOTES is not checked.
                    fileType = SSMFileType.SS105;
                    string[] result = newLine.Split(':');

                    if (result.Length > 1)
                    {
                        if (result[0].IndexOf("DESCRIPTION") != -1)
                        {
                            sensor.Description = result[1].Remove(result[1].Length - 2).Trim();
                        }
                        else if (result[0].IndexOf("LOCATION") != -1)
                        {
                            sensor.Location = result[1].Remove(result[1].Length - 2).Trim();
                        }
                    }
                }
                else
                {
                    SmartSensorData ssd = null;
                    // A line with no space is passed whole to SmartSensorData; any other line is
                    // split into tokens first.
                    if (newLine.IndexOf(" ") == -1)
                    {
                        ssd = new SmartSensorData(sensor.SensorID, newLine, fileType, menuUS.IsChecked);

                    }
                    else
                    {
                        // Fields are separated by two or more spaces, so a value containing a
                        // single space stays one token: "a b  c" gives ["a b", "c"]. For
                        // SS125_133, tabs are first turned into double spaces so that they
                        // separate fields too.
                        string[] delimiter = { "  " };

                        if (fileType == SSMFileType.SS125_133)
                        {
                            newLine = newLine.Replace("\t", "  ");
                        }

                        string[] fields = newLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                        List<string> tokens = new List<string>();

                        foreach (string field in fields)
                        {
                            string token = field.Trim();
                            if (token.Length > 0)
                            {
                                tokens.Add(token);
                            }
                        }

                        ssd = new SmartSensorData(sensor.SensorID, tokens, fileType, menuUS.IsChecked);
                    }

                    // Lanes are recorded in first-seen order, which sets the order of the lane
                    // menu and of the Excel lane columns.
                    if (!_lanes.Contains(ssd.LaneID))
                    {
                        _lanes.Add(ssd.LaneID);
                    }

                    _rawData.Add(ssd);
                }
            }

            // The lane menu is rebuilt here so that DisplayGrid, which menuLoadFile_Click calls
            // next, finds a checked item for every lane.
            CreateLaneMenu();
            txtSensor.Text = string.Format("{0} / {1}", sensor.Location, sensor.Description);
        }

        /// <summary>
        /// Removes every lane item, walking back from the end so the indexes stay valid and
        /// stopping before index 0 so the "Show Lane Data" toggle stays. It then adds one checked
        /// item per entry of _lanes, and each new item redraws the grid when clicked.
        /// </summary>
        public void CreateLaneMenu()
        {
            for (int i = menuLanes.Items.Count - 1; i > 0; i--)
            {
                menuLanes.Items.RemoveAt(i);
            }

            foreach (string lane in _lanes)
            {
                RadMenuItem menuItem = new RadMenuItem(lane);
                menuItem.CheckOnClick = true;
                menuItem.IsChecked = true;
                menuItem.Click += new EventHandler(laneMenuItem_Click);
                menuLanes.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// DisplayGrid and GetDataTable read the item's check state, flipped by CheckOnClick, to
        /// decide which lanes to include.
        /// </summary>
        private void laneMenuItem_Click(object sender, EventArgs e)
        {
            DisplayGrid();
        }

        // method that actually displays the grid based on current settings
        // aggregates the present data according to usre settings
        public void DisplayGrid()
        {
            // When the sensor interval is chosen, none of the branches below apply and the raw
            // records are shown unaggregated; lanes unchecked in the menu are then dropped row by
            // row in GetDataTable.
            List<SmartSensorData> aggregateData = _rawData;

            // With nothing loaded, the grid and _currentTable are left as they are.
            if (_rawData.Count == 0)
            {
                return;
            }

            // The first record in file order sets the start, floored to the hour: 07:43:12 becomes
            // 07:00:00.
            DateTime startTime = _rawData[0].Timestamp;

            // easy to round here, not so easy later
            startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, 0, 0);

            // we rebuild this every time rather than keeping track of intervals, just to be safe
            List<string> lanes = new List<string>();
            // The checked lanes are listed in _lanes order by matching each lane against the text
            // of every menu item.
            foreach (string lane in _lanes)
            {
                foreach (RadMenuItem item in menuLanes.Items)
                {
                    if (item.Text == lane && item.IsChecked)
                    {
                        lanes.Add(lane);
                    }
                }
            }
            
            // The first checked choice wins; the click handlers keep only one checked.
            if (menuFive.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, FIVE_MINUTES, lanes);
            }
            else if (menuFifteen.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, FIFTEEN_MINUTES, lanes);
            }
            else if (menuHour.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, HOUR, lanes);
            }
            else if (menuSixHour.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, SIX_HOURS, lanes);
            }
            else if (menuTwelveHour.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, TWELVE_HOURS, lanes);
            }
            else if (menuDay.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, DAY, lanes);
            }
            else if (menuWeek.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanes(_rawData, startTime, WEEK, lanes);
            }
            else if (menuMonth.IsChecked)
            {
                // The month choice uses a separate method that takes no span length.
                aggregateData = AggregationHelper.Instance.GetAggregateForSensorByLanesByMonth(_rawData, startTime, lanes);
            }

            // With lane data hidden, AggregateByLane combines the lanes and the Lane column is
            // hidden; with lane data shown, the Lane column is made visible again.
            if (!menuShowLanes.IsChecked)
            {
                aggregateData = AggregationHelper.Instance.AggregateByLane(aggregateData, lanes);
                grdData.MasterGridViewTemplate.Columns["Lane"].IsVisible = false;
            }
            else
            {
                grdData.MasterGridViewTemplate.Columns["Lane"].IsVisible = true;
            }

            // GetDataTable also recomputes _classColumns and _speedBinColumns, so the visibility
            // loops below must come after it.
            _currentTable = GetDataTable(aggregateData);

            foreach (GridViewDataColumn column in grdData.MasterGridViewTemplate.Columns)
            {
                column.BestFit();
            }

            // Columns above the widest class count are hidden. Columns within it keep the
            // visibility set by ResetGrid or menuClass_Click and only get their number culture
            // set.
            for (int i = 1; i <= NUM_CLASSES; i++)
            {
                if (i > _classColumns)
                {
                    grdData.MasterGridViewTemplate.Columns["Class" + i.ToString()].IsVisible = false;
                }
                else
                {
                    // change number formatting
                    if (menuEurope.IsChecked)
                    {
                        grdData.MasterTemplate.Columns["Class" + i.ToString()].FormatInfo = new CultureInfo("fr-FR");
                    }
                    else
                    {
                        grdData.MasterTemplate.Columns["Class" + i.ToString()].FormatInfo = new CultureInfo("en-US");
                    }
                       
                }
            }

            // Speed bin columns are hidden the same way, but their visible columns get no culture
            // of their own.
            for (int i = 1; i <= NUM_SPEEDBINS; i++)
            {
                if (i > _speedBinColumns)
                {
                    grdData.MasterGridViewTemplate.Columns["Speed" + i.ToString()].IsVisible = false;
                }
            }


            // change number formatting
            if (menuEurope.IsChecked)
            {
                grdData.MasterTemplate.Columns["Speed"].FormatInfo = new CultureInfo("fr-FR");
                grdData.MasterTemplate.Columns["Occupancy"].FormatInfo = new CultureInfo("fr-FR");
                grdData.MasterTemplate.Columns["Speed85"].FormatInfo = new CultureInfo("fr-FR");
                grdData.MasterTemplate.Columns["Volume"].FormatInfo = new CultureInfo("fr-FR");
                grdData.MasterTemplate.Columns["Headway"].FormatInfo = new CultureInfo("fr-FR");
                grdData.MasterTemplate.Columns["Gap"].FormatInfo = new CultureInfo("fr-FR");
            }
            else
            {
                grdData.MasterTemplate.Columns["Speed"].FormatInfo = new CultureInfo("en-US");
                grdData.MasterTemplate.Columns["Speed85"].FormatInfo = new CultureInfo("en-US");
                grdData.MasterTemplate.Columns["Volume"].FormatInfo = new CultureInfo("en-US");
                grdData.MasterTemplate.Columns["Occupancy"].FormatInfo = new CultureInfo("en-US");
                grdData.MasterTemplate.Columns["Headway"].FormatInfo = new CultureInfo("en-US");
                grdData.MasterTemplate.Columns["Gap"].FormatInfo = new CultureInfo("en-US");
            }

            // With column generation off, binding fills only the designer columns, each one by its
            // FieldName.
            grdData.MasterGridViewTemplate.AutoGenerateColumns = false;
            grdData.DataSource = new DataView(_currentTable);
            grdData.MasterGridViewTemplate.BestFitColumns();
        }
        
        // method that takes a list of aggregated smartsensordata and makes it into a datatable so it can be easily added  
        // to the grid or even pushed into a spreadsheet
        private DataTable GetDataTable(List<SmartSensorData> data)
        {
            // to figure out  the number of columns for the class/speedbin data we count the longest
            // datagram in the set passed in and make all the rows triviially align despite the 
            // number of columns
            DataTable dt = new DataTable("Data");
            
            // we construct the datatable to match what we want to be seen and there are many
            // put into it that are then just hidden in the grid
            dt.Columns.Add(new DataColumn("Time", typeof(System.DateTime)));
            // Values are written into each row by position with col++, so the column order here
            // must match the order of the assignments below, and the names must match the grid
            // columns' FieldName.
            dt.Columns.Add(new DataColumn("Lane", typeof(string)));
            dt.Columns.Add(new DataColumn("Volume", typeof(int)));
            dt.Columns.Add(new DataColumn("Speed", typeof(double)));
            dt.Columns.Add(new DataColumn("Occupancy", typeof(double)));
            dt.Columns.Add(new DataColumn("Speed85", typeof(double)));
            dt.Columns.Add(new DataColumn("Headway", typeof(double)));
            dt.Columns.Add(new DataColumn("Gap", typeof(double)));
            dt.Columns.Add(new DataColumn("Interval", typeof(int)));
            dt.Columns.Add(new DataColumn("Class1", typeof(string)));
            dt.Columns.Add(new DataColumn("Class2", typeof(string)));
            dt.Columns.Add(new DataColumn("Class3", typeof(string)));
            dt.Columns.Add(new DataColumn("Class4", typeof(string)));
            dt.Columns.Add(new DataColumn("Class5", typeof(string)));
            dt.Columns.Add(new DataColumn("Class6", typeof(string)));
            dt.Columns.Add(new DataColumn("Class7", typeof(string)));
            dt.Columns.Add(new DataColumn("Class8", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed1", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed2", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed3", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed4", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed5", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed6", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed7", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed8", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed9", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed10", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed11", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed12", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed13", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed14", typeof(string)));
            dt.Columns.Add(new DataColumn("Speed15", typeof(string)));
            dt.Columns.Add(new DataColumn("Correct", typeof(string)));
            dt.Columns.Add(new DataColumn("Wrong", typeof(string)));

            // Recomputed for this data set; _speedBinColumns is not reset here and only grows.
            _classColumns = 0;
            foreach (SmartSensorData ssd in data)
            {
                // The widest record sets the count: records with 6 and 8 class values give 8, and
                // the record with 6 values gets "--" in Class7 and Class8.
                if (ssd.ClassData.Count > _classColumns)
                {
                    _classColumns = ssd.ClassData.Count;
                }
                if (ssd.SpeedBins.Count > _speedBinColumns)
                {
                    _speedBinColumns = ssd.SpeedBins.Count;
                }

                DataRow row = dt.NewRow();

                int col = 0;
                // The timestamp is written before the lane check. A row for an unchecked lane is
                // never added, so its partial values are discarded.
                row[col++] = ssd.Timestamp;

                // check to see if lane should be displayed
                bool lanes = true;

                // A lane ID that matches no menu item keeps its row.
                foreach (RadMenuItem item in menuLanes.Items)
                {
                    if (item.Text == ssd.LaneID)
                    {
                        if (!item.IsChecked)
                        {
                            lanes = false;
                            break;
                        }
                    }
                }

                if (lanes)
                {
                    row[col++] = ssd.LaneID;
                    row[col++] = ssd.Volume;
                    row[col++] = Math.Round(ssd.Speed, 1);
                    row[col++] = Math.Round(ssd.Occupancy, 1);
                    row[col++] = Math.Round(ssd.Speed85, 1);
                    row[col++] = Math.Round(ssd.Headway, 1);
                    row[col++] = Math.Round(ssd.Gap, 1);
                    row[col++] = ssd.Interval;

                    for (int i = 0; i < NUM_CLASSES; i++)
                    {
                        if (ssd.ClassData.Count > i)
                        {
                            if (menuShowClass.IsChecked)
                            {
                                // Percent cells are text with one decimal place and a '%' sign: a
                                // fraction of 0.1234 becomes "12.3%" with en-US and "12,3%" with
                                // fr-FR. The choice follows menuUS, not menuEurope.
                                List<double> percents = ssd.GetClassesAsPercents();
                                if (!menuUS.IsChecked)
                                {
                                    row[col++] = string.Format(new CultureInfo("fr-FR"), "{0:0.0}%", percents[i] * 100);
                                }
                                else
                                {
                                    row[col++] = string.Format(new CultureInfo("en-US"), "{0:0.0}%", percents[i] * 100);
                                }
                            }
                            else
                            {
                                row[col++] = ssd.ClassData[i].ToString();
                            }
                        }
                        else
                        {
                            // Slots past the record's own class count are filled with "--", so
                            // every row has all eight class cells.
                            row[col++] = "--";
                        }
                    }

                    for (int i = 0; i < NUM_SPEEDBINS; i++)
                    {
                        if (ssd.SpeedBins.Count > i)
                        {
                            if (menuShowSpeed.IsChecked)
                            {
                                // Speed bin percents use the same format and culture choice as the
                                // class percents above.
                                List<double> percents = ssd.GetSpeedBinsAsPercents();
                                if (!menuUS.IsChecked)
                                {
                                    row[col++] = string.Format(new CultureInfo("fr-FR"), "{0:0.0}%", percents[i] * 100);
                                }
                                else
                                {
                                    row[col++] = string.Format(new CultureInfo("en-US"), "{0:0.0}%", percents[i] * 100);
                                }
                            }
                            else
                            {
                                row[col++] = ssd.SpeedBins[i].ToString();
                            }
                        }
                        else
                        {
                            row[col++] = "--";
                        }
                    }

                    // A direction count of -1 is shown as "--"; any other value is written as its
                    // text.
                    if (ssd.CorrectDirection == -1)
                    {
                        row[col++] = "--";
                    }
                    else
                    {
                        row[col++] = ssd.CorrectDirection.ToString();
                    }

                    if (ssd.WrongDirection == -1)
                    {
                        row[col++] = "--";
                    }
                    else
                    {
                        row[col++] = ssd.WrongDirection.ToString();
                    }

                    dt.Rows.Add(row);
                }
            }

            return dt;
        }

        // method to get an export usable datatable with the visible columns across
        // this method and exports in the known sorted order the user has se
        private DataTable GetExportDataTable(DataTable sourceTable)
        {
            // The export rows are sorted with the grid's current sort expression, so the file
            // matches the order shown on screen.
            DataView dvToExport = new DataView(sourceTable);
            dvToExport.Sort = grdData.MasterTemplate.SortDescriptors.Expression;

            for (int i = 0; i < dvToExport.Table.Columns.Count; i++)
            {
                DataColumn column = dvToExport.Table.Columns[i];
                // Each table column must have a grid column of the same name, because the hidden
                // flag is taken from that grid column's visibility.
                if (!grdData.MasterTemplate.Columns[column.ColumnName].IsVisible)
                {
                    // The hidden flag is set on the source table's own columns, and cleared below
                    // when the column is shown again. Later exports use this flag to skip the
                    // column.
                    column.ColumnMapping = MappingType.Hidden;
                }
                else
                {
                    column.ColumnMapping = MappingType.Element;
                }
            }

            // Clone copies the schema without rows; OutputToExcel reads the column mapping flags
            // from this copy to skip columns.
            DataTable export = dvToExport.Table.Clone();
            export.TableName = "DataQuery";


            // ImportRow copies each row in the view's sorted order.
            foreach (DataRowView dRV in dvToExport)
            {
                export.ImportRow(dRV.Row);
            }
            return export;
        }

        #region MenuItem Events

        /// <summary>
        /// Single-column toggles store the new check state under their settings key and show or
        /// hide the matching grid column in place, without rebuilding the table. The other
        /// single-column handlers below work the same way.
        /// </summary>
        private void menuVolume_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Volume", menuVolume.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Volume"].IsVisible = menuVolume.IsChecked;
            grdData.Refresh();
        }

        private void menuSpeed_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Speed", menuSpeed.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Speed"].IsVisible = menuSpeed.IsChecked;
            grdData.Refresh();
        }

        /// <summary>
        /// Checking the item shows only Class1 up to _classColumns, while unchecking it hides all
        /// eight. With _classColumns at 5, checking shows Class1–Class5 and leaves Class6–Class8 as
        /// they are.
        /// </summary>
        private void menuClass_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Class", menuClass.IsChecked);
            for (int i = 1; i <= NUM_CLASSES; i++)
            {
                if (i <= _classColumns || !menuClass.IsChecked)
                {
                    grdData.MasterGridViewTemplate.Columns["Class" + i].IsVisible = menuClass.IsChecked;
                }

                grdData.MasterGridViewTemplate.Columns["Class" + i].BestFit();
                grdData.Refresh();
            }
        }

        private void menuGap_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Gap", menuGap.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Gap"].IsVisible = menuGap.IsChecked;
            grdData.Refresh();
        }

        private void menuHeadway_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Headway", menuHeadway.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Headway"].IsVisible = menuHeadway.IsChecked;
            grdData.Refresh();
        }

        private void menuSpeed85_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Speed85", menuSpeed85.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Speed85"].IsVisible = menuSpeed85.IsChecked;
            grdData.Refresh();
        }

        private void menuOccupancy_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Occupancy", menuOccupancy.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Occupancy"].IsVisible = menuOccupancy.IsChecked;
            grdData.Refresh();
        }

        private void menuInterval_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Interval", menuInterval.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Interval"].IsVisible = menuInterval.IsChecked;
            grdData.Refresh();
        }

        /// <summary>
        /// GetDataTable writes the percent display into the cell text, so the table is rebuilt
        /// through DisplayGrid instead of toggling a column.
        /// </summary>
        private void menuShowClass_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Class%", menuShowClass.IsChecked);
            DisplayGrid();
        }

        /// <summary>
        /// Rebuilds the table for the same reason as menuShowClass_Click.
        /// </summary>
        private void menuShowSpeed_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Speed%", menuShowSpeed.IsChecked);
            DisplayGrid();
        }

        /// <summary>
        /// Follows the same rule as menuClass_Click, bounded by _speedBinColumns for Speed1 through
        /// Speed15.
        /// </summary>
        private void menuSpeedBins_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("SpeedBins", menuSpeedBins.IsChecked);
            for (int i = 1; i <= NUM_SPEEDBINS; i++)
            {
                if (i <= _speedBinColumns || !menuSpeedBins.IsChecked)
                {
                    grdData.MasterGridViewTemplate.Columns["Speed" + i].IsVisible = menuSpeedBins.IsChecked;
                }

                grdData.MasterGridViewTemplate.Columns["Speed" + i].BestFit();
                grdData.Refresh();
            }
        }

        /// <summary>
        /// Switching the lane display changes whether lanes are combined, so the grid is rebuilt.
        /// </summary>
        private void menuShowLanes_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Lanes", menuShowLanes.IsChecked);
            DisplayGrid();
        }

        /// <summary>
        /// Asks before discarding loaded data; declining, or cancelling the file dialog, leaves
        /// everything as it was.
        /// </summary>
        private void menuLoadFile_Click(object sender, EventArgs e)
        {
            if (_rawData.Count > 0)
            {
                DialogResult check = MessageBox.Show("There is already a data file in memory.  Do you wish to abandon the current loaded data?", "Open New File", MessageBoxButtons.YesNo);
                if (check == DialogResult.No)
                {
                    return;
                }
            }

            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.Cancel)
            {
                return;
            }

            // Runs only after a file has been chosen, and clears the old data before parsing.
            ResetGrid();

            try
            {
                ParseDataFile(openFileDialog1.FileName);

            }
            catch (Exception)
            {
                // On a parse error, the records read before the failing line remain in _rawData
                // and DisplayGrid is skipped, so the grid keeps its previous table.
                ShowMessage("This file could not be parsed -- incorrect format...", true);
                return;
            }

            DisplayGrid();
        }

        /// <summary>
        /// Every aggregation click stores its code first. If the item now reads unchecked, the
        /// click turned off the active choice, so the item is checked again and the grid is left
        /// alone. Otherwise the other eight items are unchecked and the grid is redrawn. The
        /// handlers below follow the same pattern.
        /// </summary>
        private void menuSensorInterval_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "Sensor");
            if (!menuSensorInterval.IsChecked)
            {
                menuSensorInterval.IsChecked = true;
            }
            else
            {
                menuFive.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuFive_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "5");
            if (!menuFive.IsChecked)
            {
                menuFive.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuFifteen_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "15");
            if (!menuFifteen.IsChecked)
            {
                menuFifteen.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFive.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuHour_Click(object sender, EventArgs e)
        {
            // "60" stands for one hour and must stay distinct from the "6" that menuSixHour_Click
            // stores.
            UserSettingsManager.Instance.SetStringValue("Aggregation", "60");
            if (!menuHour.IsChecked)
            {
                menuHour.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuFive.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        /// <summary>
        /// Exports the visible columns of the current table, in grid sort order, and opens them in
        /// Excel; with nothing loaded it returns at once.
        /// </summary>
        private void menuOpenExcelFile_Click(object sender, EventArgs e)
        {
            if (_rawData.Count == 0)
            {
                return;
            }

            DataTable exportTable = GetExportDataTable(_currentTable);
            OutputToExcel(exportTable, true);
        }

        /// <summary>
        /// Runs the same export as menuOpenExcelFile_Click, but the workbook goes to SaveFile
        /// instead of being shown.
        /// </summary>
        private void menuSaveExcelFile_Click(object sender, EventArgs e)
        {
            if (_rawData.Count == 0)
            {
                return;
            }

            DataTable exportTable = GetExportDataTable(_currentTable);
            OutputToExcel(exportTable, false);
        }

        private void menuSixHour_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "6");
            if (!menuSixHour.IsChecked)
            {
                menuSixHour.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuFive.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;

                DisplayGrid();
            }
        }

        private void menuTwelveHour_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "12");
            if (!menuTwelveHour.IsChecked)
            {
                menuTwelveHour.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuFive.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuDay_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "24");
            if (!menuDay.IsChecked)
            {
                menuDay.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuFive.IsChecked = false;
                menuMonth.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuWeek_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "7");
            if (!menuWeek.IsChecked)
            {
                menuWeek.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuMonth.IsChecked = false;
                menuFive.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuMonth_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("Aggregation", "Month");
            if (!menuMonth.IsChecked)
            {
                menuMonth.IsChecked = true;
            }
            else
            {
                menuSensorInterval.IsChecked = false;
                menuFifteen.IsChecked = false;
                menuHour.IsChecked = false;
                menuSixHour.IsChecked = false;
                menuTwelveHour.IsChecked = false;
                menuDay.IsChecked = false;
                menuFive.IsChecked = false;
                menuWeek.IsChecked = false;
                DisplayGrid();
            }
        }

        private void menuDirection_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("Direction", menuDirection.IsChecked);
            grdData.MasterGridViewTemplate.Columns["Correct"].IsVisible = menuDirection.IsChecked;
            grdData.MasterGridViewTemplate.Columns["Wrong"].IsVisible = menuDirection.IsChecked;
            grdData.Refresh();
        }

        /// <summary>
        /// Only stores the flag; OutputToExcel reads the item's check state when the next export
        /// builds the Volume chart.
        /// </summary>
        private void menuVolumeChart_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("VolumeChart", menuVolumeChart.IsChecked);
        }

        private void menuSpeedChart_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("SpeedChart", menuSpeedChart.IsChecked);
        }

        private void menuOccupancyChart_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetBoolValue("OccupancyChart", menuOccupancyChart.IsChecked);
        }
        
        /// <summary>
        /// Keeps the pair exclusive and redraws, so the grid cultures and percent strings change.
        /// Records already parsed are not read again; the number system passed to SmartSensorData
        /// applies only to the next file loaded.
        /// </summary>
        private void menuUS_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("NumberSystem", "US");

            if (!menuUS.IsChecked)
            {
                menuUS.IsChecked = true;
            }

            menuEurope.IsChecked = false;
            DisplayGrid();
        }

        /// <summary>
        /// Mirrors menuUS_Click for the comma system.
        /// </summary>
        private void menuEurope_Click(object sender, EventArgs e)
        {
            UserSettingsManager.Instance.SetStringValue("NumberSystem", "Europe");

            if (!menuEurope.IsChecked)
            {
                menuEurope.IsChecked = true;
            }

            menuUS.IsChecked = false;
            DisplayGrid();
        }

        /// <summary>
        /// Works from _rawData rather than the displayed table, so aggregation, hidden columns and
        /// lane checks do not affect the output. A false result shows no message, an exception
        /// shows its message, and the finally block hides the progress UI in every case.
        /// </summary>
        private void menu3Card_Click(object sender, EventArgs e)
        {
            // initialize progress bar
            radProgressBar1.Minimum = 0;
            radProgressBar1.Maximum = _rawData.Count;
            radProgressBar1.Step = 1;
            radProgressBar1.Value1 = 0;

            lblProgress.Visible = true;
            lblProgress.Refresh();
            radProgressBar1.Show();

            try
            {
                if (ThreeCardManager.Instance.Create3CardFile(_rawData, _lanes, radProgressBar1))
                {
                    ShowMessage("3Card File Created Successfully!", false);
                }
            }
            catch (Exception ex)
            {
                ShowMessage("ERROR Creating 3Card File: " + ex.Message, true);
            }
            finally
            {
                lblProgress.Visible = false;
                lblProgress.Refresh();
                radProgressBar1.Hide();
            }
        }

        private void menuText_Click(object sender, EventArgs e)
        {
            // As with the Excel export, there is no table to write while nothing is loaded.
            if (_rawData.Count == 0)
            {
                return;
            }

            // Uses the same export table as the Excel export: visible columns in grid sort order.
            DataTable dt = GetExportDataTable(_currentTable);

            // initialize progress bar
            radProgressBar1.Minimum = 0;
            radProgressBar1.Maximum = dt.Rows.Count;
            radProgressBar1.Step = 1;
            radProgressBar1.Value1 = 0;

            lblProgress.Visible = true;
            lblProgress.Refresh();
            radProgressBar1.Show();

            try
            {
                // The state of menuUS is passed to the text writer, and the success message
                // appears only when the writer returns true.
                if (ThreeCardManager.Instance.CreateTextFile(dt, radProgressBar1, menuUS.IsChecked))
                {
                    ShowMessage("Text File Created Successfully!", false);
                }
            }
            catch (Exception ex)
            {
                ShowMessage("ERROR Completing Text File: " + ex.Message, true);
            }
            finally
            {
                lblProgress.Visible = false;
                lblProgress.Refresh();
                radProgressBar1.Hide();
            }
        }

        #endregion

        // easy way to globally/quickly change the appearance of message popups
        // division from "Success" messages and "Error" messages is helpful
        public void ShowMessage(string message, bool error)
        {
            // The caption is left empty; the error flag only chooses between the Error and
            // Information icons.
            MessageBox.Show(message, "", MessageBoxButtons.OK, error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}

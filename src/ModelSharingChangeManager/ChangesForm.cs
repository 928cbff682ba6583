/*
 * Shows model sharing changes in a tabbed window: six tables passed in are bound to read-only
 * grids, sorted, filtered by status through the check boxes, and tabs whose table is null or empty
 * are removed. Every check box change runs ApplyCheckBoxFilters, which rebuilds each table's
 * DefaultView.RowFilter from GetOrFilter strings and passes the same flags, with the added,
 * modified and modifiedmodified lists, to VisibilityHandler. Releasing the mouse on the physical
 * objects grid selects the matching model objects by GUID and can zoom to them. A model load
 * closes the form while the plugin's ActiveDialog flag is set, and closing the form resets that
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.ModelInternal;


namespace ModelSharingChangeManager
{
	/// <summary>
	/// Holds no state of its own beyond the tables and lists given to the constructor, which it
	/// filters in place through their default views.
	/// </summary>
	public class ChangesForm : Form
	{

		#region Fields

        private DataTable environmentData;
        private DataTable optionsData;
		private DataTable otherObjects;
		private DataTable drawings;
		private DataTable physicalObjects;
		private DataTable files;

        /// <summary>
        /// These three lists are not read here; they are only handed to
        /// VisibilityHandler.VisibilityActions together with the check box flags.
        /// </summary>
        ArrayList added;
        ArrayList modified;
        ArrayList modifiedmodified;

        private TabPage tabPageEnvironmentData;
        private DataGridView dataGridView4;
        private Button button2;
        private GroupBox groupBox1;
        private Button button1;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox3;
        private TabControl tabControl1;
        private TabPage tabPagePhysicalObjects;
        private TabPage tabPageDrawings;
        private TabPage tabPageOtherObjects;
        private DataGridView dataGridView1;
        private DataGridView dataGridView2;
        private DataGridView dataGridView3;
        private IContainer components;
        private TabPage tabPageFiles;
        private DataGridView dataGridView5;
        private CheckBox zoomToSelectedCheckBox;
        private CheckBox checkBox4;
        private HelpProvider helpProvider1;
        private TabPage tabPageOptions;
        private DataGridView dataGridView6;
        /// <summary>
        /// Kept as a field so Dispose can unregister the ModelLoad handler registered in the
        /// constructor.
        /// </summary>
        private Tekla.Structures.Model.Events events;

		#endregion Fields


		#region Constructors

		public ChangesForm(DataTable physicalObjectsIn, DataTable drawingsIn, DataTable otherObjectsIn, DataTable environmentDataIn, DataTable optionsDataIn, DataTable filesIn, ArrayList added, ArrayList modified, ArrayList modifiedModified)
		{
			physicalObjects = physicalObjectsIn;
			drawings = drawingsIn;
			otherObjects = otherObjectsIn;
			environmentData = environmentDataIn;
			optionsData = optionsDataIn;
			files = filesIn;
            this.added  = added;
            this.modified = modified;
            this.modifiedmodified = modifiedModified;
			// Must run before ReadDataAndFillTable, because the grids, tab pages and check boxes
			// it fills are created in InitializeComponent.
			InitializeComponent();
			ReadDataAndFillTable();
			InitializeHelp();
            events = new Tekla.Structures.Model.Events();
            // The handler tests the static ActiveDialog flag, so it only closes the form while
            // that flag is still set; ChangesFormFormClosing sets it back to false.
            events.ModelLoad += delegate()
            {
                if (ModelSharingChangeManagerPlugin.ActiveDialog) Close();
            };
            events.Register();
		}
		#endregion Constructors

		#region EventHandlers

		private void CloseButtonClick(object sender, EventArgs e)
		{
			Close();
		}

        private void DataGridView1CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			ArrayList objects = new ArrayList();

            for ( int i = 0; i < dataGridView1.RowCount; i++ )
            for ( int j = 0; j < dataGridView1.ColumnCount; j++ )
            {
                // A row counts once: the first selected cell found in it adds its object, and the
                // break then leaves the column loop.
                if (dataGridView1.Rows[i].Cells[j].Selected)
                {
                    try
                    {
                        // The Beam only carries the identifier looked up from the row's GUID cell;
                        // Select() then reads the model object with that identifier.
                        Beam part = new Beam();
                        part.Identifier = ModelAndProject.CurrentModel.GetIdentifierByGUID(dataGridView1.Rows[i].Cells["GUID"].Value.ToString());
                        part.Select();
                        objects.Add(part);
                    }

                    catch (Exception except)
                    {
                        // A row whose GUID cannot be resolved is logged and the scan goes on to
                        // the next cell instead of stopping the whole selection.
                        System.Diagnostics.Trace.WriteLine(except.ToString());
                        continue;
                    }

                    break;
                }
            }

			// Replaces the current model selection with the gathered objects; with no rows
			// resolved the list passed in is empty.
			ModelObjectSelector selector = new ModelObjectSelector();
			selector.Select(objects);

			// The zoom check box has no event handler and is only read here, when the mouse is
			// released.
			if (zoomToSelectedCheckBox.Checked)
			{
				//zooms to that section of the model that the objects selected occupies
				Tekla.Structures.ModelInternal.Operation.dotStartAction("ZoomToSelected", string.Empty);
			}
		}

        /// <summary>
        /// Wired to DataBindingComplete: the grid recreates its rows when it is shown and on every
        /// new filter, so the colors are set again each time.
        /// </summary>
        private void DataGridView1DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Color the rows that were created during populate
            for (int i = 0; i < dataGridView1.RowCount; i++)
            {
                // Rows are compared by the localized texts of the status column name and the
                // inserted status value, so both must translate the same way as the cell contents.
                if (dataGridView1.Rows[i].Cells[Env.Localization.GetText("albl_Status")].Value.ToString() == Env.Localization.GetText("albl_OBJECT_INSERTED"))
                {
                    DataGridViewRow row = dataGridView1.Rows[i];
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                }
            }
        }

		#endregion EventHandlers

		#region Methods

		/// <summary>
		/// Picks the help file in three steps: the current language's model_sharing.chm, then the
		/// English one, and help.chm in the English folder if neither exists; that last path is not
		/// checked.
		/// </summary>
		private void InitializeHelp()
		{
            string fileName = "model_sharing.chm";
			string localizationFilePath = Env.XsdirSetting + @"\nt\help\" + Env.Localization.Language + @"\" + fileName; //for localizated help
			string urlPath = Env.XsdirSetting + @"\nt\help\enu\" + fileName;
			string alternateFileName = Env.XsdirSetting + @"\nt\help\enu\" + "help.chm";

			if (File.Exists(localizationFilePath))
			{
				fileName = localizationFilePath;
			}
			else if (File.Exists(urlPath))
			{
				fileName = urlPath;
			}
			else
			{
				fileName = alternateFileName;
			}

            string keyword = "ModelSharing/ms_show_changes.html";

			if (!string.IsNullOrEmpty(fileName))
			{
				helpProvider1.HelpNamespace = fileName;
				if (!string.IsNullOrEmpty(keyword))
				{
					helpProvider1.SetHelpKeyword(this, keyword);
				}
			}
		}

		private void ReadDataAndFillTable()
		{
            // Called with all three flags true before any filter exists; ApplyCheckBoxFilters
            // below calls it again with the check box values.
            VisibilityHandler.VisibilityActions(true, true, true, added, modified, modifiedmodified);

            dataGridView1.DataSource = physicalObjects;

            // The indexer returns null when no column has that localized name, so the sort is
            // skipped rather than failing.
            DataGridViewColumn sortColumn = dataGridView1.Columns[Env.Localization.GetText("albl_Type")];

            if (sortColumn != null)
            {
                dataGridView1.Sort(sortColumn, ListSortDirection.Ascending);
            }

            dataGridView2.DataSource = drawings;
			sortColumn = dataGridView2.Columns[Env.Localization.GetText("albl_Status")];
			if (sortColumn != null)
			{
				dataGridView2.Sort(sortColumn, ListSortDirection.Ascending);
			}

			dataGridView3.DataSource = otherObjects;
			sortColumn = dataGridView3.Columns[Env.Localization.GetText("albl_Type")];
			if (sortColumn != null)
			{
				dataGridView3.Sort(sortColumn, ListSortDirection.Ascending);
			}

            dataGridView4.DataSource = files;
            sortColumn = dataGridView4.Columns[Env.Localization.GetText("albl_Status")];
            if (sortColumn != null)
            {
                dataGridView4.Sort(sortColumn, ListSortDirection.Ascending);
            }

            dataGridView5.DataSource = environmentData;
            sortColumn = dataGridView5.Columns[Env.Localization.GetText("albl_Status")];
            if (sortColumn != null)
            {
                dataGridView5.Sort(sortColumn, ListSortDirection.Ascending);
            }

            dataGridView6.DataSource = optionsData;
            sortColumn = dataGridView6.Columns[Env.Localization.GetText("albl_Status")];
            if (sortColumn != null)
            {
                dataGridView6.Sort(sortColumn, ListSortDirection.Ascending);
            }
			
			// Translates the albl_ texts set in InitializeComponent; filtering runs after it, and
			// GetOrFilter translates its own keys as well.
			Env.Localization.Localize(this);
            ApplyCheckBoxFilters();


            // Tabs are removed only after binding and filtering, so an empty table still has a
            // grid bound to it but is never shown.
            if (physicalObjects == null ||physicalObjects.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPagePhysicalObjects);
            }

            if (otherObjects == null || otherObjects.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPageOtherObjects);
            }

            if (drawings == null || drawings.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPageDrawings);
            }

            if (files == null || files.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPageFiles);
            }

            if (environmentData == null || environmentData.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPageEnvironmentData);
            }

            if (optionsData == null || optionsData.Rows.Count == 0)
            {
                tabControl1.TabPages.Remove(tabPageOptions);
            }
		}

		private void ChangesFormHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpViewer.DisplayHelpTopic("ms_model_sharing_changes");
		}

        /// <summary>
        /// Unregisters the model events first, so the ModelLoad handler no longer runs after the
        /// form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            events.UnRegister();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Every status check box starts checked, as does Assemblies only, so the first filter
		/// shows added, modified and conflicting rows of assembly types only; checkBox1 to
		/// checkBox4 share one CheckedChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangesForm));
            this.groupBox1 = new GroupBox();
            this.tabControl1 = new TabControl();
            this.tabPagePhysicalObjects = new TabPage();
            this.dataGridView1 = new DataGridView();
            this.tabPageDrawings = new TabPage();
            this.dataGridView2 = new DataGridView();
            this.tabPageOtherObjects = new TabPage();
            this.dataGridView3 = new DataGridView();
            this.tabPageEnvironmentData = new TabPage();
            this.dataGridView5 = new DataGridView();
            this.tabPageFiles = new TabPage();
            this.dataGridView4 = new DataGridView();
            this.button2 = new Button();
            this.button1 = new Button();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.checkBox3 = new CheckBox();
            this.zoomToSelectedCheckBox = new CheckBox();
            this.checkBox4 = new CheckBox();
            this.helpProvider1 = new HelpProvider();
            this.tabPageOptions = new TabPage();
            this.dataGridView6 = new DataGridView();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPagePhysicalObjects.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabPageDrawings.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.tabPageOtherObjects.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView3)).BeginInit();
            this.tabPageEnvironmentData.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView5)).BeginInit();
            this.tabPageFiles.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView4)).BeginInit();
            this.tabPageOptions.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView6)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Location = new Point(9, 32);
            this.groupBox1.Margin = new Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(2);
            this.groupBox1.Size = new Size(629, 283);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPagePhysicalObjects);
            this.tabControl1.Controls.Add(this.tabPageDrawings);
            this.tabControl1.Controls.Add(this.tabPageOtherObjects);
            this.tabControl1.Controls.Add(this.tabPageEnvironmentData);
            this.tabControl1.Controls.Add(this.tabPageFiles);
            this.tabControl1.Controls.Add(this.tabPageOptions);
            this.tabControl1.Location = new Point(4, 7);
            this.tabControl1.Margin = new Padding(2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(625, 271);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPagePhysicalObjects
            // 
            this.tabPagePhysicalObjects.Controls.Add(this.dataGridView1);
            this.tabPagePhysicalObjects.Location = new Point(4, 22);
            this.tabPagePhysicalObjects.Margin = new Padding(2);
            this.tabPagePhysicalObjects.Name = "tabPagePhysicalObjects";
            this.tabPagePhysicalObjects.Padding = new Padding(2);
            this.tabPagePhysicalObjects.Size = new Size(617, 245);
            this.tabPagePhysicalObjects.TabIndex = 0;
            this.tabPagePhysicalObjects.Text = "albl_Physical_objects";
            this.tabPagePhysicalObjects.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = SystemColors.Control;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(2, 2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(613, 241);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellMouseUp += new DataGridViewCellMouseEventHandler(this.DataGridView1CellMouseUp);
            this.dataGridView1.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.DataGridView1DataBindingComplete);
            // 
            // tabPageDrawings
            // 
            this.tabPageDrawings.Controls.Add(this.dataGridView2);
            this.tabPageDrawings.Location = new Point(4, 22);
            this.tabPageDrawings.Margin = new Padding(2);
            this.tabPageDrawings.Name = "tabPageDrawings";
            this.tabPageDrawings.Padding = new Padding(2);
            this.tabPageDrawings.Size = new Size(617, 245);
            this.tabPageDrawings.TabIndex = 1;
            this.tabPageDrawings.Text = "albl_Drawings";
            this.tabPageDrawings.UseVisualStyleBackColor = true;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AllowUserToOrderColumns = true;
            this.dataGridView2.AllowUserToResizeColumns = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            this.dataGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.BackgroundColor = SystemColors.Control;
            this.dataGridView2.BorderStyle = BorderStyle.None;
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Dock = DockStyle.Fill;
            this.dataGridView2.Location = new Point(2, 2);
            this.dataGridView2.Margin = new Padding(2);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.RowTemplate.Height = 24;
            this.dataGridView2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new Size(613, 241);
            this.dataGridView2.TabIndex = 0;
            // 
            // tabPageOtherObjects
            // 
            this.tabPageOtherObjects.Controls.Add(this.dataGridView3);
            this.tabPageOtherObjects.Location = new Point(4, 22);
            this.tabPageOtherObjects.Margin = new Padding(2);
            this.tabPageOtherObjects.Name = "tabPageOtherObjects";
            this.tabPageOtherObjects.Padding = new Padding(2);
            this.tabPageOtherObjects.Size = new Size(617, 245);
            this.tabPageOtherObjects.TabIndex = 2;
            this.tabPageOtherObjects.Text = "albl_Other_objects";
            this.tabPageOtherObjects.UseVisualStyleBackColor = true;
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToDeleteRows = false;
            this.dataGridView3.AllowUserToOrderColumns = true;
            this.dataGridView3.AllowUserToResizeColumns = false;
            this.dataGridView3.AllowUserToResizeRows = false;
            this.dataGridView3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView3.BackgroundColor = SystemColors.Control;
            this.dataGridView3.BorderStyle = BorderStyle.None;
            this.dataGridView3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Dock = DockStyle.Fill;
            this.dataGridView3.Location = new Point(2, 2);
            this.dataGridView3.Margin = new Padding(2);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.ReadOnly = true;
            this.dataGridView3.RowHeadersVisible = false;
            this.dataGridView3.RowTemplate.Height = 24;
            this.dataGridView3.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView3.Size = new Size(613, 241);
            this.dataGridView3.TabIndex = 0;
            // 
            // tabPageEnvironmentData
            // 
            this.tabPageEnvironmentData.Controls.Add(this.dataGridView5);
            this.tabPageEnvironmentData.Location = new Point(4, 22);
            this.tabPageEnvironmentData.Margin = new Padding(2);
            this.tabPageEnvironmentData.Name = "tabPageEnvironmentData";
            this.tabPageEnvironmentData.Padding = new Padding(2);
            this.tabPageEnvironmentData.Size = new Size(617, 245);
            this.tabPageEnvironmentData.TabIndex = 3;
            this.tabPageEnvironmentData.Text = "albl_Environment";
            this.tabPageEnvironmentData.UseVisualStyleBackColor = true;
            // 
            // dataGridView5
            // 
            this.dataGridView5.AllowUserToAddRows = false;
            this.dataGridView5.AllowUserToDeleteRows = false;
            this.dataGridView5.AllowUserToOrderColumns = true;
            this.dataGridView5.AllowUserToResizeColumns = false;
            this.dataGridView5.AllowUserToResizeRows = false;
            this.dataGridView5.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView5.BackgroundColor = SystemColors.Control;
            this.dataGridView5.BorderStyle = BorderStyle.None;
            this.dataGridView5.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView5.Dock = DockStyle.Fill;
            this.dataGridView5.Location = new Point(2, 2);
            this.dataGridView5.Margin = new Padding(2);
            this.dataGridView5.Name = "dataGridView5";
            this.dataGridView5.ReadOnly = true;
            this.dataGridView5.RowHeadersVisible = false;
            this.dataGridView5.RowTemplate.Height = 24;
            this.dataGridView5.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView5.Size = new Size(613, 241);
            this.dataGridView5.TabIndex = 1;
            // 
            // tabPageFiles
            // 
            this.tabPageFiles.Controls.Add(this.dataGridView4);
            this.tabPageFiles.Controls.Add(this.button2);
            this.tabPageFiles.Location = new Point(4, 22);
            this.tabPageFiles.Name = "tabPageFiles";
            this.tabPageFiles.Padding = new Padding(3);
            this.tabPageFiles.Size = new Size(617, 245);
            this.tabPageFiles.TabIndex = 5;
            this.tabPageFiles.Text = "albl_Model_folder_files";
            this.tabPageFiles.UseVisualStyleBackColor = true;
            // 
            // dataGridView4
            // 
            this.dataGridView4.AllowUserToAddRows = false;
            this.dataGridView4.AllowUserToDeleteRows = false;
            this.dataGridView4.AllowUserToOrderColumns = true;
            this.dataGridView4.AllowUserToResizeColumns = false;
            this.dataGridView4.AllowUserToResizeRows = false;
            this.dataGridView4.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.dataGridView4.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView4.BackgroundColor = SystemColors.Control;
            this.dataGridView4.BorderStyle = BorderStyle.None;
            this.dataGridView4.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView4.Location = new Point(2, 2);
            this.dataGridView4.Margin = new Padding(2);
            this.dataGridView4.MultiSelect = false;
            this.dataGridView4.Name = "dataGridView4";
            this.dataGridView4.ReadOnly = true;
            this.dataGridView4.RowHeadersVisible = false;
            this.dataGridView4.RowTemplate.Height = 24;
            this.dataGridView4.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView4.Size = new Size(614, 203);
            this.dataGridView4.TabIndex = 1;
            // 
            // button2
            // 
            this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.button2.AutoSize = true;
            this.button2.Location = new Point(5, 217);
            this.button2.Name = "button2";
            this.button2.Size = new Size(139, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "albl_Open_backup_folder";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.OpenBackUpFolderButtonClick);
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button1.AutoSize = true;
            this.button1.Location = new Point(565, 319);
            this.button1.Margin = new Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new Size(71, 26);
            this.button1.TabIndex = 1;
            this.button1.Text = "albl_Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.CloseButtonClick);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.Location = new Point(13, 10);
            this.checkBox1.Margin = new Padding(2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(119, 17);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "albl_Added_objects";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = CheckState.Checked;
            this.checkBox2.Location = new Point(152, 10);
            this.checkBox2.Margin = new Padding(2);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(128, 17);
            this.checkBox2.TabIndex = 4;
            this.checkBox2.Text = "albl_Modified_objects";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = CheckState.Checked;
            this.checkBox3.Location = new Point(297, 10);
            this.checkBox3.Margin = new Padding(2);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new Size(137, 17);
            this.checkBox3.TabIndex = 5;
            this.checkBox3.Text = "albl_Conflicting_objects";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // zoomToSelectedCheckBox
            // 
            this.zoomToSelectedCheckBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.zoomToSelectedCheckBox.AutoSize = true;
            this.zoomToSelectedCheckBox.Checked = true;
            this.zoomToSelectedCheckBox.CheckState = CheckState.Checked;
            this.zoomToSelectedCheckBox.Location = new Point(13, 325);
            this.zoomToSelectedCheckBox.Margin = new Padding(2);
            this.zoomToSelectedCheckBox.Name = "zoomToSelected_checkBox";
            this.zoomToSelectedCheckBox.Size = new Size(176, 17);
            this.zoomToSelectedCheckBox.TabIndex = 6;
            this.zoomToSelectedCheckBox.Text = "albl_Zoom_to_selected_objects";
            this.zoomToSelectedCheckBox.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = CheckState.Checked;
            this.checkBox4.Location = new Point(466, 10);
            this.checkBox4.Margin = new Padding(2);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new Size(125, 17);
            this.checkBox4.TabIndex = 7;
            this.checkBox4.Text = "albl_Assemblies_only";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // tabPageOptions
            // 
            this.tabPageOptions.BackColor = SystemColors.Control;
            this.tabPageOptions.Controls.Add(this.dataGridView6);
            this.tabPageOptions.Location = new Point(4, 22);
            this.tabPageOptions.Name = "tabPage1";
            this.tabPageOptions.Padding = new Padding(3);
            this.tabPageOptions.Size = new Size(617, 245);
            this.tabPageOptions.TabIndex = 4;
            this.tabPageOptions.Text = "albl_Options";
            // 
            // dataGridView6
            // 
            this.dataGridView6.AllowUserToAddRows = false;
            this.dataGridView6.AllowUserToDeleteRows = false;
            this.dataGridView6.AllowUserToOrderColumns = true;
            this.dataGridView6.AllowUserToResizeColumns = false;
            this.dataGridView6.AllowUserToResizeRows = false;
            this.dataGridView6.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView6.BackgroundColor = SystemColors.Control;
            this.dataGridView6.BorderStyle = BorderStyle.None;
            this.dataGridView6.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView6.Dock = DockStyle.Fill;
            this.dataGridView6.Location = new Point(3, 3);
            this.dataGridView6.Margin = new Padding(2);
            this.dataGridView6.Name = "dataGridView6";
            this.dataGridView6.ReadOnly = true;
            this.dataGridView6.RowHeadersVisible = false;
            this.dataGridView6.RowTemplate.Height = 24;
            this.dataGridView6.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView6.Size = new Size(611, 239);
            this.dataGridView6.TabIndex = 2;
            // 
            // ChangesForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(649, 361);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.zoomToSelectedCheckBox);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimumSize = new Size(665, 399);
            this.Name = "ChangesForm";
            this.ShowInTaskbar = false;
            this.Text = "albl_Show_model_sharing_changes";
            this.FormClosing += new FormClosingEventHandler(this.ChangesFormFormClosing);
            this.HelpRequested += new HelpEventHandler(this.ChangesFormHelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPagePhysicalObjects.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabPageDrawings.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView2)).EndInit();
            this.tabPageOtherObjects.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView3)).EndInit();
            this.tabPageEnvironmentData.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView5)).EndInit();
            this.tabPageFiles.ResumeLayout(false);
            this.tabPageFiles.PerformLayout();
            ((ISupportInitialize)(this.dataGridView4)).EndInit();
            this.tabPageOptions.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}


        private void ChangesFormFormClosing(object sender, FormClosingEventArgs e)
        {

            // Runs on every close, whether from the Close button, the window frame or the
            // ModelLoad handler.
            Tekla.Structures.ModelInternal.dotTemporaryState.ClearAllStates();
            ModelSharingChangeManagerPlugin.ActiveDialog = false;
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ApplyCheckBoxFilters();
        }

        /// <summary>
        /// The type filter must come after SetRowFilter on physicalObjects, because SetRowFilter
        /// overwrites the RowFilter that AddTypesToRowFilter wraps. With Added checked only, the
        /// physical objects filter becomes ([Type]='DB_ASSEMBLY' text OR [Type]='albl_CastUnit'
        /// text) AND ([Status]='Added' text), each value translated.
        /// </summary>
        private void ApplyCheckBoxFilters()
        {
            dataGridView1.DataSource = physicalObjects;
            dataGridView2.DataSource = drawings;
            dataGridView3.DataSource = otherObjects;
            dataGridView4.DataSource = files;
            dataGridView5.DataSource = environmentData;
            dataGridView6.DataSource = optionsData;

            bool showAdded = checkBox1.CheckState == CheckState.Checked;
            bool showModified = checkBox2.CheckState == CheckState.Checked;
            bool showConflicting = checkBox3.CheckState == CheckState.Checked;
            bool showOnlyAssemblies = checkBox4.CheckState == CheckState.Checked;

            SetRowFilter(physicalObjects, showAdded, showModified, showConflicting);
            // Only the physical objects table is narrowed by type; the other five tables are
            // filtered by status alone.
            if (showOnlyAssemblies)
            {
                //add types
                List<string> types = new List<string>();
                types.Add("DB_ASSEMBLY");  // Assembly
                types.Add("albl_CastUnit");  // Assembly
                AddTypesToRowFilter(physicalObjects, types);
            }
            SetRowFilter(drawings, showAdded, showModified, showConflicting);
            SetRowFilter(otherObjects, showAdded, showModified, showConflicting);
            SetRowFilter(files, showAdded, showModified, showConflicting);
            SetRowFilter(environmentData, showAdded, showModified, showConflicting);
            SetRowFilter(optionsData, showAdded, showModified, showConflicting);

            VisibilityHandler.VisibilityActions(showAdded, showModified, showConflicting, added, modified, modifiedmodified);
        }

        /// <summary>
        /// Gets the column names from the dataTable and sets dataTable's default view with rowfilter
        /// using that information.
        /// </summary>
        /// <param name="gridTable">Datatable</param>
        /// <param name="showAdded">Is new objects shown</param>
        /// <param name="showModified">Are edited and deleted objects shown</param>
        /// <param name="showConflicting">Are conflicting and conflicting edited objects shown</param>
        private static void SetRowFilter(DataTable gridTable, bool showAdded, bool showModified, bool showConflicting)
        {
            // A null or empty table keeps whatever filter it had, and AddTypesToRowFilter skips
            // the same tables, so it never wraps a filter this method did not set.
            if (gridTable == null || gridTable.Rows.Count == 0) return;
            List<string> statuses = new List<string>();
            // Modified and Conflicting each add two status values. With Added and Modified checked
            // the list holds three values, joined into three OR terms.
            if (showAdded)
            {
                statuses.Add("albl_Added_objects");  // Added
            }
            if (showModified)
            {
                statuses.Add("albl_Modified_objects");// Modified
                statuses.Add("albl_Deleted_objects");
            }
            if (showConflicting)
            {
                statuses.Add("albl_Conflicting_objects");//Conflicting
                statuses.Add("albl_Deleted_conflicting_objects");//Conflicting deleted
            }

            // The list is never left empty, because an empty RowFilter would show every row; with
            // this single value only rows whose status text equals it are shown.
            if (statuses.Count == 0)
            {
                statuses.Add("xxx");
            }
            gridTable.DefaultView.RowFilter = GetOrFilter("albl_Status", statuses);
        }

        /// <summary>
        /// Additional filter by objects type. Only objects of these types are viewed.
        /// </summary>
        /// <param name="gridTable">dataTable</param>
        /// <param name="types">types</param>
        private static void AddTypesToRowFilter(DataTable gridTable, List<string> types)
        {
            // For any table that passes this check, SetRowFilter has already set a non-empty
            // status filter, so the right-hand parentheses never enclose an empty string.
            if (gridTable != null && gridTable.Rows.Count > 0 && types != null && types.Count > 0)
            {
                // Both parts are wrapped in parentheses so each OR list stays grouped, e.g.
                // ([Type]='A' OR [Type]='B') AND ([Status]='X' OR [Status]='Y').
                gridTable.DefaultView.RowFilter = "(" + GetOrFilter("albl_Type", types) + ") AND (" + gridTable.DefaultView.RowFilter + ")";
            }
        }

        /// <summary>
        /// Creates "OR" filter that can be used in datatable's view rowfilter by given parameter and its possible values
        /// </summary>
        /// <param name="parameter">datagrid's showed column</param>
        /// <param name="values">possible values of that column</param>
        /// <returns>"OR" filter</returns>
        private static string GetOrFilter(string parameter, List<string> values)
        {
            // The column name is translated here, so callers pass the albl_ key and not the text
            // shown in the header.
            parameter = Env.Localization.GetText(parameter);
            string filter = string.Empty;
            foreach (string showStatus in values)
            {
                if (filter != string.Empty) filter += " OR ";
                // Values are translated too, so they match the text stored in the cells. Two
                // values give "[Col]='a' OR [Col]='b'"; an empty list gives an empty string. The
                // name is bracketed and the value quoted, so spaces and apostrophes stay literal.
                filter += ("[" + parameter.Replace(@"\", @"\\").Replace("]", @"\]") + "]='" + Env.Localization.GetText(showStatus).Replace("'", "''") + "'");
            }
            // Returns an empty string for an empty list; SetRowFilter never passes one, and
            // AddTypesToRowFilter only passes a non-empty list.
            return filter;
        }

        private void OpenBackUpFolderButtonClick(object sender, EventArgs e)
        {
            // The button sits on the Files tab, so it is not shown when the files table is null or
            // empty and that tab is removed.
            Actions action = new Actions();
            action.OpenBackupFolder();
        }
		#endregion Methods
	}
}

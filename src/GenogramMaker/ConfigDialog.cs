/*
 * Shows a modal options dialog for the current genogram, where the user edits tag images and
 * names, links labels to database fields, and manages the default genogram. The constructor builds
 * three tab pages, copies the document's config into a working Config, fills the tag bar and the
 * table list, and then blocks in ShowDialog. Edits change the working config in place.
 * updateConfig serializes it and compares it with the app's current config to set configModified,
 * which drives the Apply button and decides whether OK sends anything. The blob reaches the app
 * through setConfig only on OK or Apply, while the Default page's buttons act on the app directly
 * and then reload from the document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.zallatix.blob;
using com.zallatix.util;
using com.zallatix.client;
using static com.zallatix.client.Framework;
    
namespace GenogramMaker {
    public class ConfigDialog : Form, ClipboardListener {
        
        /// <summary>
        /// Set to the most recently constructed dialog.
        /// </summary>
        public static ConfigDialog instance;
        
        /// <summary>
        /// Used for the explanatory labels on each page; the other controls keep the form's font.
        /// </summary>
        private Font DEFAULT_FONT = new Font("Arial", 10);
        
        /// <summary>
        /// Working copy of the document's options; tag and field edits change it in place, and the
        /// app sees them only when configAsBlob is passed to setConfig.
        /// </summary>
        private Config config;
        /// <summary>
        /// Serialized form of config as of the last load or updateConfig; this blob, not config
        /// itself, is what OK and Apply send.
        /// </summary>
        private Blob configAsBlob;
        /// <summary>
        /// True when configAsBlob differs from the app's current config; it enables Apply and makes
        /// OK send the blob.
        /// </summary>
        private bool configModified;
        
        /// <summary>
        /// Selected tag slot, 1 to CUSTOM_MAX, or 0 while setButtonIndex replaces the picture and
        /// name or a rebuild forces a refresh; tagNameEdit_TextChanged ignores text changes while
        /// it is 0.
        /// </summary>
        private int currentButtonIndex;
        /// <summary>
        /// One extra element so that slot i sits at index i.
        /// </summary>
        private TagButton[] currentButtons = new TagButton[CUSTOM_MAX + 1];
        
        /// <summary>
        /// Index into config.tables of the table the schema view shows; 0 means none yet, so the
        /// first combo change builds a view.
        /// </summary>
        private int currentTableIndex;
        /// <summary>
        /// Shows and edits the fields of the chosen table inside editPanel; it is disposed and
        /// replaced on each table change.
        /// </summary>
        private CsSchemaView schemaView;
        
        // Control
        
        private ToggleBar tagsButtonBar = new ToggleBar(0, 4);
        
        private TabControl tabControl1 = new TabControl();
        private TabPage tagsPage = new TabPage();
        private TabPage fieldsPage = new TabPage();
        private TabPage defaultPage = new TabPage();
        
        private ComboBox tableComboBox = new ComboBox();
        private GroupBox leftGroupBox = new GroupBox();
        private GroupBox rightGroupBox = new GroupBox();
        private Panel outerEditPanel = new Panel();
        private Panel editPanel = new Panel();
        
        private TextBox tagNameEdit = new TextBox();
        private TextBox clipboardNameEdit = new TextBox();
        private TextBox fieldNameEdit = new TextBox();
        
        private PictureBox tagPictureBox = new PictureBox();
        private PictureBox clipboardPictureBox = new PictureBox();
        
        private Label tagsExplainLabel_A = new Label();
        private Label tagsExplainLabel_B = new Label();
        private Label currentImageLabel = new Label();
        private Label currentNameLabel = new Label();
        private Label clipboardImageLabel = new Label();
        private Label clipboardTextLabel = new Label();
        private Label fieldsExplainLabel = new Label();
        private Label defaultExplainLabel_A = new Label();
        private Label defaultExplainLabel_B = new Label();
        private Label tableLabel = new Label();
        private Label fieldNameLabel = new Label();
        
        private Button okButton = new Button();
        private Button applyButton = new Button();
        private Button cancelButton = new Button();
        private Button helpButton = new Button();
        private Button cutButton = new Button();   
        private Button copyButton = new Button();
        private Button pasteButton = new Button();
        private Button deleteButton = new Button();      
        private Button styleButton = new Button();
        private Button revertButton = new Button();
        private Button updateButton = new Button();
        private Button standardizeButton = new Button();
        
        // Constructor
        
        public ConfigDialog() {
			// Set before anything else, so the static handle is valid during construction and
			// while ShowDialog blocks below.
			instance = this;
			SuspendLayout();
						
			okButton.Location = new System.Drawing.Point(43, 268);
            okButton.Size = new System.Drawing.Size(96, 24);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.Click += new System.EventHandler(this.okButton_Click);
         
			cancelButton.Location = new System.Drawing.Point(171, 268);
            cancelButton.Size = new System.Drawing.Size(96, 24);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			
			applyButton.Location = new System.Drawing.Point(295, 268);
            applyButton.Size = new System.Drawing.Size(96, 24);
            applyButton.TabIndex = 3;
            applyButton.Text = "Apply";
            applyButton.Click += new System.EventHandler(this.applyButton_Click);
                        
            helpButton.Location = new System.Drawing.Point(418, 268);
            helpButton.Size = new System.Drawing.Size(96, 24);
            helpButton.TabIndex = 4;
            helpButton.Text = "Help";
            helpButton.Click += new System.EventHandler(this.helpButton_Click);
            
            tabControl1.Controls.Add(tagsPage);
            tabControl1.Controls.Add(fieldsPage);
            tabControl1.Controls.Add(defaultPage);
            tabControl1.Location = new System.Drawing.Point(6, 8);
            tabControl1.Size = new System.Drawing.Size(534, 248);
            tabControl1.TabIndex = 0;
			tabControl1.SizeMode = TabSizeMode.Fixed;

            tagsPage.TabIndex = 0;
            tagsPage.Text = "Tags";
			tagsPage.Controls.Add(tagsExplainLabel_A);
			tagsPage.Controls.Add(tagsExplainLabel_B);
			tagsPage.Controls.Add(leftGroupBox);
			tagsPage.Controls.Add(cutButton);
            tagsPage.Controls.Add(copyButton);
            tagsPage.Controls.Add(pasteButton);
            tagsPage.Controls.Add(deleteButton);
            tagsPage.Controls.Add(rightGroupBox);
            
			tagsExplainLabel_A.Font = DEFAULT_FONT;
			tagsExplainLabel_A.Location = new System.Drawing.Point(83, 20);
			tagsExplainLabel_A.Text = "Tags are small images, placed alongside genogram figures.";
			tagsExplainLabel_A.AutoSize = true;
			
			tagsExplainLabel_B.Font = DEFAULT_FONT;
			tagsExplainLabel_B.Location = new System.Drawing.Point(83, 40);
			tagsExplainLabel_B.Text = "You can define up to sixteen tags for any genogram.";
			tagsExplainLabel_B.AutoSize = true;
			
            leftGroupBox.Location = new System.Drawing.Point(30, 73);
            leftGroupBox.Size = new System.Drawing.Size(240, 110);
            leftGroupBox.TabStop = false;
            leftGroupBox.Text = "Tags";
			leftGroupBox.Controls.Add(tagsButtonBar);
			leftGroupBox.Controls.Add(currentImageLabel);
			leftGroupBox.Controls.Add(currentNameLabel);
			leftGroupBox.Controls.Add(tagPictureBox);
			leftGroupBox.Controls.Add(tagNameEdit);
			
			tagsButtonBar.Location = new System.Drawing.Point(17, 20);

		    currentImageLabel.Location = new System.Drawing.Point(86, 29);
		    currentImageLabel.AutoSize = true;
		    currentImageLabel.TabStop = false;
		    currentImageLabel.Text = "Image:";
		            
			currentNameLabel.Location = new System.Drawing.Point(86, 67);
			currentNameLabel.AutoSize = true;
		    currentNameLabel.TabStop = false;
		    currentNameLabel.Text = "Name:";
            
			tagPictureBox.BackColor = System.Drawing.Color.White;
		    tagPictureBox.Location = new System.Drawing.Point(160, 20);
		    tagPictureBox.Size = new System.Drawing.Size(34, 34);
		    tagPictureBox.TabStop = false;
		    tagPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		    tagPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		            
			tagNameEdit.Location = new System.Drawing.Point(128, 64);
            tagNameEdit.Size = new System.Drawing.Size(96, 20);
            tagNameEdit.TabIndex = 1;
			
            cutButton.Location = new System.Drawing.Point(285, 83);
            cutButton.Size = new System.Drawing.Size(63, 23);
            cutButton.TabIndex = 2;
            cutButton.Text = "Cut";
            cutButton.Click += new System.EventHandler(this.cutButton_Click);

            copyButton.Location = new System.Drawing.Point(285, 106);
            copyButton.Size = new System.Drawing.Size(63, 23);
            copyButton.TabIndex = 3;
            copyButton.Text = "Copy";
            copyButton.Click += new System.EventHandler(this.copyButton_Click);

            pasteButton.Location = new System.Drawing.Point(285, 129);
            pasteButton.Size = new System.Drawing.Size(63, 23);
            pasteButton.TabIndex = 4;
            pasteButton.Text = "Paste";
            pasteButton.Click += new System.EventHandler(this.pasteButton_Click);

            deleteButton.Location = new System.Drawing.Point(285, 152);
            deleteButton.Size = new System.Drawing.Size(63, 23);
            deleteButton.TabIndex = 5;
            deleteButton.Text = "Delete";
            deleteButton.Click += new System.EventHandler(this.deleteButton_Click);

            rightGroupBox.Location = new System.Drawing.Point(361, 73);
            rightGroupBox.Size = new System.Drawing.Size(128, 110);
            rightGroupBox.TabIndex = 1;
            rightGroupBox.Text = "Clipboard";
            rightGroupBox.Controls.Add(clipboardImageLabel);
            rightGroupBox.Controls.Add(clipboardTextLabel);
            rightGroupBox.Controls.Add(clipboardPictureBox);
            rightGroupBox.Controls.Add(clipboardNameEdit);

		    clipboardImageLabel.Location = new System.Drawing.Point(13, 28);
		    clipboardImageLabel.AutoSize = true;
		    clipboardImageLabel.TabStop = false;
		    clipboardImageLabel.Text = "Image:";
		        
		    clipboardTextLabel.Location = new System.Drawing.Point(13, 66);
		    clipboardTextLabel.AutoSize = true;
		    clipboardTextLabel.TabStop = false;
		    clipboardTextLabel.Text = "Text:";
		        
		    clipboardPictureBox.BackColor = System.Drawing.Color.White;
		    clipboardPictureBox.Location = new System.Drawing.Point(70, 20);
		    clipboardPictureBox.Size = new System.Drawing.Size(34, 34);
		    clipboardPictureBox.TabStop = false;
		    clipboardPictureBox.BorderStyle = BorderStyle.FixedSingle;
		    clipboardPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
		        
		    // Only displays the pasted name; pasteButton_Click reads it as the new tag's name.
		    clipboardNameEdit.Enabled = false;
		    clipboardNameEdit.Location = new System.Drawing.Point(54, 64);
		    clipboardNameEdit.Size = new System.Drawing.Size(64, 20);
		    clipboardNameEdit.TabStop = false;
		    clipboardNameEdit.ReadOnly = true;

            fieldsPage.TabIndex = 1;
            fieldsPage.Text = "Fields";
			fieldsPage.Controls.Add(fieldsExplainLabel);
			fieldsPage.Controls.Add(tableLabel);
			fieldsPage.Controls.Add(tableComboBox);
			fieldsPage.Controls.Add(fieldNameLabel);
			fieldsPage.Controls.Add(fieldNameEdit);
			fieldsPage.Controls.Add(styleButton);
			fieldsPage.Controls.Add(outerEditPanel);            
			
			fieldsExplainLabel.Font = DEFAULT_FONT;
			fieldsExplainLabel.Location = new System.Drawing.Point(63, 20);
			fieldsExplainLabel.Text = "Genogram labels can be linked to fields in a database table.";
			fieldsExplainLabel.AutoSize = true;
			
			tableLabel.Location = new System.Drawing.Point(31, 62);
  			tableLabel.Size = new System.Drawing.Size(40, 13);
  			tableLabel.TabStop = false;
  			tableLabel.Text = "Table:";
  			tableLabel.AutoSize = true;
  			
            tableComboBox.Location = new System.Drawing.Point(80, 58);
            tableComboBox.Size = new System.Drawing.Size(80, 21);
            tableComboBox.TabIndex = 1;
			tableComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			tableComboBox.SelectedIndexChanged += new System.EventHandler(this.tableComboBox_SelectedIndexChanged);
			
			fieldNameLabel.Location = new System.Drawing.Point(195, 62);
  			fieldNameLabel.Size = new System.Drawing.Size(56, 13);
  			fieldNameLabel.Text = "Field name:";
  			fieldNameLabel.AutoSize = true;
  			
			fieldNameEdit.Location = new System.Drawing.Point(265, 58);
  			fieldNameEdit.Size = new System.Drawing.Size(128, 21);
  			fieldNameEdit.TabIndex = 3;
  			fieldNameEdit.AcceptsReturn = false;
  			fieldNameEdit.AutoSize = false;

		    styleButton.Location = new System.Drawing.Point(430, 58);
		    styleButton.Size = new System.Drawing.Size(65, 21);
		    styleButton.TabIndex = 4;
		    styleButton.Text = "Style...";
            styleButton.Click += new System.EventHandler(this.styleButton_Click);
		    
            defaultPage.TabIndex = 2;
            defaultPage.Text = "Default";
			defaultPage.Controls.Add(defaultExplainLabel_A);
			defaultPage.Controls.Add(defaultExplainLabel_B);
			defaultPage.Controls.Add(revertButton);
			defaultPage.Controls.Add(updateButton);
			defaultPage.Controls.Add(standardizeButton);

			defaultExplainLabel_A.Font = DEFAULT_FONT;
			defaultExplainLabel_A.Location = new System.Drawing.Point(43, 20);
			defaultExplainLabel_A.Text = "The default genogram opens with File New and at start-up.";
			defaultExplainLabel_A.AutoSize = true;

			defaultExplainLabel_B.Font = DEFAULT_FONT;
			defaultExplainLabel_B.Location = new System.Drawing.Point(43, 40);
			defaultExplainLabel_B.Text = "Its options can be applied to the current genogram.";
			defaultExplainLabel_B.AutoSize = true;

            revertButton.Location = new System.Drawing.Point(43, 90);
            revertButton.Size = new System.Drawing.Size(440, 24);
            revertButton.TabIndex = 1;
            revertButton.Text = "Revert to the factory genogram";
            revertButton.Click += new System.EventHandler(this.revertButton_Click);

            updateButton.Location = new System.Drawing.Point(43, 125);
            updateButton.Size = new System.Drawing.Size(440, 24);
            updateButton.TabIndex = 2;
            updateButton.Text = "Save this genogram as the default";
            updateButton.Click += new System.EventHandler(this.updateButton_Click);

            standardizeButton.Location = new System.Drawing.Point(43, 160);
            standardizeButton.Size = new System.Drawing.Size(440, 24);
            standardizeButton.TabIndex = 3;
            standardizeButton.Text = "Apply the default options to this genogram";
            standardizeButton.Click += new System.EventHandler(this.standardizeButton_Click);

		    editPanel.Location = new System.Drawing.Point(5, 5);
		    editPanel.Size = new System.Drawing.Size(455, 105);
		    editPanel.BackColor = Color.White;
		        
		    outerEditPanel.Location = new System.Drawing.Point(31, 90);
		    // Ten pixels larger on each axis, leaving room for editPanel's 5-pixel offset on both
		    // sides.
		    outerEditPanel.Size = new System.Drawing.Size(editPanel.Width + 10, editPanel.Height + 10);
		    outerEditPanel.BorderStyle = BorderStyle.Fixed3D;
		    outerEditPanel.BackColor = Color.White;
		    outerEditPanel.Controls.Add(editPanel);
			
			// No AutoScaleBaseSize: scaling to the font would move the fields on editPanel off the
			// 9 by 35 pixel cells in which the schema view finds them.
            ClientSize = new System.Drawing.Size(546, 301);
            Text = "Genogram Options";
            // With no control box, the dialog closes through OK, or through Cancel and the Escape
            // key via CancelButton; Cancel drops unapplied edits but not those already applied.
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			CancelButton = cancelButton;
			AcceptButton = okButton;
            
			Controls.Add(tabControl1);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Controls.Add(applyButton);
			Controls.Add(helpButton);
            
            ResumeLayout(false);
			
            // Initialize (load properties)
			
            loadConfigFromDoc();
			
            loadTagsButtonBar();			
			loadTableComboBox();
			
			// The first selection fills tagNameEdit before its TextChanged handler is attached on
			// the next line.
			setButtonIndex(1);
            tagNameEdit.TextChanged += new System.EventHandler(this.tagNameEdit_TextChanged);

			// setFieldName hides schemaView while it writes this edit, so this handler does not
			// pass that text back to the view.
			fieldNameEdit.TextChanged += new System.EventHandler(this.fieldNameEdit_TextChanged);
			// Selects the second listed item, which getTableIndex maps to table 2; the change
			// event builds the first schema view because currentTableIndex is still 0.
			tableComboBox.SelectedIndex = 1;
            SystemClipboard.setClipboardListener(this);
            App.clipboard.refresh();
			updateState();
			
			// ShowDialog blocks until the dialog closes, so constructing a ConfigDialog runs the
			// whole session and all setup must come before this call.
			ShowDialog();
        }
        
        // Clipboard listener
        
        public void onClipboardChange() {
        	Bitmap16 bm = null;
        	string name = null;
        
            // The clipboard may hold a bitmap, a string or something else; anything else leaves
            // both bm and name null.
            object o = App.clipboard.paste();
            
            if(o is System.Drawing.Bitmap) {
            	bm = new Bitmap16((System.Drawing.Bitmap) o);
            }
            else if(o is string)
            	name = (string) o;
            
            // If I paste a tag, fill the panel with the image and set the name edit
            try {
            	// copyButton_Click puts a named tag on the clipboard as the name followed by the
            	// image blob's text from its first "{". When the Blob constructor accepts the
            	// string, the image comes from it and the name is the part before "{". If the
            	// constructor throws, bm and name keep what the paste gave, so a plain string
            	// shows as text with no image.
            	bm = new Bitmap16(new Blob(name));
            	name = GStringUtil.substring(name, 0, name.IndexOf("{"));
            }
            catch(Exception) {
            }
            
            // updateState enables Paste only when an image shows here, so text without an image
            // cannot be pasted as a tag.
            clipboardPictureBox.Image = (bm != null) ? bm.toBitmap() : null;
			clipboardNameEdit.Text = (name != null) ? name : "";
			
			updateState();
        }
        
        // Config (load and save configuration properties)
        
		private void loadConfigFromDoc() {
			try {
				// If either call throws, the exception is swallowed and config keeps its previous
				// value, which is null on the first load.
				configAsBlob = App.app.getCurrentConfig();
				config = new Config(configAsBlob);
				configModified = false;
			}
			catch(Exception) {
			}
		}
		
		public void updateConfig() {
			// Comparing blobs rather than tracking edits means that undoing an edit by hand, such
			// as retyping a tag's old name, turns configModified false again and disables Apply.
			configAsBlob = new Blob(config);
			configModified = !configAsBlob.eq(App.app.getCurrentConfig());
		}
		
		// Tags button bar

		private void loadTagsButtonBar() {
			// Builds fresh buttons from config, so it must run again after any change to
			// config.tags.
			tagsButtonBar.reset();
			
			// Tag slots are numbered 1 to CUSTOM_MAX. Index 0 of config.tags and of currentButtons
			// is never filled here.
			for(int i = 1; i <= CUSTOM_MAX; i++) {
				TagImage tag = config.tags[i];
								
				TagButton t;
				// An empty slot still gets a button with no image, so every slot from 1 to
				// CUSTOM_MAX can be selected.
				if(tag == null)
					t = new TagButton(null, i);
				else
					t = new TagButton(tag.image, i);					
					
				currentButtons[i] = t;
				tagsButtonBar.addButton(t);
			}
		}
		
		private void setButtonIndex(int i) {
			// The early return keeps a repeat click from rewriting tagNameEdit; callers that need
			// a refresh set currentButtonIndex to 0 first.
			if(i == currentButtonIndex)
				return;
				
			// Stays 0 while the edit text is replaced below, so tagNameEdit_TextChanged does not
			// write that text back into config.
			currentButtonIndex = 0;
			
			for(int j = 1; j <= CUSTOM_MAX; j++)
				currentButtons[j].setPressed(i == j);
				
			// i must be between 1 and CUSTOM_MAX, because currentButtons is only filled for those
			// slots.
			TagImage tag = config.tags[i];
						
			// An empty slot clears the picture, and updateState reads a null picture as no tag,
			// disabling Cut, Copy, Delete and the name edit.
			if(tag == null) {
				tagPictureBox.Image = null;
				tagNameEdit.Text = "";
			}
			else {
				tagPictureBox.Image = new Bitmap16(tag.image).toBitmap();
				tagNameEdit.Text = tag.name;
			}
			currentButtonIndex = i;
		}
		
		private void rebuildTagsButtonBar() {
			// Reloading resets the bar, so its scroll position is saved and restored around the
			// reload.
			int scrollState = tagsButtonBar.getScrollState();
			loadTagsButtonBar();
			tagsButtonBar.setScrollState(scrollState);
			
			int i = currentButtonIndex;
			// Setting the index to 0 defeats setButtonIndex's early return, so the new buttons get
			// their pressed state and the picture and name are reread from the changed slot.
			currentButtonIndex = 0;
			setButtonIndex(i);
		}
		
		// Fields combo box
		
		private void loadTableComboBox() {
			// Starts at 1 and skips TABLE_NAMES[0], so combo item k names table k + 1, which
			// getTableIndex undoes.
			for(int i = 1; i < Config.TABLE_NAMES.Length; i++)
				tableComboBox.Items.Add(Config.TABLE_NAMES[i]);
		}
		
		private int getTableIndex() {
			// For example, SelectedIndex 0 gives table 1; with no selection, -1 gives 0.
			return tableComboBox.SelectedIndex + 1;
		}

		public void setFieldName(string s) {
			// schemaView is hidden while the edit text changes, so fieldNameEdit_TextChanged does
			// not send the text straight back to the view; it is restored at the end.
			CsSchemaView oldSchemaView = schemaView;
			schemaView = null;
			
			// A null name means no field is selected: the edit is emptied, and both the edit and
			// Style are disabled.
			if(s != null) {
				fieldNameEdit.Enabled = true;
				// The document table, the first listed, has no style option.
				styleButton.Enabled = (getTableIndex() != TABLE_DOC);
				fieldNameEdit.Text = s;
				fieldNameEdit.Focus();
				fieldNameEdit.SelectAll();
			}
			else {
				fieldNameEdit.Enabled = false;
				styleButton.Enabled = false;
				fieldNameEdit.Text = "";
			}
			schemaView = oldSchemaView;
		}
		
		// State
     
        public void updateState() {
		    // A picture shows only for a slot holding a tag. copyButton_Click and
		    // tagNameEdit_TextChanged read config.tags[currentButtonIndex] without a null check,
		    // and these enables keep them from running on an empty slot.
		    bool tagSelected = (tagPictureBox.Image != null);
		    bool clipboardFull = (clipboardPictureBox.Image != null);
		    
			applyButton.Enabled = configModified;
			cutButton.Enabled = tagSelected;
			copyButton.Enabled = tagSelected;
			pasteButton.Enabled = clipboardFull;
			deleteButton.Enabled = tagSelected;
			tagNameEdit.Enabled = tagSelected;
			
			// Update and standardize are allowed only when there are no unapplied edits.
			updateButton.Enabled = (!configModified && !App.app.getDefaultGenogram().eq(App.app.getCurrentGenogram()));
		    standardizeButton.Enabled = (!configModified && !App.app.getDefaultConfig().eq(App.app.getCurrentConfig()));
        }

		// Buttons
       
        private void okButton_Click(object sender, System.EventArgs e) {
			// applyButton.Enabled mirrors configModified as of the last updateState; if setConfig
			// fails, the dialog stays open with the edits intact.
			if(applyButton.Enabled) {
				if(!App.app.setConfig(configAsBlob))
					return;
			}
					
            // Setting DialogResult closes the modal dialog and ends the ShowDialog call in the
            // constructor.
            DialogResult = DialogResult.OK;
        }
        
        private void applyButton_Click(object sender, System.EventArgs e) {
			// On failure configModified stays true, so Apply stays enabled for another try.
			if(App.app.setConfig(configAsBlob))
				configModified = false;
				
            updateState();
        }
            
        private void helpButton_Click(object sender, System.EventArgs e) {
			App.app.doHelp();
        }
        
        private void revertButton_Click(object sender, System.EventArgs e) {
			// The app replaces the document's config, so the working copy here is stale and is
			// reread.
			App.app.defaultRevert();
			reloadConfigFromDoc();
        }

		private void updateButton_Click(object sender, System.EventArgs e) {
			// Only the stored default changes, not the document's config, so nothing is reloaded;
			// updateState rechecks whether the genogram now matches the default.
			App.app.defaultUpdate();
            updateState();
		}
		
		private void standardizeButton_Click(object sender, System.EventArgs e) {
			App.app.defaultStandardize();
			reloadConfigFromDoc();
		}

		/// <summary>
		/// Shows the document's options again on the Tags and the Fields page, after a button of
		/// the Default page replaced them. The indexes are reset so that neither setButtonIndex nor
		/// tableComboBox_SelectedIndexChanged keeps what it showed of the old config.
		/// </summary>
		private void reloadConfigFromDoc() {
			loadConfigFromDoc();
			loadTagsButtonBar();
			currentButtonIndex = 0;
			setButtonIndex(1);
			currentTableIndex = 0;
			// Called directly with null sender and args, which the handler does not use.
			tableComboBox_SelectedIndexChanged(null, null);
			updateState();
		}
        
        private void pasteButton_Click(object sender, System.EventArgs e) {
			TagImage tag = new TagImage();
			// Replaces any tag in the selected slot with the clipboard image; the name is empty
			// when the paste held only a bitmap.
			tag.image = new Blob(new Bitmap16((System.Drawing.Bitmap) clipboardPictureBox.Image));
			tag.name = clipboardNameEdit.Text;
			config.tags[currentButtonIndex] = tag;
            rebuildTagsButtonBar();
            updateConfig();
            updateState();
        }
        
        private void copyButton_Click(object sender, System.EventArgs e) {
			TagImage tag = config.tags[currentButtonIndex];
			
			// A named tag goes out as text that onClipboardChange can split again; an unnamed tag
			// goes out as a plain bitmap.
			if(tag.name.Length > 0) {
				string s = tag.image.toString();
				int i = s.IndexOf("{");
				s = GStringUtil.substring(s, i);
				App.clipboard.copy(tag.name + s);
			}
			else
				App.clipboard.copy(new Bitmap16(tag.image).toBitmap());

            tagNameEdit.Focus();
            updateState();			
        }
        
        private void cutButton_Click(object sender, System.EventArgs e) {
            // Copy must run before Delete, because Delete empties the slot that Copy reads.
            copyButton_Click(sender, e);
            deleteButton_Click(sender, e);
        }
        
        private void deleteButton_Click(object sender, System.EventArgs e) {
			config.tags[currentButtonIndex] = null;
            rebuildTagsButtonBar();
            updateConfig();
            updateState();
        }

	    public void buttonIndexSelected(int buttonIndex) {
			setButtonIndex(buttonIndex);
			updateState();
	    }
		
		private void tagNameEdit_TextChanged(object sender, System.EventArgs e) {
			// The index is 0 while setButtonIndex or a rebuild replaces the text, so those changes
			// are not taken as user edits.
			if(currentButtonIndex == 0)
				return;
				
			TagImage tag = config.tags[currentButtonIndex];
			// Renames the tag in place; the tag is non-null here because the edit is enabled only
			// for a filled slot.
			tag.name = tagNameEdit.Text;
			updateConfig();
			updateState();
		}
		
		private void tableComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
			int newTableIndex = getTableIndex();
			
			// Reselecting the same table keeps the existing view and its selection.
			if(currentTableIndex == newTableIndex)
				return;
				
			// The old view is disposed before a new one is built on the same editPanel.
			if(schemaView != null)
				schemaView.dispose();

			currentTableIndex = newTableIndex;
            schemaView = new CsSchemaView(this, config.tables[currentTableIndex], editPanel);
			// No field is selected in the new view, so the edit and Style are cleared.
			setFieldName(null);
		}
		
		private void fieldNameEdit_TextChanged(object sender, System.EventArgs e) {
			// schemaView is null during setFieldName's own writes, so only user typing reaches the
			// view.
			if(schemaView != null)
				schemaView.setFieldName(fieldNameEdit.Text);
		}
		
		private void styleButton_Click(object sender, System.EventArgs e) {
			// The style dialog changes the field only on OK; updateConfig then reserializes
			// config, so any change shows in configModified and a Cancel leaves it as it was.
			new ConfigStyleDialog(schemaView.getSelectedField()).ShowDialog();
            updateConfig();
			updateState();
		}
    } // class
       


}

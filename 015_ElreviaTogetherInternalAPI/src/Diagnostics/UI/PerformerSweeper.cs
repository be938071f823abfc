/*
 * A WinForms control that lets a user browse performer registrations held by a
 * PerformerMiningDevice. Setting Device fills the group list, and choosing a group fills the
 * category list and up to five label/combo pairs with that group's parameters. Any change of
 * category, parameter value or query mode calls update. update reads the chosen values, queries
 * the device and rebuilds the tree of results. The regData field holds the group whose parameters
 * are on screen, and update returns early until it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Registrator;
using System.Resources;
using System.Globalization;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI {
   public class PerformerSweeper : UserControl {

      /// <summary>
      /// The first entry of the category list; when it is selected or the text is blank, queries
      /// run against the whole group rather than one member category.
      /// </summary>
      const string GROUP = "<group>";

      /// <summary>
      /// Matched by index with cboxen: slot i of both shows parameter i of regData, so five
      /// parameter slots exist.
      /// </summary>
      List<Label> labels;

      List<ComboBox> cboxen;

      public PerformerSweeper() {
         InitializeComponent();
         labels = new List<Label> { labelA, labelB, labelC, labelD, labelE };
         cboxen = new List<ComboBox> { parameterA, parameterB, parameterC, parameterD, parameterE };
         performerCategory.SelectedValueChanged += new EventHandler(performerCategory_SelectedValueChanged);
         performerGroups.SelectedValueChanged += new EventHandler(performerGroups_SelectedValueChanged);
         parameterA.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);
         parameterB.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);
         parameterC.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);
         parameterD.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);
         parameterE.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);

         // The combo holds QueryType names as text, and getQueryType turns the selected text back
         // into the enum.
         queryMode.Items.Add(QueryType.AllSuitable.ToString());
         queryMode.Items.Add(QueryType.HighPriority.ToString());
         queryMode.Items.Add(QueryType.Exact.ToString());
         // A change of query mode reuses the parameter handler, so it also reruns the query.
         queryMode.SelectedValueChanged += new EventHandler(parameter_SelectedValueChanged);

         Bitmap exclamation = null;
         // A failure while loading the image is swallowed and leaves exclamation null, so the
         // labels then get no image list and mandatory parameters show only the "!" suffix.
         ResourceManager rm = new ResourceManager("Elrevia.Together.InternalAPI.Images", this.GetType().Assembly);
         try {
            using (ResourceSet set = rm.GetResourceSet(CultureInfo.InvariantCulture, true, false)) {
               exclamation = set.GetObject("manda") as Bitmap;
            }
         } catch (Exception) { }

         if (exclamation != null) {
            // Make the PIC's background transparent.
            exclamation.MakeTransparent(Color.FromArgb(255, 0, 255, 0));
            // The single image sits at index 0, which is the index updateCallingParameters gives
            // to labels of mandatory parameters.
            ImageList img = new ImageList();
            img.Images.Add(exclamation);
            foreach (Label l in labels) l.ImageList = img;
         }
      }

      private void performerCategory_SelectedValueChanged(object sender, EventArgs e) {
         update();
      }

      /// <summary>
      /// Nothing happens when no group matches. If the group has null categories, the lists are not
      /// rebuilt and update still runs with the previous regData.
      /// </summary>
      private void performerGroups_SelectedValueChanged(object sender, EventArgs e) {
         RegistrationData rd = getActiveGroup();
         if (rd != null) {
            if (rd.categories != null) {
               updateMemberCategories(rd);
               updateCallingParameters(rd);
            }
            update();
         }
      }

      private void parameter_SelectedValueChanged(object sender, EventArgs e) {
         update();
      }

      /// <summary>
      /// Resolves the registration to query: the group itself for GROUP or blank text, otherwise
      /// the group's category whose PerformerCategory equals the text under a case-sensitive
      /// String.Compare. Returns null if none matches, and update then falls back to regData.
      /// </summary>
      private RegistrationData getActiveChoice() {
         string s = performerCategory.Text;
         if (s == null || GROUP.Equals(s) || String.Empty.Equals(s.Trim())) return getActiveGroup();
         RegistrationData gData = getActiveGroup();
         if (gData != null && gData.categories != null) {
            foreach (RegistrationData rd in gData.categories) {
               if (String.Compare(rd.PerformerCategory, s) == 0) {
                  return rd;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Finds the device group whose PerformerCategory equals the selected group item; null when
      /// no device is set or nothing matches.
      /// </summary>
      private RegistrationData getActiveGroup() {
         if (myDevice != null) {
            foreach (RegistrationData rd in myDevice.performerCategoryGroups()) {
               if (
                  String.Compare(rd.PerformerCategory, performerGroups.SelectedItem as string) == 0
               ) {
                  return rd;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Text matching no QueryType name falls back to AllSuitable.
      /// </summary>
      private QueryType getQueryType(string qt) {
         QueryType result = QueryType.AllSuitable;
         if (qt == QueryType.AllSuitable.ToString()) { result = QueryType.AllSuitable; } else if (qt == QueryType.HighPriority.ToString()) { result = QueryType.HighPriority; } else if (qt == QueryType.Exact.ToString()) { result = QueryType.Exact; }
         return result;
      }

      PerformerMiningDevice myDevice;

      /// <summary>
      /// Write-only; each assignment rebuilds the group list from the new device.
      /// </summary>
      public PerformerMiningDevice Device {
         set {
            myDevice = value;
            updatePerformerGroups();
         }
      }

      /// <summary>
      /// The GROUP entry comes first, so SelectedIndex 0 selects the whole group and, through the
      /// change event, triggers a query.
      /// </summary>
      void updateMemberCategories(RegistrationData groupData) {
         performerCategory.Enabled = false;
         performerCategory.Items.Clear();
         performerCategory.Items.Add(GROUP);
         if (myDevice != null) {
            foreach (RegistrationData rd in groupData.categories) performerCategory.Items.Add(rd.PerformerCategory);
         }
         performerCategory.SelectedIndex = 0;
         performerCategory.Enabled = true;
      }

      /// <summary>
      /// Selecting index 0 raises SelectedValueChanged, so the first group is loaded without user
      /// action; with no groups, nothing is selected.
      /// </summary>
      void updatePerformerGroups() {
         performerGroups.Enabled = false;
         performerGroups.Items.Clear();
         if (myDevice != null) {
            foreach (RegistrationData rd in myDevice.performerCategoryGroups()) performerGroups.Items.Add(rd.PerformerCategory);
         }
         if (performerGroups.Items.Count > 0) performerGroups.SelectedIndex = 0;
         performerGroups.Enabled = true;
      }

      RegistrationData regData;

      /// <summary>
      /// Clears and disables all five slots before filling one slot per parameter in order, so
      /// slots past the parameter count stay at "-//-" and disabled.
      /// </summary>
      void updateCallingParameters(RegistrationData rd) {
         regData = rd;
         labels.ForEach(delegate(Label l) {
            l.Text = "-//-";
            l.ImageIndex = -1;
         });
         cboxen.ForEach(delegate(ComboBox c) {
            c.Items.Clear();
            c.Enabled = false;
         });
         int i = 0;
         foreach (RegistrationData.Parameters p in rd.parameters) {
            string name = p.Name;
            // For example, a mandatory parameter named Size is labelled "Size!" and shows the
            // image at index 0.
            if (p.IsMandatory) {
               name += "!";
               labels[i].ImageIndex = 0;
            }
            labels[i].Text = name;
            foreach (object value in p.ValueSet) {
               cboxen[i].Items.Add(value);
            }
            // No preselected value, so the matching query term stays null until the user picks
            // one.
            cboxen[i].SelectedIndex = -1;
            cboxen[i].Enabled = true;
            i++;
         }
      }

      void update() {
         // Placeholder node shown while querying, and left in place when the query returns
         // nothing.
         const string Share = "<Bupkis>";
         int retrieved = 0;
         if (this.performerGroups.SelectedIndex == -1 || this.regData == null) {
            return;
         }

         // One term per parameter, taken from the combo in the same slot. With two parameters, A
         // set to "x" and B unset, terms is {"x", null}.
         object[] terms = new object[this.regData.parameters.Length];
         for (int i = 0; i < terms.Length; i++) terms[i] = cboxen[i].SelectedItem;

         RegistrationData rd = getActiveChoice();

         resultView.Nodes.Clear();
         resultView.Nodes.Add(Share);

         // A category chosen in the category list wins; otherwise the group stored by
         // updateCallingParameters is used.
         ICollection pairs = myDevice.query(rd == null ? regData : rd, terms, getQueryType(queryMode.Text));
         if (pairs.Count != 0) {
            resultView.Nodes.Clear();
         }
         foreach (RegistryPair pair in pairs) {
            TreeNodeCollection current = resultView.Nodes;
            // Walks from the item's runtime type up its base types, stopping before object,
            // nesting each base under the type derived from it. For an item of type C deriving
            // from B deriving from A, the tree is C > B > A.
            for (Type t = pair.RegistryItem.GetType(); t != null; t = t.BaseType) {
               if (t == typeof(object)) break;

               // Only the node for the runtime type carries the item's values; base-type nodes
               // show the type name alone.
               string vs = pair.RegistryItem.GetType().Equals(t) ? pair.getValuesAsString() : string.Empty;
               string caption = string.Format("{0} {1:-40}", t.FullName, vs);
               current.Add(new TreeNode(caption));
               current = current[current.Count - 1].Nodes;
            }
            retrieved++;
         }
         // The count is the number of pairs returned, not the number of tree nodes.
         totalPerformerCount.Text = getTotalPerformerCountText(retrieved);
      }

      string getTotalPerformerCountText(int count) {
         return String.Format("Total: {0}", count);
      }

      /// <summary>
      /// These handlers are wired by InitializeComponent and have empty bodies.
      /// </summary>
      private void labelD_Click(object sender, EventArgs e) {

      }

      private void labelE_Click(object sender, EventArgs e) {

      }

      private void resultView_AfterSelect(object sender, TreeViewEventArgs e) {

      }

      private void PerformerSweeper_Load(object sender, EventArgs e) {

      }

      private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e) {

      }

      /// <summary>
      /// Disposes the component container only on explicit disposal, then lets the base class
      /// release the child controls.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      void InitializeComponent() {
         performerCategory = new ComboBox();
         performerCategoryLabel = new Label();
         panel1 = new Panel();
         categoryGroup = new Label();
         performerGroups = new ComboBox();
         labelE = new Label();
         labelD = new Label();
         labelC = new Label();
         labelB = new Label();
         labelA = new Label();
         parameterE = new ComboBox();
         parameterD = new ComboBox();
         parameterC = new ComboBox();
         parameterB = new ComboBox();
         parameterA = new ComboBox();
         resultView = new TreeView();
         panel2 = new Panel();
         label1 = new Label();
         queryMode = new ComboBox();
         statusStrip1 = new StatusStrip();
         toolStripStatusLabel1 = new ToolStripStatusLabel();
         toolStripStatusLabel2 = new ToolStripStatusLabel();
         splitContainer1 = new SplitContainer();
         totalPerformerCount = new ToolStripStatusLabel();
         panel1.SuspendLayout();
         panel2.SuspendLayout();
         statusStrip1.SuspendLayout();
         splitContainer1.Panel1.SuspendLayout();
         splitContainer1.Panel2.SuspendLayout();
         splitContainer1.SuspendLayout();
         SuspendLayout();
         // 
         // performerCategory
         // 
         performerCategory.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         performerCategory.FormattingEnabled = true;
         performerCategory.Location = new Point(95, 28);
         performerCategory.Name = "performerCategory";
         performerCategory.Size = new Size(303, 22);
         performerCategory.TabIndex = 0;
         // 
         // performerCategoryLabel
         // 
         performerCategoryLabel.AutoSize = true;
         performerCategoryLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
         performerCategoryLabel.Location = new Point(3, 31);
         performerCategoryLabel.Name = "performerCategoryLabel";
         performerCategoryLabel.Size = new Size(57, 13);
         performerCategoryLabel.TabIndex = 1;
         performerCategoryLabel.Text = "Category";
         // 
         // panel1
         // 
         panel1.BorderStyle = BorderStyle.FixedSingle;
         panel1.Controls.Add(categoryGroup);
         panel1.Controls.Add(performerGroups);
         panel1.Controls.Add(labelE);
         panel1.Controls.Add(labelD);
         panel1.Controls.Add(labelC);
         panel1.Controls.Add(labelB);
         panel1.Controls.Add(labelA);
         panel1.Controls.Add(parameterE);
         panel1.Controls.Add(parameterD);
         panel1.Controls.Add(parameterC);
         panel1.Controls.Add(parameterB);
         panel1.Controls.Add(parameterA);
         panel1.Controls.Add(performerCategory);
         panel1.Controls.Add(performerCategoryLabel);
         panel1.Location = new Point(3, 3);
         panel1.Name = "panel1";
         panel1.Size = new Size(403, 155);
         panel1.TabIndex = 2;
         // 
         // categoryGroup
         // 
         categoryGroup.AutoSize = true;
         categoryGroup.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
         categoryGroup.Location = new Point(3, 9);
         categoryGroup.Name = "categoryGroup";
         categoryGroup.Size = new Size(41, 13);
         categoryGroup.TabIndex = 13;
         categoryGroup.Text = "Group";
         // 
         // performerGroups
         // 
         performerGroups.FormattingEnabled = true;
         performerGroups.Location = new Point(94, 6);
         performerGroups.Name = "performerGroups";
         performerGroups.Size = new Size(304, 21);
         performerGroups.TabIndex = 12;
         // 
         // labelE
         // 
         labelE.AutoEllipsis = true;
         labelE.Location = new Point(2, 131);
         labelE.Name = "labelE";
         labelE.Size = new Size(86, 13);
         labelE.TabIndex = 11;
         labelE.Text = "label5";
         labelE.Click += new EventHandler(labelE_Click);
         // 
         // labelD
         // 
         labelD.AutoEllipsis = true;
         labelD.Location = new Point(2, 113);
         labelD.Name = "labelD";
         labelD.Size = new Size(86, 13);
         labelD.TabIndex = 10;
         labelD.Text = "label4";
         labelD.Click += new EventHandler(labelD_Click);
         // 
         // labelC
         // 
         labelC.AutoEllipsis = true;
         labelC.ImageAlign = ContentAlignment.MiddleRight;
         labelC.Location = new Point(2, 95);
         labelC.Name = "labelC";
         labelC.Size = new Size(86, 13);
         labelC.TabIndex = 9;
         labelC.Text = "label3";
         // 
         // labelB
         // 
         labelB.AutoEllipsis = true;
         labelB.ImageAlign = ContentAlignment.MiddleRight;
         labelB.Location = new Point(2, 77);
         labelB.Name = "labelB";
         labelB.Size = new Size(86, 13);
         labelB.TabIndex = 8;
         labelB.Text = "label2";
         // 
         // labelA
         // 
         labelA.AutoEllipsis = true;
         labelA.ImageAlign = ContentAlignment.MiddleRight;
         labelA.Location = new Point(2, 59);
         labelA.Name = "labelA";
         labelA.Size = new Size(86, 13);
         labelA.TabIndex = 7;
         labelA.Text = "label1";
         labelA.TextAlign = ContentAlignment.MiddleLeft;
         // 
         // parameterE
         // 
         parameterE.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         parameterE.FormattingEnabled = true;
         parameterE.Items.AddRange(new object[] { "elit, sed do eiusmod tempor" });
         parameterE.Location = new Point(94, 128);
         parameterE.Name = "parameterE";
         parameterE.Size = new Size(304, 22);
         parameterE.TabIndex = 6;
         // 
         // parameterD
         // 
         parameterD.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         parameterD.FormattingEnabled = true;
         parameterD.Items.AddRange(new object[] { "consectetur adipisicing" });
         parameterD.Location = new Point(94, 110);
         parameterD.Name = "parameterD";
         parameterD.Size = new Size(304, 22);
         parameterD.TabIndex = 5;
         // 
         // parameterC
         // 
         parameterC.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         parameterC.FormattingEnabled = true;
         parameterC.Items.AddRange(new object[] { "dolor sit amet" });
         parameterC.Location = new Point(94, 92);
         parameterC.Name = "parameterC";
         parameterC.Size = new Size(304, 22);
         parameterC.TabIndex = 4;
         // 
         // parameterB
         // 
         parameterB.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         parameterB.FormattingEnabled = true;
         parameterB.Items.AddRange(new object[] { "Ipsum" });
         parameterB.Location = new Point(94, 74);
         parameterB.Name = "parameterB";
         parameterB.Size = new Size(304, 22);
         parameterB.TabIndex = 3;
         // 
         // parameterA
         // 
         parameterA.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
         parameterA.FormattingEnabled = true;
         parameterA.Items.AddRange(new object[] { "Lorem" });
         parameterA.Location = new Point(94, 56);
         parameterA.Name = "parameterA";
         parameterA.Size = new Size(304, 22);
         parameterA.TabIndex = 2;
         // 
         // resultView
         // 
         resultView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         resultView.Location = new Point(3, 3);
         resultView.Name = "resultView";
         resultView.Size = new Size(610, 221);
         resultView.TabIndex = 3;
         resultView.AfterSelect += new TreeViewEventHandler(resultView_AfterSelect);
         // 
         // panel2
         // 
         panel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         panel2.Controls.Add(label1);
         panel2.Controls.Add(queryMode);
         panel2.Location = new Point(408, 3);
         panel2.Name = "panel2";
         panel2.Size = new Size(205, 45);
         panel2.TabIndex = 4;
         // 
         // label1
         // 
         label1.AutoSize = true;
         label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
         label1.Location = new Point(3, 6);
         label1.Name = "label1";
         label1.Size = new Size(75, 13);
         label1.TabIndex = 1;
         label1.Text = "Query Mode";
         // 
         // queryMode
         // 
         queryMode.FormattingEnabled = true;
         queryMode.Location = new Point(84, 3);
         queryMode.Name = "queryMode";
         queryMode.Size = new Size(121, 21);
         queryMode.TabIndex = 0;
         // 
         // statusStrip1
         // 
         statusStrip1.Items.AddRange(new ToolStripItem[] { totalPerformerCount });
         statusStrip1.Location = new Point(0, 399);
         statusStrip1.Name = "statusStrip1";
         statusStrip1.Size = new Size(616, 22);
         statusStrip1.TabIndex = 5;
         statusStrip1.Text = "statusStrip1";
         // 
         // toolStripStatusLabel1
         // 
         toolStripStatusLabel1.AutoSize = false;
         toolStripStatusLabel1.Name = "toolStripStatusLabel1";
         toolStripStatusLabel1.Size = new Size(200, 17);
         toolStripStatusLabel1.Text = "toolStripStatusLabel1";
         // 
         // toolStripStatusLabel2
         // 
         toolStripStatusLabel2.AutoSize = false;
         toolStripStatusLabel2.Name = "toolStripStatusLabel2";
         toolStripStatusLabel2.Size = new Size(200, 17);
         toolStripStatusLabel2.Text = "toolStripStatusLabel2";
         // 
         // splitContainer1
         // 
         splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         splitContainer1.FixedPanel = FixedPanel.Panel1;
         splitContainer1.Location = new Point(0, 3);
         splitContainer1.Name = "splitContainer1";
         splitContainer1.Orientation = Orientation.Horizontal;
         // 
         // splitContainer1.Panel1
         // 
         splitContainer1.Panel1.Controls.Add(panel1);
         splitContainer1.Panel1.Controls.Add(panel2);
         splitContainer1.Panel1.Paint += new PaintEventHandler(splitContainer1_Panel1_Paint);
         // 
         // splitContainer1.Panel2
         // 
         splitContainer1.Panel2.Controls.Add(resultView);
         splitContainer1.Size = new Size(616, 393);
         splitContainer1.SplitterDistance = 162;
         splitContainer1.TabIndex = 6;
         // 
         // totalPerformerCount
         // 
         totalPerformerCount.Name = "totalPerformerCount";
         totalPerformerCount.Size = new Size(109, 17);
         totalPerformerCount.Text = "toolStripStatusLabel3";
         // 
         // PerformerSweeper
         // 
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(splitContainer1);
         Controls.Add(statusStrip1);
         Name = "PerformerSweeper";
         Size = new Size(616, 421);
         Load += new EventHandler(PerformerSweeper_Load);
         panel1.ResumeLayout(false);
         panel1.PerformLayout();
         panel2.ResumeLayout(false);
         panel2.PerformLayout();
         statusStrip1.ResumeLayout(false);
         statusStrip1.PerformLayout();
         splitContainer1.Panel1.ResumeLayout(false);
         splitContainer1.Panel2.ResumeLayout(false);
         splitContainer1.ResumeLayout(false);
         ResumeLayout(false);
         PerformLayout();

         ldr.f.load_resources(this);
      }
      #endregion

      /// <summary>
      /// Container released in Dispose when it is not null.
      /// </summary>
      private System.ComponentModel.IContainer components;

      private ComboBox performerCategory;
      private Label performerCategoryLabel;
      private Panel panel1;
      private ComboBox parameterD;
      private ComboBox parameterC;
      private ComboBox parameterB;
      private ComboBox parameterA;
      private Label labelE;
      private Label labelD;
      private Label labelC;
      private Label labelB;
      private Label labelA;
      private ComboBox parameterE;
      private TreeView resultView;
      private Panel panel2;
      private Label label1;
      private ComboBox queryMode;
      private Label categoryGroup;
      private ComboBox performerGroups;
      private StatusStrip statusStrip1;
      private ToolStripStatusLabel toolStripStatusLabel1;
      private ToolStripStatusLabel toolStripStatusLabel2;
      private SplitContainer splitContainer1;
      /// <summary>
      /// Shows "Total: n" after each completed query.
      /// </summary>
      private ToolStripStatusLabel totalPerformerCount;
   }
}

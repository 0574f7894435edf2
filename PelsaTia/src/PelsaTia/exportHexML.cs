/*
 * Builds the export dialog that reads Civil 3D drawing data into ADO.NET DataSets and passes a
 * chosen file path on to exportToHeXML. readProfile turns the profiles of one COM alignment into
 * DataTables of PVI rows, one DataSet per alignment in m_DataSetProfs, and uses the managed
 * database (m_db, m_CivilDoc) to find a corridor baseline that uses that alignment. The Shown
 * handler disables the form when any host reference is missing; otherwise the Read button loads
 * units and objects, and the Export button asks for a target file. Closing empties every DataSet
 * list, drops the host references, disposes the strip items, frees hexWri and forces a garbage
 * collection. Code run after closing must handle the fields set to null there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using PelsaTiaLinkNet;
using PelsaTiaLinkNet.Objects;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.Land;
using AcDbEntity = Autodesk.AutoCAD.DatabaseServices.Entity;
using AcDbArc = Autodesk.AutoCAD.DatabaseServices.Arc;
using AcDbLine = Autodesk.AutoCAD.DatabaseServices.Line;
using AcDbPolyline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcDb = Autodesk.AutoCAD.DatabaseServices;
using AcGe = Autodesk.AutoCAD.Geometry;
using AcRx = Autodesk.AutoCAD.Runtime;
using CDb = Autodesk.Civil.DatabaseServices;
using Autodesk.AECC.Interop.Survey;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AECC.Interop.UiSurvey;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace PelsaTia
{
    public partial class exportHexML : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read profile and generate DataSets
        /// </summary>
        /// <param name="aligCOM"></param>
        /// <param name="allProfile"></param>
        private void readProfile(IAeccAlignment aligCOM, bool allProfile)
        {
            // A null alignment or one with an empty name produces nothing; otherwise exactly one
            // DataSet, named after the alignment, is added to m_DataSetProfs, even when none of
            // its profiles passes the filter below.
            if (aligCOM != null && aligCOM.Name.Length>0)
            {
                    DataSet dataSetProf = new DataSet(aligCOM.Name);

                    // The DataSet joins the list before any table is filled, so the early return
                    // on a missing progress bar still leaves it in the list, possibly empty or
                    // partial.
                    m_DataSetProfs.Add(dataSetProf);

                    // Each profile of the alignment is visited by zero-based index; a table is
                    // made only for profiles that pass the filter further down, and with
                    // allProfile false the loop ends after the first table.
                    for (int k=0; k<aligCOM.Profiles.Count; k++)
                    {
                        // DoEvents lets the form repaint and process input between profiles; the
                        // wait cursor is set again afterwards because processing messages can
                        // restore the default cursor.
                        System.Windows.Forms.Application.DoEvents();
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;



                        IAeccProfile aeccProf;
                        aeccProf = aligCOM.Profiles.Item(k);

                        // Check if the Profile is associated to the Alignment
                        Profile acProf = null;
                        // acProf stays null and validProf false when no corridor baseline refers
                        // to an alignment with this alignment's name.
                        bool validProf = false;

                        // The transaction is only used to read objects; using disposes it even if
                        // GetObject throws.
                        using (Transaction trans = m_db.TransactionManager.StartTransaction())
                        {
                            // Corridors are searched for the first baseline whose alignment has
                            // the same name as aligCOM, so the COM alignment and the managed
                            // baseline are matched by name, not by ObjectId.
                            foreach(ObjectId objId in m_CivilDoc.CorridorCollection)
                            {
                                if(! objId.IsNull && objId.IsValid)
                                {
                                    Corridor corr = trans.GetObject(objId, OpenMode.ForRead) as Corridor;

                                            Baseline baseL = null;

                                        // Baselines are checked in order, and the first one whose
                                        // alignment and profile ids are both set and valid and
                                        // whose alignment name matches is taken.
                                        for (int b =0; b<corr.Baselines.Count; b++)
                                    {
                                        baseL = corr.Baselines[b];
                                
                                        if(baseL != null)
                                        {
                                            if(! baseL.AlignmentId.IsNull)
                                            {
                                                if(baseL.AlignmentId.IsValid)
                                                {

                                                    // A baseline without a valid profile id is skipped
                                                    // even when its alignment matches.
                                                    if(! baseL.ProfileId.IsNull)
                                                    {
                                                        if(baseL.ProfileId.IsValid)
                                                        {
                                                            Alignment currAlig = trans.GetObject(baseL.AlignmentId, OpenMode.ForRead) as Alignment;
                                            
                                                            if(currAlig.Name.Equals(aligCOM.Name))
                                                            {
                                                                // got it ! 
                                                                acProf = trans.GetObject(baseL.ProfileId, OpenMode.ForRead) as Profile; 
                                                                validProf = true;
                                                                // This break only leaves the baseline loop; the
                                                                // validProf check after it also stops the corridor
                                                                // loop, so the first match over all corridors is
                                                                // kept.
                                                                break;
                                                            }
                                                        }
                                                                                            
                                                    }
                                                }
                                            }                                        
                                                       
                                        }
                                    }

                                    if(validProf)
                                    {
                                        break;
                                    }
                        
                                }

                            }

                            trans.Commit();
                        }

                        // Because && binds tighter than ||, the test reads (corridor profile has
                        // this profile's name) OR (profile is finished ground) OR allProfile. With
                        // allProfile false, an existing-ground profile "EG" is exported only if
                        // the matched baseline's profile is also named "EG", while a
                        // finished-ground profile always passes.
                        if (acProf != null && acProf.Name.Equals(aeccProf.Name) || ( aeccProf.Type == AeccProfileType.aeccFinishedGround || allProfile ))
                        {
                            // The table name joins alignment and profile names with "=", e.g.
                            // alignment "Main" and profile "FG" give "Main=FG";
                            // DataTableCollection.Add throws DuplicateNameException if that name
                            // already exists in the DataSet.
                            DataTable tabProf = dataSetProf.Tables.Add(aligCOM.Name+"="+aeccProf.Name);

                            // One array of seven values serves every PVI row of this table, so a
                            // slot keeps the last value written to it until it is overwritten;
                            // row[0] (id) is never assigned here.
                            object[] row = new object[7];

                            // Alrinor requires the col names to be in this order:
                            tabProf.Columns.Add("id", typeof(long));
                            // The column order matches the slots of row, since Rows.Add maps array
                            // values by position: 0 id, 1 Typ (geometry kind), 2 station, 3
                            // height, 4 radius, 5 length, 6 Type (profile kind).
                            tabProf.Columns.Add("Typ", typeof(string));
                            tabProf.Columns.Add("station", typeof(double));
                            tabProf.Columns.Add("height", typeof(double));
                            tabProf.Columns.Add("radius", typeof(double));
                            tabProf.Columns.Add("length", typeof(double));                    
                            tabProf.Columns.Add("Type", typeof(string));

                            // Each PVI becomes one table row, in the order of the PVI collection.
                            IAeccProfilePVIs pvisColl = aeccProf.PVIs;

                            for (int j = 0; j < pvisColl.Count; j++)
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                                // radius and length restart at 0 for every PVI, so tangents and
                                // failed casts export 0 for both.
                                double radius = 0;
                                double length = 0;

                                IAeccProfilePVI aeccProfilePVI = pvisColl.Item(j);

                                try
                                {                                

                                    IAeccProfilePVICurve pviCurve = null;
                                    // type stays empty unless the curve is a sag or a crest; only
                                    // "crete" changes the sign of the radius below.
                                    string type="";

                                    try
                                    {                                    
                                        // The COM cast throws when the PVI has no curve interface;
                                        // that case is written as a Line with zero radius,
                                        // pviCurve stays null and the switch is skipped.
                                        pviCurve = (IAeccProfilePVICurve)aeccProfilePVI;
                                    }
                                    catch(System.Exception)
                                    {
                                        // it's a Line - catch exception thrown by conversion
                                        row[1] = "Line";                                   
                                        radius = 0;
                                    }

                                    if(pviCurve != null)
                                    {
                                        if(pviCurve.VerticalCurveType == AeccProfileVerticalCurveType.aeccSag)
                                        {
                                            type = "flechissement";
                                        }
                                        else if(pviCurve.VerticalCurveType == AeccProfileVerticalCurveType.aeccCrest)
                                        {
                                            type = "crete";                                        
                                        }

                                        // EntityType decides row[1]; a value not handled here
                                        // leaves row[1] as written for the previous PVI, or null
                                        // on the table's first row.
                                        switch (pviCurve.EntityType)
                                        {
                                            case AeccProfilePVICurveType.aeccProfileTangent:
                                                row[1] = "Line";                                   
                                                radius = 0;
                                                break;
                                            case AeccProfilePVICurveType.aeccProfileArc:
                                                row[1] = "Arc";
                                                AeccProfilePVICurveCircular cCurve = null;
                                                try
                                                {                                    
                                                    cCurve = (AeccProfilePVICurveCircular)pviCurve;
                                                    if (cCurve != null)
                                                    {                                        
                                                        // The radius is rounded to 5 decimals and negated
                                                        // for a crest, e.g. a crest Radius of 2500.1234567
                                                        // gives 2500.12346 and then -2500.12346, while a sag
                                                        // keeps +2500.12346. The length is taken unrounded.
                                                        radius = Math.Round(cCurve.Radius, 5);
                                                        if (type.Equals("crete"))
                                                        {
                                                            radius = -radius;
                                                        }
                                                        length = cCurve.CurveLength;
                                                    }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    // If the arc cast or read fails, the error is shown
                                                    // and the row keeps "Arc" with radius and length at
                                                    // 0.
                                                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }
                                                break;
                                            case AeccProfilePVICurveType.aeccParabola:
                                                row[1] = "Parabolic";
                                                IAeccProfilePVICurveParabolic cParabola = null;
                                                try
                                                {                                    
                                                    cParabola = (AeccProfilePVICurveParabolic)pviCurve;
                                                    if (cParabola != null)
                                                    {                                        
                                                        // A parabola is treated like an arc: its Radius is
                                                        // rounded to 5 decimals and negated for a crest,
                                                        // e.g. 800.000004 becomes -800.0 on a crest.
                                                        radius = Math.Round(cParabola.Radius, 5);
                                                        if (type.Equals("crete"))
                                                        {
                                                            radius = -radius;
                                                        }
                                                        length = cParabola.CurveLength;
                                                    }

                                                }
                                                catch (System.Exception ex)
                                                {
                                                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }
                                                break;
                                            case AeccProfilePVICurveType.aeccAsymmetric:
                                                row[1] = "AsymParabolic";
                                                AeccProfilePVICurveAsymmetric cAsym = null;

                                                try
                                                {                                  
                                                    // The asymmetric cast is made from the PVI object
                                                    // itself, not from pviCurve; if it fails, the row
                                                    // falls back to Line with zero radius.
                                                    cAsym = (AeccProfilePVICurveAsymmetric)aeccProfilePVI;                                
                                                }
                                                catch(System.Exception)
                                                {
                                                    // probably it's a line, pvi don't offer this properties
                                                    row[1] = "Line";                                   
                                                    radius = 0;
                                                }

                                                if(cAsym != null)
                                                {
                                                    // Asymmetric curves always export radius 0 and only
                                                    // their curve length.
                                                    radius = 0;
                                                    length = cAsym.CurveLength;
                                                }

                                                break;                                
                                        }
                                    }
                                }
                                catch(System.Exception)
                                {
                                    // probably it's a line, pvi don't offer this properties
                                    row[1] = "Line";                                   
                                    // Any other exception while reading the curve, e.g. from
                                    // VerticalCurveType or EntityType, turns the row into a Line
                                    // with zero radius; length keeps whatever was assigned before
                                    // the failure.
                                    radius = 0;
                                }

                                // Station and elevation are rounded to 7 decimals, e.g.
                                // 123.456789012 is written as 123.456789.
                                row[2] = Math.Round(aeccProfilePVI.Station,7);
                                row[3] = Math.Round(aeccProfilePVI.Elevation,7);

                                //Radius in AeccPVI (AeccPVI.aeccRadius) is not the radius of the curve 
                                //between the previous component and this PVI component. According to
                                //the LandXml standard, the radius is positive for a curve that changes
                                //direction from left to right and negative for a curve that changes 
                                //direction from right to left. AeccPVI.aeccRadius is never negative, 
                                //so the sign is set above: negative for a crest.
                                row[4] = radius;

                                // length is still 0 here for lines and for curves whose cast
                                // failed.
                                row[5] = length;

                                // Finished-ground and superimposed profiles are both written as
                                // "Profile", existing ground as "Profile Surface"; for any other
                                // profile type row[6] is never set, so it stays null on every row
                                // of that table.
                                if (aeccProf.Type == AeccProfileType.aeccFinishedGround)
                                {
                                    row[6] = "Profile";                                   
                                }
                                else if(aeccProf.Type == AeccProfileType.aeccExistingGround)
                                {
                                    row[6] = "Profile Surface";
                                }
                                else if(aeccProf.Type == AeccProfileType.aeccSuperimposed)
                                {
                                    row[6] = "Profile";
                                }

                                // Rows.Add creates a new DataRow from the array's values, so the
                                // same array can be refilled for the next PVI.
                                tabProf.Rows.Add(row);
                            }

                            // The bar advances one step per exported profile; once FormClosing has
                            // set the bar to null, the whole method returns and the remaining
                            // profiles are not read.
                            if(toolStripProgressBar1 != null)
                                toolStripProgressBar1.Increment(1);
                            else
                                return;

                            // done with profile
                            if (! allProfile)
                                break;

                        }
                    }
            }



        }

        /// <summary>
        /// Close - dispose everything
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportHexML_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Single DataSets are emptied with DataSet.Clear, which removes the rows of all their
            // tables, and the field is then set to null.
            if (m_dataSetCG != null)
            {
                m_dataSetCG.Clear();
                m_dataSetCG = null;
            }

            if (m_dataSetFL != null)
            {
                m_dataSetFL.Clear();
                m_dataSetFL = null;
            }
                
            if (m_dataSetParcels != null)
            {
                m_dataSetParcels.Clear();
                m_dataSetParcels = null;
            }

            // For each list, every DataSet in it is cleared first, then the list is emptied and
            // set to null, so code running after closing must not assume these lists exist.
            if(m_dataSetParcelsCOM != null)
            {
                for (int i = 0; i < m_dataSetParcelsCOM.Count; i++)
                {
                    m_dataSetParcelsCOM[i].Clear();                    
                }

                m_dataSetParcelsCOM.Clear();
                m_dataSetParcelsCOM = null;
            }

            if (m_dataSetAligs != null)
            {
                for (int i = 0; i < m_dataSetAligs.Count; i++)
		        {
                    m_dataSetAligs[i].Clear();
		        }
                
                m_dataSetAligs.Clear();
                m_dataSetAligs = null;
            }

            if(m_dataSetAligsGeom != null)
            {
                for(int i=0; i< m_dataSetAligsGeom.Count; i++)
                {
                    m_dataSetAligsGeom[i].Clear();
                }

                m_dataSetAligsGeom.Clear();
                m_dataSetAligsGeom = null;
            }

            if (m_dataSetSurfs != null)
            {
                for (int i = 0; i < m_dataSetSurfs.Count; i++)
                {
                    m_dataSetSurfs[i].Clear();
                }
                
                    m_dataSetSurfs.Clear();
                    m_dataSetSurfs = null;
            }

            // Only this form's references to the AutoCAD and Civil 3D objects are dropped here;
            // nothing in this handler closes them.
            m_oAcadApp = null;
            m_oAeccApp = null;
            m_oAeccDoc = null;
            m_db = null;
            m_CivilDoc = null;
            m_AcadDoc = null;

            // components is disposed here and set to null further down, so the Dispose override
            // later finds it null and only calls base.Dispose.
            if (components != null)
            {
                components.Dispose();
            }

            // The strip items are disposed, and all of them except pathtohexagonxml are then set
            // to null; the null checks on toolStripProgressBar1 and toolStripStatusLabel1
            // elsewhere depend on this.
            toolStripStatusLabel1.Dispose();
            toolStripStatusLabel1 = null;

            pathtohexagonxml.Dispose();
            toolStripProgressBar1.Dispose();
            toolStripProgressBar1 = null;
            saveFileDialog1.Dispose();
            saveFileDialog1 = null;
            
            components = null;
            // The form is disposed from inside its own closing event, before hexWri is released;
            // the lines after it only touch fields and static GC methods.
            this.Dispose();

            if(hexWri != null)
            {
                // hexWri is released through its own FreeMem before the reference is dropped.
                hexWri.FreeMem();
                hexWri = null;
            }

            // GetTotalMemory(true) waits for a collection before returning; Collect and
            // WaitForPendingFinalizers then run another pass and wait for the finalizers of the
            // released objects.
            GC.GetTotalMemory(true);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Drawing units are read into m_CivilUnits before readCivilObjects runs; the status text
        /// and the progress bar are reset afterwards.
        /// </summary>
        private void TSB_ReadCivilObjs_Click(object sender, EventArgs e)
        {
            readDrawingUnits(out m_CivilUnits);
            readCivilObjects();

            if (toolStripStatusLabel1 != null)
            { 
                toolStripStatusLabel1.Text = "Status: Ready                                     ";
                // The progress bar is reset only while the status label still exists, that is,
                // before FormClosing has released the strip items.
                this.toolStripProgressBar1.Value = 0;
            }
            if (toolStrip1 != null)
                toolStrip1.Refresh();
        }

        /// <summary>
        /// The path label is cleared and a target file is requested; exportToHeXML runs only when
        /// the dialog returns OK with a non-empty name, and cancelling does nothing else.
        /// </summary>
        private void TSB_ExportHeXML_Click(object sender, EventArgs e)
        {
            // save path and file names...
            saveFileDialog1.FileName = "";
            saveFileDialog1.Filter = "Alrinor files (*.xml)|*.xml|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 1 selects the *.xml entry of the filter string.
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.Title = "Alrinor export";
            pathtohexagonxml.Text = "";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName != null && saveFileDialog1.FileName.Length > 0)
            {
                exportToHeXML(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Shows the export dialog and checks access to the civil objects
        /// </summary>
        private void exportHexML_Shown(object sender, EventArgs e)
        {
            // These settings replace the designer's layout: a fixed border, width 490 and a
            // minimum size of 490×546 instead of 412×546.
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Width = 490;
            MinimumSize = new System.Drawing.Size(490, 546);

            toolStripStatusLabel1.Text = "Status: Ready                                     ";
            // With Minimum and Maximum both 0 the bar has no range, and it stays hidden until
            // other code changes it.
            toolStripProgressBar1.Maximum = 0;
            toolStripProgressBar1.Minimum = 0;
            toolStripProgressBar1.Visible = false;

            toolStripStatusLabel1.AutoSize = true;
            toolStrip1.AutoSize = true;
            toolStripProgressBar1.AutoSize = true;

            // The export button starts disabled, and nothing in this handler enables it again.
            TSB_ExportHeXML.Enabled = false;

            // If any of the six host references is missing, the tree view and both toolbar buttons
            // are disabled, an error is shown and the handler stops before any database access.
            if (m_CivilDoc == null || m_db == null || m_oAeccDoc == null || m_oAeccApp == null || m_oAcadApp == null || m_AcadDoc == null)
            {
                this.uc_HeXML_DetailTreeview1.Enabled = false;
                this.TSB_ExportHeXML.Enabled = false;
                this.TSB_ReadCivilObjs.Enabled = false;
                MessageBox.Show("PelsaTia Link Import / Export runs only on AutoCAD Civil 3D 2018/2019.\n Wrong AutoCAD Civil3D Version or unable to access Civil3D API", "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            if (m_CivilDoc != null && m_db != null && m_oAcadApp != null && m_oAeccDoc != null)
            {

                // This transaction is used to open each site for read and is committed after the
                // loop.
                Transaction t = m_db.TransactionManager.StartTransaction();

                CogoPointCollection cpColl = m_CivilDoc.CogoPoints;
                ObjectIdCollection surfIdColl = m_CivilDoc.GetSurfaceIds();
                ObjectIdCollection aligIdColl = m_CivilDoc.GetAlignmentIds();
                ObjectIdCollection parcelIdColl = m_CivilDoc.GetParcelTableIds();

                ObjectIdCollection siteIdColl = m_CivilDoc.GetSiteIds();
                ObjectIdCollection sitelessAlignIdColl = m_CivilDoc.GetSitelessAlignmentIds();

                ObjectIdCollection pointIdColl = m_CivilDoc.GetAllPointIds();

                for (int i = 0; i < m_CivilDoc.GetSiteIds().Count; i++)
                {
                    ObjectId siteObj = m_CivilDoc.GetSiteIds()[i];
                    // as yields null for an id that does not open as a Site, and such an id is
                    // skipped.
                    Site site = t.GetObject(siteObj, OpenMode.ForRead) as Site;
                    if (site != null)
                    {
                        ObjectIdCollection siteAligIdColl = site.GetAlignmentIds();
                        ObjectIdCollection siteParcelIdColl = site.GetParcelIds();
                    }
                }
                t.Commit();

                var apPointColl = m_oAeccDoc.Points;
                var siteCOMColl = m_oAeccDoc.Sites;
                var surfCOMColl = m_oAeccDoc.Surfaces;

                string surP = "AeccXUiSurvey.AeccSurveyApplication.13.0";

                try
                {
                    // The ProgID string is passed to GetInterfaceObject to obtain the Survey UI
                    // application object, whose ActiveDocument is then read.
                    IAeccSurveyApplication sUI = (IAeccSurveyApplication)m_oAcadApp.GetInterfaceObject(surP);
                    if(sUI is IAeccSurveyApplication)
                    {
                        IAeccSurveyDocument survDoc = (IAeccSurveyDocument)sUI.ActiveDocument;
                    }

                }
                catch (System.Exception ex)
                {
                    // If the Survey object cannot be obtained, the exception text is shown and the
                    // form stays usable.
                    MessageBox.Show(ex.Message);

                    // no Survey DB - nothing to do here yet
                }       
      
            }

            // this will rerender the treeview
            this.Refresh();
        }

        /// <summary>
        /// Abort export
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The form closes only after Yes; Close raises FormClosing, which releases all data
            // and controls, while No leaves the dialog open.
            if(MessageBox.Show("The selected data has not been exported yet. Are yout sure you want to quit the process ?", "PelsaTiaLink2013", MessageBoxButtons.YesNo, MessageBoxIcon.Question)== DialogResult.Yes)
            {
                this.Close();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it is still set; after
            // FormClosing it is null, so only base.Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();                
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(exportHexML));
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.pathtohexagonxml = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.TSB_ReadCivilObjs = new System.Windows.Forms.ToolStripButton();
            this.TSB_ExportHeXML = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.uc_HeXML_DetailTreeview1 = new PelsaTiaLinkGUI.UserControls.uc_HeXML_DetailTreeview();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pathtohexagonxml
            // 
            this.pathtohexagonxml.AutoSize = true;
            this.pathtohexagonxml.Location = new System.Drawing.Point(152, 183);
            this.pathtohexagonxml.Name = "pathtohexagonxml";
            this.pathtohexagonxml.Size = new System.Drawing.Size(0, 13);
            this.pathtohexagonxml.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSB_ReadCivilObjs,
            this.TSB_ExportHeXML});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(404, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // TSB_ReadCivilObjs
            // 
            this.TSB_ReadCivilObjs.Image = global::PelsaTia.Resource1.open;
            this.TSB_ReadCivilObjs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TSB_ReadCivilObjs.Name = "TSB_ReadCivilObjs";
            this.TSB_ReadCivilObjs.Size = new System.Drawing.Size(114, 22);
            this.TSB_ReadCivilObjs.Text = "Read Civil Objects";
            this.TSB_ReadCivilObjs.Click += new System.EventHandler(this.TSB_ReadCivilObjs_Click);
            // 
            // TSB_ExportHeXML
            // 
            this.TSB_ExportHeXML.Image = global::PelsaTia.Resource1.HeXML_Export;
            this.TSB_ExportHeXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TSB_ExportHeXML.Name = "TSB_ExportHeXML";
            this.TSB_ExportHeXML.Size = new System.Drawing.Size(94, 22);
            this.TSB_ExportHeXML.Text = "Export HeXML";
            this.TSB_ExportHeXML.Click += new System.EventHandler(this.TSB_ExportHeXML_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 490);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(404, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(275, 16);
            // 
            // uc_HeXML_DetailTreeview1
            // 
            this.uc_HeXML_DetailTreeview1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uc_HeXML_DetailTreeview1.CheckBoxes = false;
            this.uc_HeXML_DetailTreeview1.Location = new System.Drawing.Point(-2, 23);
            this.uc_HeXML_DetailTreeview1.Name = "uc_HeXML_DetailTreeview1";
            this.uc_HeXML_DetailTreeview1.Size = new System.Drawing.Size(410, 435);
            this.uc_HeXML_DetailTreeview1.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(328, 464);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // exportHexML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 512);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.uc_HeXML_DetailTreeview1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pathtohexagonxml);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(412, 546);
            this.Name = "exportHexML";
            this.Text = "Alrinor HeXML Export";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.exportHexML_FormClosing);
            this.Load += new System.EventHandler(this.exportHexML_Load);
            this.Shown += new System.EventHandler(this.exportHexML_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        
    }
}

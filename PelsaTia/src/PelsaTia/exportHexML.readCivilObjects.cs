/*
 * Gathers Civil 3D drawing data for the HeXML export into DataSets and the m_List_CivilObjs list
 * shown in the detail tree. readCivilObjects2 reads alignments through the .NET API in one
 * transaction, building geometry and display tables for each alignment and each non-EG profile,
 * then collects corridor baseline alignment names in main_line. readCivilObjects3 reads parcels
 * through the COM API and survey figures through the Survey COM application, then loads the
 * collected objects into the tree and enables the export button. readCOMNETPointGroups builds a
 * table per chosen point group from COM point data, with the style name from COM or the .NET
 * CogoPoint. While reading, the loops pump the message loop, show a wait cursor and, except for
 * point groups, advance the progress bar per object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.Survey;
using Autodesk.AECC.Interop.UiSurvey;
using PelsaTiaLinkNet.Objects;

namespace PelsaTia
{
    public partial class exportHexML : Form
    {
        #region Alignments
        //  ------------------------------------------------
        //  Alignments in sites and siteless: tree objects, geometry tables, main lines
        //  ------------------------------------------------
        private void readCivilObjects2()
        {
            // Reset on every call so that repeated reads do not pile up; they stay empty when no
            // drawing is attached.
            m_dataSetAligs = new List<DataSet>();
            m_dataSetAligsGeom = new List<DataSet>();
            m_DataSetProfs = new List<DataSet>();
            main_line.Clear();
            if (m_db == null || m_CivilDoc == null)
                return;

            // One read-only transaction covers every alignment, profile and corridor lookup.
            using (Transaction transaction = m_db.TransactionManager.StartTransaction())
            {
                // Site alignments come first and siteless ones after, and this order sets the
                // profile numbering.
                List<ObjectId> aligIds = new List<ObjectId>();
                for (int i = 0; i < m_CivilDoc.GetSiteIds().Count; i++)
                {
                    Site site = transaction.GetObject(m_CivilDoc.GetSiteIds()[i], OpenMode.ForRead) as Site;
                    if (site != null)
                        for (int j = 0; j < site.GetAlignmentIds().Count; j++)
                            aligIds.Add(site.GetAlignmentIds()[j]);
                }
                for (int i = 0; i < m_CivilDoc.GetSitelessAlignmentIds().Count; i++)
                    aligIds.Add(m_CivilDoc.GetSitelessAlignmentIds()[i]);

                // the alignment's profiles are numbered as exportToHeXML numbers them: alignment=profile_counter
                int profCounter = 0;
                for (int i = 0; i < aligIds.Count; i++)
                {
                    // Null or invalid ids are skipped, as are objects that are not alignments.
                    if (aligIds[i].IsNull || !aligIds[i].IsValid)
                        continue;
                    Alignment alig = transaction.GetObject(aligIds[i], OpenMode.ForRead) as Alignment;
                    if (alig == null)
                        continue;
                    // Keeps the form responsive during long reads.
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;

                    HeXML_Alignment hexmlAlig = new HeXML_Alignment();
                    hexmlAlig.Description_Name = alig.Name;
                    DataSet dataSetGeom = new DataSet(alig.Name);
                    DataSet dataSetAlig = new DataSet(alig.Name);
                    // The first table of each alignment carries its plain name.
                    readAlignmentTables(alig, alig.Name, dataSetGeom, dataSetAlig);

                    for (int j = 0; j < alig.GetProfileIds().Count; j++)
                    {
                        ObjectId profId = alig.GetProfileIds()[j];
                        if (profId.IsNull || !profId.IsValid)
                            continue;
                        Profile prof = transaction.GetObject(profId, OpenMode.ForRead) as Profile;
                        // Existing-ground profiles are skipped and get no table and no
                        // HeXML_Profile.
                        if (prof == null || prof.ProfileType == ProfileType.EG)
                            continue;
                        HeXML_Profile hexmlProf = new HeXML_Profile();
                        hexmlProf.Description_Name = prof.Name;
                        hexmlAlig.Profiles.Add(hexmlProf);
                        // Each profile adds another table to the same DataSets, e.g.
                        // "Road=Design_3" when three profiles were numbered before it; the counter
                        // runs across every alignment, so these table names differ.
                        readAlignmentTables(alig, alig.Name + "=" + prof.Name + "_" + profCounter, dataSetGeom, dataSetAlig);
                        profCounter++;
                    }
                    m_dataSetAligsGeom.Add(dataSetGeom);
                    m_dataSetAligs.Add(dataSetAlig);
                    m_List_CivilObjs.Add(hexmlAlig);
                    // Without a progress bar, reading stops at once and the corridor main lines
                    // are not collected.
                    if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                }

                // main lines: the alignments that are baselines of corridors
                foreach (ObjectId corridorId in m_CivilDoc.CorridorCollection)
                {
                    // Null or invalid corridor ids are skipped.
                    if (corridorId.IsNull || !corridorId.IsValid)
                        continue;
                    Corridor corridor = transaction.GetObject(corridorId, OpenMode.ForRead) as Corridor;
                    for (int c = 0; c < corridor.Baselines.Count; c++)
                    {
                        Baseline baseline = corridor.Baselines[c];
                        // Baselines without a valid alignment or profile are skipped.
                        if (baseline == null || baseline.AlignmentId.IsNull || !baseline.AlignmentId.IsValid || baseline.ProfileId.IsNull || !baseline.ProfileId.IsValid)
                            continue;
                        Alignment alignment = transaction.GetObject(baseline.AlignmentId, OpenMode.ForRead) as Alignment;
                        // Each alignment name is stored once, even when it serves as the baseline
                        // of several corridors.
                        if (!main_line.Contains(alignment.Name))
                            main_line.Add(alignment.Name);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Geometry table "name" (LandXML) and "Alignment name" with "DisplayAttributes name" (HeXML);
        /// the columns in the order of the row that readAlignmentEntities adds
        /// </summary>
        private void readAlignmentTables(Alignment alig, string name, DataSet dataSetGeom, DataSet dataSetAlig)
        {
            // Table names within one DataSet must be unique, or Add throws; the profile counter
            // keeps profile tables apart from the alignment table.
            DataTable table = dataSetGeom.Tables.Add(name);
            // Twenty-three object columns, in the order in which readAlignmentEntities adds row
            // values by position.
            foreach (string col in new string[] { "Nr", "Type", "Start x", "Start y", "Mid x", "Mid y", "End x", "End y", "Length", "Direction", "Radius", "Ubergang",
                "name", "LengthAlig", "radiusEnd", "radiusStart", "SiteName", "unused", "PI x", "PI y", "sta Start", "SpiType", "elmStaStart" })
                table.Columns.Add(col, typeof(object));
            readAlignmentEntities(alig, table);
            // The name column is set after the rows exist, so a profile table carries the
            // profile's name rather than the plain alignment name.
            foreach (DataRow row in table.Rows)
                row["name"] = name;

            // Copy duplicates schema and rows, so the two DataSets do not share one table.
            DataTable tableAlig = table.Copy();
            tableAlig.TableName = "Alignment " + name;
            dataSetAlig.Tables.Add(tableAlig);
            DataTable tableLine = dataSetAlig.Tables.Add("DisplayAttributes " + name);
            foreach (string col in new string[] { "LineSty", "LineW", "LineColor", "LineName", "Length" })
                tableLine.Columns.Add(col, typeof(object));
            // A single fixed display row: solid line, width 1, black, with the alignment's length.
            tableLine.Rows.Add("Solid", "1", "0x000000", name, alig.Length);
        }
        #endregion

        #region Parcels, survey figures, tree
        private void readCivilObjects3()
        {
            // Parcels: a DataSet per site, a table per parcel
            m_dataSetParcelsCOM = new List<DataSet>();
            // COM collections are read with zero-based Item indices.
            for (int i = 0; i < m_oAeccDoc.Sites.Count; i++)
            {
                IAeccSite site = m_oAeccDoc.Sites.Item(i);
                DataSet dataSet = new DataSet(site.Name);
                m_dataSetParcelsCOM.Add(dataSet);
                for (int j = 0; j < site.Parcels.Count; j++)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    IAeccParcel parcel = site.Parcels.Item(j);
                    DataTable table = dataSet.Tables.Add(parcel.Name, j.ToString()); // a namespace per parcel: parcels of a site may share a name
                    // The rows below fill these columns by position.
                    foreach (string col in new string[] { "area", "type", "sX", "sY", "sZ", "eX", "eY", "eZ", "cX", "cY", "rot", "length", "radius" })
                        table.Columns.Add(col, typeof(object));
                    for (int l = 0; l < parcel.ParcelLoops.Count; l++)
                    {
                        IAeccParcelLoop loop = parcel.ParcelLoops.Item(l);
                        for (int k = 0; k < loop.Count; k++)
                        {
                            IAeccParcelSegmentElement element = loop.Item(k);
                            IAeccParcelSegmentCurve curve = element as IAeccParcelSegmentCurve;
                            if (curve == null)
                                table.Rows.Add(parcel.Area, "line", element.StartX, element.StartY, 0, element.EndX, element.EndY, 0, 0, 0, "", element.Length, 0);
                            else
                                table.Rows.Add(parcel.Area, "curve", element.StartX, element.StartY, 0, element.EndX, element.EndY, 0, curve.CenterX, curve.CenterY,
                                    curve.Clockwise ? "cw" : "ccw", element.Length, Math.Abs(curve.Radius));
                        }
                    }
                    // Every parcel gets a HeXML_Area, even one without loops.
                    HeXML_Area hexmlArea = new HeXML_Area();
                    hexmlArea.Description_Name = parcel.Name;
                    m_List_CivilObjs.Add(hexmlArea);
                    // Without a progress bar, reading stops here, and neither survey figures nor
                    // the tree are loaded.
                    if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                }
            }

            // Survey figures drawn in the drawing: a DataSet with one table per figure
            try
            {
                // Any failure while reaching the Survey application or its projects skips the rest
                // of the figures; m_dataSetFL is appended to here, not reset.
                IAeccSurveyApplication application = (IAeccSurveyApplication)m_oAcadApp.GetInterfaceObject("AeccXUiSurvey.AeccSurveyApplication.13.0");
                IAeccSurveyDocument surveyDoc = (IAeccSurveyDocument)application.ActiveDocument;
                for (int i = 0; i < surveyDoc.Projects.Count; i++)
                {
                    IAeccSurveyProject surveyProject = surveyDoc.Projects[i];
                    // The project is opened before its figures are read and closed after them.
                    surveyProject.Open();
                    for (int j = 0; j < surveyProject.Figures.Count; j++)
                    {
                        IAeccSurveyFigure figure = surveyProject.Figures[j];
                        // Figures with fewer than two points or not drawn in the drawing are
                        // skipped.
                        if (figure == null || figure.PointCount < 2 || !figure.IsInDrawing(null))
                            continue;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        DataSet dataSet = new DataSet(figure.Name);
                        DataTable table = dataSet.Tables.Add(figure.Name);
                        foreach (string col in new string[] { "typ", "start x", "start y", "start z", "end x", "end y", "end z", "center x", "center y", "rot", "radius" })
                            table.Columns.Add(col, typeof(object));
                        var nodes = figure.FigureNodes;
                        // Each node pairs with the one before it, so 4 nodes give 3 rows; radius 0
                        // gives a Line, a negative radius cw, a positive one ccw, with the center
                        // taken from the end node.
                        for (int k = 1; k < nodes.Count; k++)
                        {
                            var s = nodes[k - 1];
                            var e = nodes[k];
                            if (e.Radius == 0)
                                table.Rows.Add("Line", s.X, s.Y, s.Z, e.X, e.Y, e.Z, 0, 0, "", 0);
                            else
                                table.Rows.Add("Curve", s.X, s.Y, s.Z, e.X, e.Y, e.Z, e.CenterX, e.CenterY, e.Radius < 0 ? "cw" : "ccw", Math.Abs(e.Radius));
                        }
                        m_dataSetFL.Add(dataSet);
                        HeXML_Line hexmlLine = new HeXML_Line();
                        hexmlLine.Description_Name = figure.Name;
                        m_List_CivilObjs.Add(hexmlLine);
                        if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                    }
                    surveyProject.Close();
                }
            }
            catch (System.Exception)
            {
                // no Survey DB - no figures
            }

            // The tree receives every object gathered so far, including the alignments of
            // readCivilObjects2 when it has run before.
            uc_HeXML_DetailTreeview1.CheckBoxes = true;
            uc_HeXML_DetailTreeview1.Load(m_List_CivilObjs);
            TSB_ExportHeXML.Enabled = true;
            Cursor.Current = Cursors.Default;
            this.Refresh();
        }
        #endregion

        #region Point groups
        //  ------------------------------------------------
        //  A table per chosen point group, columns as readCOMPoints builds them for "Other points"
        //  ------------------------------------------------
        private void readCOMNETPointGroups(List<string> pointGroups)
        {
            // Reset on each call; it stays empty when no COM or .NET document is available.
            m_dataSetCG = new DataSet("PointGroups");
            if (m_oAeccDoc == null || m_db == null)
                return;
            using (Transaction transaction = m_db.TransactionManager.StartTransaction())
            {
                CogoPointCollection coll = m_CivilDoc.CogoPoints;
                for (int j = 0; j < m_oAeccDoc.PointGroups.Count; j++)
                {
                    IAeccPointGroup gcg = m_oAeccDoc.PointGroups.Item(j);
                    // Only requested groups are read, and "Other points" is always excluded here.
                    if (!pointGroups.Contains(gcg.Name) || gcg.Name.Equals("Other points"))
                        continue;
                    DataTable table = m_dataSetCG.Tables.Add(gcg.Name);
                    table.Columns.Add("Name", typeof(string));
                    table.Columns.Add("Nummer", typeof(uint));
                    foreach (string col in new string[] { "x", "y", "z", "e", "n" })
                        table.Columns.Add(col, typeof(double));
                    foreach (string col in new string[] { "onBoardName", "onBoardLocation", "code", "codeDesc", "codeGroup" })
                        table.Columns.Add(col, typeof(string));

                    // Every point of the drawing is tested against each group, so a point in
                    // several groups appears in each of their tables.
                    for (int i = 0; i < m_oAeccDoc.Points.Count; i++)
                    {
                        IAeccPoint comPoint = m_oAeccDoc.Points.Item(i);
                        if (!gcg.ContainsPoint(comPoint.Number))
                            continue;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        string code = "";
                        try
                        {
                            // The COM style name is used first; without it, the .NET CogoPoint's
                            // style is looked up by number, and any exception leaves the code
                            // empty.
                            IAeccPointStyle comPointStyle = comPoint.get_Style();
                            if (comPointStyle != null && comPointStyle.Name != null) { code = comPointStyle.Name; }
                            else
                            {
                                ObjectId id = coll.GetPointByPointNumber((uint)comPoint.Number);
                                CogoPoint rtnPoint = (!id.IsNull && id.IsValid) ? id.GetObject(OpenMode.ForRead) as CogoPoint : null;
                                if (rtnPoint != null && !rtnPoint.StyleId.IsNull && rtnPoint.StyleId.IsValid)
                                    code = (rtnPoint.StyleId.GetObject(OpenMode.ForRead) as PointStyle).Name;
                            }
                        }
                        catch (System.Exception) { code = ""; }

                        string onBoardName = "", onBoardLocation = "";
                        if (comPoint.Hyperlinks.Count > 0)
                        {
                            // Only a link ending in ".jpg" with a folder before it is kept, e.g.
                            // "pics\p1.jpg" gives the name "p1.jpg" and the location "pics".
                            string[] sPars = comPoint.Hyperlinks.Item(0).URL.Split('\\');
                            if (sPars.Length > 1 && sPars[sPars.Length - 1].EndsWith(".jpg"))
                            {
                                onBoardName = sPars[sPars.Length - 1];
                                onBoardLocation = sPars[sPars.Length - 2];
                            }
                        }
                        // x and e both take Easting, y and n both take Northing; code holds the
                        // style name, codeDesc the full description, and codeGroup stays empty.
                        table.Rows.Add(comPoint.Name, comPoint.Number, comPoint.Easting, comPoint.Northing, comPoint.Elevation, comPoint.Easting, comPoint.Northing,
                            onBoardName, onBoardLocation, code, comPoint.FullDescription, "");
                    }
                }
                transaction.Commit();
            }
        }
        #endregion
    }
}

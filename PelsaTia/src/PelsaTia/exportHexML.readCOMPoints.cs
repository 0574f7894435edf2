/*
 * Reads a Civil 3D drawing through two APIs, the COM land interop (m_oAeccDoc) and the .NET API
 * (m_CivilDoc, m_db), and turns its surfaces, point groups and points into HeXML objects collected
 * in m_List_CivilObjs, or into rows of an "Other points" DataSet. readCivilObjects drives the run:
 * it first counts each kind of object to size toolStripProgressBar1, then creates a fresh
 * m_List_CivilObjs and calls the readers in a fixed order, and each reader appends to that list
 * and advances the bar. A point counts as "other" when it lies in no point group apart from the
 * built-in all-points group, and several readers repeat that group test. Almost every step
 * rechecks m_oAeccDoc and returns quietly if it has become null. Application.DoEvents is pumped
 * inside the loops so the form keeps repainting during long COM calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.Interop;

using Autodesk.AutoCAD.DatabaseServices; //autocad
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices; //Civil3D !!
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;

using PelsaTiaLinkNet.Objects;

namespace PelsaTia
{
    public partial class exportHexML : Form
    {
        /// <summary>
        /// Adds one HeXML_Surface to m_List_CivilObjs for each TIN or TIN volume surface, carrying
        /// only its name. Surfaces of any other type are skipped and do not advance the progress
        /// bar, although readCivilObjects counts them in the bar's maximum.
        /// </summary>
        private void readCOMSurfacesNames()
        {
            #region com
            if (m_oAeccDoc != null)
            {
                if (m_oAeccDoc.Surfaces.Count > 0)
                {
                    if (m_oAeccDoc != null)
                    {
                        for (int i = 0; i < m_oAeccDoc.Surfaces.Count; i++)
                        {
                            if (m_oAeccDoc != null)
                            {
                                Autodesk.AECC.Interop.Land.IAeccSurface surf = m_oAeccDoc.Surfaces[i];
                                if (surf != null)
                                {
                                    // Both typed references start null and the type checks below
                                    // set at most one of them, so a surface of any other type
                                    // leaves both null and is skipped at the next check.
                                    Autodesk.AECC.Interop.Land.IAeccTinSurface tinSurf = null;
                                    Autodesk.AECC.Interop.Land.IAeccTinVolumeSurface volSurf = null;
                                    if (surf.Type == Autodesk.AECC.Interop.Land.AeccSurfaceType.aecckTinSurface)
                                    {
                                        tinSurf = (Autodesk.AECC.Interop.Land.IAeccTinSurface)surf;
                                    }
                                    else if (surf.Type == Autodesk.AECC.Interop.Land.AeccSurfaceType.aecckTinVolumeSurface)
                                    {
                                        volSurf = (Autodesk.AECC.Interop.Land.IAeccTinVolumeSurface)surf;
                                    }

                                    if (tinSurf != null || volSurf != null)
                                    {
                                        HeXML_Surface hexmlSurface = new HeXML_Surface();
                                        // The name starts empty so the surface still has a defined
                                        // Description_Name if neither branch below runs.
                                        hexmlSurface.Description_Name = "";

                                        if (tinSurf != null) { hexmlSurface.Description_Name = tinSurf.Name; }
                                        else if (volSurf != null) { hexmlSurface.Description_Name = volSurf.Name; }

                                        m_List_CivilObjs.Add(hexmlSurface);
                                        // If the bar is gone the method returns at once, and the
                                        // surfaces already added stay in m_List_CivilObjs.
                                        if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                                        // Pumps the message loop after each surface so the
                                        // progress bar repaints while the COM enumeration runs.
                                        Application.DoEvents();
                                        Cursor.Current = Cursors.WaitCursor;
                                    }
                                }
                                if (m_oAeccDoc != null)
                                {
                                }
                                else { return; }
                            }
                            else { return; }
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Builds a HeXML_Point for each COM point that lies in no point group other than the
        /// built-in all-points group. The point carries its name, number, grid coordinates, style
        /// name and full description. The bar advances once for every point visited, whether or not
        /// the point is exported.
        /// </summary>
        private void readCOMPointsNames()
        {
            #region com
            if (m_oAeccDoc != null)
            {
                // The count is read once before the loop, so the loop visits only the points that
                // existed when it started.
                int numPoints = m_oAeccDoc.Points.Count;
                for (int i = 0; i < numPoints; i++)
                {
                    // Pumps messages on every second point: for five points this happens at i = 0,
                    // 2 and 4.
                    if (i % 2 == 0)
                    {
                        Application.DoEvents();
                    }

                    bool foundPoint = false;
                    if (m_oAeccDoc != null)
                    {
                        Autodesk.AECC.Interop.Land.IAeccPoint point = m_oAeccDoc.Points.Item(i);

                        // Captured before the group loop and used only for the single-group rule
                        // after it.
                        int pointGCGCollectionCount = m_oAeccDoc.PointGroups.Count;
                        if (m_oAeccDoc != null)
                        {
                            for (int j = 0; j < m_oAeccDoc.PointGroups.Count; j++)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                if (m_oAeccDoc != null)
                                {
                                    Autodesk.AECC.Interop.Land.IAeccPointGroup gcg = m_oAeccDoc.PointGroups.Item(j);
                                    // Skips the built-in group under its German and English names;
                                    // it holds every point, so testing it would mark every point
                                    // as grouped.
                                    if (!gcg.Name.Equals("_Alle Punkte") && !gcg.Name.Equals("_All Points"))
                                    {
                                        // The flag is true after this loop only if every
                                        // non-built-in group was checked and none holds the point.
                                        // The first group that holds it sets the flag false and
                                        // ends the search.
                                        if (!gcg.ContainsPoint(point.Number))
                                        {
                                            foundPoint = true;
                                            continue;
                                        }
                                        else
                                        {
                                            foundPoint = false;
                                            break;
                                        }
                                    }
                                }
                                else { return; }
                            }
                        }
                        else { return; }
                        // With only one group, normally the built-in one, the inner loop sets
                        // nothing, so this forces every point to be exported. With zero groups the
                        // flag stays false and no point is exported.
                        if (pointGCGCollectionCount == 1) foundPoint = true;
                        if (foundPoint)
                        {
                            // Only points that passed the group test reach this block.
                            HeXML_Point rtnCivilPoint = new HeXML_Point();

                            rtnCivilPoint.Description_Name = point.Name;
                            // The point number is stored as text in Annotation1; the numeric value
                            // appears again inside UniqueID.
                            rtnCivilPoint.Annotation1 = point.Number.ToString();

                            HeXML_Point_Coordinates_Grid gridCoord = new HeXML_Point_Coordinates_Grid();
                            rtnCivilPoint.Coordinate_Local_Grid = gridCoord;

                            // Easting, northing and elevation map to the e, n and hghthO fields of
                            // the local grid coordinate attached just above.
                            gridCoord.e = point.Easting;
                            gridCoord.n = point.Northing;
                            gridCoord.hghthO = point.Elevation;

                            // Joins the name and the number with no separator: name "P" and number
                            // 12 give "P12".
                            rtnCivilPoint.UniqueID = point.Name + point.Number.ToString();

                            // Reading the style goes through COM and may throw; any failure, a
                            // null style or a null style name all leave PointCode as an empty
                            // string.
                            try
                            {
                                Autodesk.AECC.Interop.Land.IAeccPointStyle comPointStyle = point.get_Style();
                                if (comPointStyle != null)
                                {
                                    if (comPointStyle.Name != null) { rtnCivilPoint.PointCode = comPointStyle.Name; }
                                    else { rtnCivilPoint.PointCode = ""; }
                                }
                                else { rtnCivilPoint.PointCode = ""; }
                            }
                            catch (System.Exception) { rtnCivilPoint.PointCode = ""; }

                            // The full description goes to PointCodeDesc unchanged.
                            rtnCivilPoint.PointCodeDesc = point.FullDescription;

                            m_List_CivilObjs.Add(rtnCivilPoint);

                        }
                        // The bar advances for every point visited, exported or not; if the bar is
                        // gone the method stops with the points read so far.
                        if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                    }
                    else { return; }
                }
            }
            #endregion
        }
        /// <summary>
        /// Fills m_dataSetNoGCG with one table row per COM point that lies in no point group except
        /// the built-in one, using the same group test as readCOMPointsNames. Each row carries
        /// coordinates, a style name, the full description and, when the first hyperlink names a
        /// .jpg file, that file's name and folder.
        /// </summary>
        private void readCOMPoints()
        {
            // The DataSet and its table are both named "Other points", the same name
            // readCOMPointGroupNames gives to its fallback group. The DataSet is rebuilt on every
            // call.
            m_dataSetNoGCG = new System.Data.DataSet("Other points");
            System.Data.DataTable table = m_dataSetNoGCG.Tables.Add("Other points");
            // The order of these twelve columns must match the indexes of dataRowVenue below,
            // because the row is added as an object array by position.
            table.Columns.Add("Name", typeof(string));
            // Nummer is typed uint, the same type GetPointByPointNumber takes further down.
            table.Columns.Add("Nummer", typeof(uint));
            table.Columns.Add("x", typeof(double));
            table.Columns.Add("y", typeof(double));
            table.Columns.Add("z", typeof(double));
            table.Columns.Add("e", typeof(double));
            table.Columns.Add("n", typeof(double));
            table.Columns.Add("onBoardName", typeof(string));
            table.Columns.Add("onBoardLocation", typeof(string));
            table.Columns.Add("code", typeof(string));
            table.Columns.Add("codeDesc", typeof(string));
            table.Columns.Add("codeGroup", typeof(string));

            #region com
            if (m_oAeccDoc != null)
            {
                // The transaction lets the ObjectId.GetObject calls below open the CogoPoint and
                // its PointStyle. It is committed only after the loop; an early return disposes it
                // without a commit.
                using (Transaction transaction = m_db.TransactionManager.StartTransaction())
                {
                    int numPoints = m_oAeccDoc.Points.Count;
                    // The .NET CogoPoints collection is used only to find each COM point's .NET
                    // counterpart by number, for the style fallback.
                    CogoPointCollection coll = m_CivilDoc.CogoPoints;

                    for (int i = 0; i < numPoints; i++)
                    {
                        if (i % 2 == 0)
                        {
                            Application.DoEvents();
                        }

                        bool foundPoint = false;
                        if (m_oAeccDoc != null)
                        {
                            Autodesk.AECC.Interop.Land.IAeccPoint comPoint = m_oAeccDoc.Points.Item(i);

                            if (m_oAeccDoc != null)
                            {
                                // Captured before the group loop and used only for the
                                // single-group rule at the end of this block.
                                int pointGCGCollectionCount = m_oAeccDoc.PointGroups.Count;

                                if (m_oAeccDoc != null)
                                {
                                    // Same test as in readCOMPointsNames without the trailing
                                    // continue: a miss keeps the flag true, and the first group
                                    // that holds the point sets it false and stops the scan.
                                    for (int j = 0; j < m_oAeccDoc.PointGroups.Count; j++)
                                    {
                                        Cursor.Current = Cursors.WaitCursor;
                                        if (m_oAeccDoc != null)
                                        {
                                            Autodesk.AECC.Interop.Land.IAeccPointGroup gcg = m_oAeccDoc.PointGroups.Item(j);
                                            if (!gcg.Name.Equals("_Alle Punkte") && !gcg.Name.Equals("_All Points"))
                                            {
                                                if (!gcg.ContainsPoint(comPoint.Number))
                                                {
                                                    foundPoint = true;
                                                }
                                                else
                                                {
                                                    foundPoint = false;
                                                    break;
                                                }
                                            }
                                        }
                                        else { return; }
                                        if (m_oAeccDoc == null) { return; }
                                    }
                                }
                                else { return; }
                                // A drawing with a single group, normally only the built-in one,
                                // exports every point. Zero groups leave the flag false and export
                                // nothing.
                                if (pointGCGCollectionCount == 1) foundPoint = true;
                            }
                            else { return; }

                            if (foundPoint)
                            {
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                // Twelve slots, one for each table column in declaration order.
                                object[] dataRowVenue = new object[12];

                                dataRowVenue[0] = comPoint.Name;
                                dataRowVenue[1] = comPoint.Number;
                                // Both the x/y pair and the e/n pair are filled from Easting and
                                // Northing, so columns 2 and 5 hold equal values, and so do
                                // columns 3 and 6.
                                dataRowVenue[2] = comPoint.Easting;
                                dataRowVenue[3] = comPoint.Northing;
                                dataRowVenue[4] = comPoint.Elevation;
                                dataRowVenue[5] = comPoint.Easting;
                                dataRowVenue[6] = comPoint.Northing;
                                // The onBoard fields and the code start empty and are overwritten
                                // only when a matching hyperlink or a style name is found below.
                                dataRowVenue[7] = "";
                                dataRowVenue[8] = "";
                                dataRowVenue[9] = "";

                                int number = comPoint.Number;
                                // Looks up the .NET CogoPoint by number. rtnPoint stays null when
                                // no valid id comes back, and it is used only as the style
                                // fallback.
                                ObjectId id = coll.GetPointByPointNumber(((uint)(number)));
                                CogoPoint rtnPoint = null;
                                if (!id.IsNull && id.IsValid)
                                {
                                    rtnPoint = id.GetObject(OpenMode.ForRead) as CogoPoint;
                                }

                                #region custom point code

                                // The code column takes the COM style name first and falls back to
                                // the name of the .NET point's PointStyle. Any exception in this
                                // block resets the column to an empty string.
                                try
                                {
                                    Autodesk.AECC.Interop.Land.IAeccPointStyle comPointStyle = comPoint.get_Style();
                                    if (comPointStyle != null && comPointStyle.Name != null) { dataRowVenue[9] = comPointStyle.Name; }
                                    else if (rtnPoint != (null))
                                    {
                                        ObjectId pStyleId = rtnPoint.StyleId;
                                        if (!pStyleId.IsNull && pStyleId.IsValid)
                                        {
                                            PointStyle pStyle = pStyleId.GetObject(OpenMode.ForRead) as PointStyle;
                                            dataRowVenue[9] = pStyle.Name;
                                        }
                                    }
                                }
                                catch (System.Exception) { dataRowVenue[9] = ""; }
                                #endregion

                                dataRowVenue[10] = comPoint.FullDescription;

                                // Only the first hyperlink is read. For a URL ending in
                                // \photos\site\p1.jpg, the split yields p1.jpg as onBoardName and
                                // "site" as onBoardLocation.
                                if (comPoint.Hyperlinks.Count > 0)
                                {
                                    string[] sPars = comPoint.Hyperlinks.Item(0).URL.Split('\\');
                                    // At least two segments are needed, because the folder is
                                    // taken from the segment before the file name.
                                    if (sPars.Length > 1)
                                    {
                                        string fileName = sPars[sPars.Length - 1];
                                        // EndsWith here is case-sensitive, so a name ending in
                                        // .JPG is not taken and both onBoard columns stay empty.
                                        if (fileName.EndsWith(".jpg"))
                                        {
                                            dataRowVenue[7] = fileName;
                                            dataRowVenue[8] = sPars[sPars.Length - 2];
                                        }
                                    }
                                }
                                // The codeGroup column is always written as an empty string.
                                dataRowVenue[11] = "";
                                table.Rows.Add(dataRowVenue);
                            }
                        }
                        else { return; }
                    }
                    // Reached only when the loop finishes without an early return.
                    transaction.Commit();
                }
            }
            #endregion
        }
        /// <summary>
        /// Collects the names of all point groups except the built-in one. It adds a
        /// HeXML_PointGroup for each of them to m_List_CivilObjs, then scans the points and adds
        /// one more group, "Other points", if any point lies in none of those groups.
        /// </summary>
        private void readCOMPointGroupNames(out List<string> pointGroup)
        {
            // The out list is created before any return, so the caller always gets a list, which
            // is empty when m_oAeccDoc is null.
            pointGroup = new List<string>();
            #region com
            if (m_oAeccDoc != null)
            {
                for (int i = 0; i < m_oAeccDoc.PointGroups.Count; i++)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    if (m_oAeccDoc != null)
                    {
                        Autodesk.AECC.Interop.Land.IAeccPointGroup gcg = m_oAeccDoc.PointGroups.Item(i);
                        // The built-in all-points group, under either language's name, is not
                        // exported as a group of its own.
                        if (!gcg.Name.Equals("_Alle Punkte") && !gcg.Name.Equals("_All Points"))
                        {
                            HeXML_PointGroup hexmlPGroup = new HeXML_PointGroup();
                            hexmlPGroup.Description_Name = gcg.Name;
                            pointGroup.Add(hexmlPGroup.Description_Name);
                            m_List_CivilObjs.Add(hexmlPGroup);
                            // Only exported groups advance the bar; the fallback group added at
                            // the end does not.
                            if (toolStripProgressBar1 != null) { toolStripProgressBar1.Increment(1); } else { return; }
                        }
                        if (m_oAeccDoc == null) { return; }
                    }
                    else { return; }
                }
            }
            else { return; }
            // The second pass only decides whether the "Other points" fallback group is needed.
            if (m_oAeccDoc != null)
            {
                int numPoints = m_oAeccDoc.Points.Count;
                // Starts true, so a drawing with no points, or one with points but no groups, gets
                // no fallback group.
                bool foundPoint = true;
                for (int i = 0; i < numPoints; i++)
                {
                    if (m_oAeccDoc != null)
                    {
                        Autodesk.AECC.Interop.Land.IAeccPoint comPoint = m_oAeccDoc.Points.Item(i);

                        if (m_oAeccDoc != null)
                        {
                            int pointGCGCollectionCount = m_oAeccDoc.PointGroups.Count;
                            if (m_oAeccDoc != null)
                            {
                                for (int j = 0; j < m_oAeccDoc.PointGroups.Count; j++)
                                {
                                    Application.DoEvents();
                                    Cursor.Current = Cursors.WaitCursor;
                                    if (m_oAeccDoc != null)
                                    {
                                        Autodesk.AECC.Interop.Land.IAeccPointGroup gcg = m_oAeccDoc.PointGroups.Item(j);
                                        if (!gcg.Name.Equals("_Alle Punkte") && !gcg.Name.Equals("_All Points"))
                                        {
                                            // After this loop the flag is true only if some
                                            // non-built-in group holds the point. Every miss, and
                                            // the built-in group, sets it false.
                                            if (gcg.ContainsPoint(comPoint.Number)) { foundPoint = true; break; }
                                            else { foundPoint = false; }
                                        }
                                        else { foundPoint = false; }
                                        if (m_oAeccDoc == null) { return; }
                                    }
                                    else { return; }
                                }
                                // One ungrouped point is enough to need the fallback group, so the
                                // scan over points stops here.
                                if (!foundPoint) { break; }
                            }
                            else { return; }
                        }
                        else { return; }
                    }
                    else { return; }
                }
                // Example: with only "_All Points" present and at least one point, the flag ends
                // false and "Other points" is added. This matches readCOMPoints, which puts every
                // point into its table when only one group exists.
                if (!foundPoint)
                {
                    HeXML_PointGroup hexmlPGroup = new HeXML_PointGroup();
                    hexmlPGroup.Description_Name = "Other points";
                    pointGroup.Add(hexmlPGroup.Description_Name);
                    m_List_CivilObjs.Add(hexmlPGroup);
                }
            }
            #endregion
        }

        /// <summary>
        /// Counts every kind of object it can reach in order to set the bar maximum, then creates a
        /// new m_List_CivilObjs and runs the readers in order. The counting goes through .NET
        /// transactions for sites, alignments and profiles, through COM for surfaces, and through
        /// the survey COM application for figures. Any null handle found along the way returns
        /// early.
        /// </summary>
        private void readCivilObjects()
        {
            #region civil 3D objs
            // Resets the bar so the increments from the readers below start from zero.
            toolStripProgressBar1.Minimum = 0;
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = true;
            this.Refresh();
            // The read button is disabled for the run; this method never enables it again.
            this.TSB_ReadCivilObjs.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;
            toolStripStatusLabel1.Text = "Status: Reading Objects Count...";
            int numPointGroups = 0;
            int numSitelessAlignments = 0;
            int numSitelessProfiles = 0;
            int numSurfs = 0;
            int numCorridors = 0;
            int numFieldLinkages = 0;

            if (m_CivilDoc != null)
            {
                #region PointGroups
                if (m_CivilDoc != null)
                {
                    // The point group count comes from the .NET document; the readers later walk
                    // the COM collection.
                    numPointGroups = m_CivilDoc.PointGroups.Count;
                    #region sitelessAlignment
                    if (m_CivilDoc != null)
                    {
                        numSitelessAlignments = m_CivilDoc.GetSitelessAlignmentIds().Count;
                        using (Transaction transaction = m_db.TransactionManager.StartTransaction())
                        {
                            //Alignments
                            if (m_CivilDoc != null)
                            {
                                // Counts the profiles of siteless alignments, skipping
                                // existing-ground (EG) profiles.
                                for (int i = 0; i < m_CivilDoc.GetSitelessAlignmentIds().Count; i++)
                                {
                                    ObjectId alignId = m_CivilDoc.GetSitelessAlignmentIds()[i];
                                    if (!alignId.IsNull)
                                    {
                                        Alignment align = transaction.GetObject(alignId, OpenMode.ForRead) as Alignment;
                                        if (align != null)
                                        {
                                            for (int j = 0; j < align.GetProfileIds().Count; j++)
                                            {
                                                ObjectId alignProfId = align.GetProfileIds()[j];
                                                if (!alignProfId.IsNull)
                                                {
                                                    Profile alignProf = transaction.GetObject(alignProfId, OpenMode.ForRead) as Profile;
                                                    if (alignProf != null)
                                                    {
                                                        // EG profiles are left out of the bar maximum.
                                                        if (alignProf.ProfileType != ProfileType.EG)
                                                        {
                                                            numSitelessProfiles++;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else { return; }
                            transaction.Commit();
                        }
                        #endregion
                        #region surfaces, alignments, parcels
                        if (toolStripProgressBar1 != null)
                        {
                            int numAlignments = 0;
                            int numParcels = 0;
                            if (m_oAeccDoc != null)
                            {
                                // Counts surfaces of every type, although readCOMSurfacesNames
                                // advances the bar only for TIN and TIN volume surfaces.
                                numSurfs = m_oAeccDoc.Surfaces.Count;
                                if (toolStripProgressBar1 != null)
                                {
                                    #region CivilDoc


                                    if (m_db != null)
                                    {

                                        if (m_CivilDoc != null)
                                        {
                                            using (Transaction transaction = m_db.TransactionManager.StartTransaction())
                                            {
                                                // Counts alignments and parcels per site. Non-EG
                                                // profiles of site alignments are added to
                                                // numSitelessProfiles too, so that variable ends up
                                                // holding the profiles of all alignments.
                                                for (int i = 0; i < m_CivilDoc.GetSiteIds().Count; i++)
                                                {
                                                    ObjectId siteId = m_CivilDoc.GetSiteIds()[i];
                                                    Site site = transaction.GetObject(siteId, OpenMode.ForRead) as Site;
                                                    if (site != null)
                                                    {
                                                        numAlignments += site.GetAlignmentIds().Count;

                                                        //Alignments
                                                        for (int i1 = 0; i1 < site.GetAlignmentIds().Count; i1++)
                                                        {
                                                            ObjectId alignId = site.GetAlignmentIds()[i1];
                                                            if (!alignId.IsNull)
                                                            {
                                                                Alignment align = transaction.GetObject(alignId, OpenMode.ForRead) as Alignment;
                                                                if (align != null)
                                                                {
                                                                    for (int j = 0; j < align.GetProfileIds().Count; j++)
                                                                    {
                                                                        ObjectId alignProfId = align.GetProfileIds()[j];
                                                                        if (!alignProfId.IsNull && alignProfId.IsValid)
                                                                        {
                                                                            Profile alignProf = transaction.GetObject(alignProfId, OpenMode.ForRead) as Profile;
                                                                            if (alignProf != null)
                                                                            {
                                                                                if (alignProf.ProfileType != ProfileType.EG)
                                                                                {
                                                                                    numSitelessProfiles++;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                        }


                                                        //Parcels
                                                        numParcels += site.GetParcelIds().Count;
                                                    }
                                                    // Rechecked after each site so the count stops if
                                                    // the document handle becomes null.
                                                    if (m_CivilDoc == null) { return; }
                                                }
                                                transaction.Commit();
                                            }
                                        }
                                        else { return; }
                                        if (toolStripProgressBar1 != null)
                                        {
                                            if (m_CivilDoc != null)
                                            {
                                                // The corridor count comes from the .NET
                                                // CorridorCollection.
                                                numCorridors = m_CivilDoc.CorridorCollection.Count;
                                                // The survey application is obtained from the
                                                // AutoCAD application object by the ProgID in
                                                // tempStrOff.
                                                string tempStrOff = "AeccXUiSurvey.AeccSurveyApplication.13.0";
                                                try
                                                {
                                                    if (m_oAcadApp != null)
                                                    {
                                                        Autodesk.AECC.Interop.UiSurvey.IAeccSurveyApplication application = (Autodesk.AECC.Interop.UiSurvey.IAeccSurveyApplication)m_oAcadApp.GetInterfaceObject(tempStrOff);
                                                        if (application != null)
                                                        {
                                                            // m_dataSetFL is replaced with an empty list only
                                                            // when the survey application is obtained.
                                                            m_dataSetFL = new List<System.Data.DataSet>();

                                                            Autodesk.AECC.Interop.UiSurvey.IAeccSurveyDocument surveyDoc = (Autodesk.AECC.Interop.UiSurvey.IAeccSurveyDocument)application.ActiveDocument;
                                                            if (surveyDoc != null)
                                                            {
                                                                Autodesk.AECC.Interop.Survey.IAeccSurveyProject surveyProject = null;

                                                                for (int i = 0; i < surveyDoc.Projects.Count; i++)
                                                                {
                                                                    bool openError = false;
                                                                    surveyProject = surveyDoc.Projects[i];
                                                                    if (surveyProject != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            // A project must be opened before its Figures can be
                                                                            // read. If opening fails, the scan over the
                                                                            // remaining projects stops and the figures counted
                                                                            // so far are kept.
                                                                            surveyProject.Open();
                                                                        }
                                                                        catch (System.Exception) { openError = true; }
                                                                        if (openError) break;

                                                                        for (int j = 0; j < surveyProject.Figures.Count; j++)
                                                                        {
                                                                            Autodesk.AECC.Interop.Survey.IAeccSurveyFigure surveyFigure = surveyProject.Figures[j];
                                                                            if (surveyFigure != null)
                                                                            {
                                                                                // A figure counts only when it has more than one
                                                                                // point and is drawn in the current drawing.
                                                                                if (surveyFigure.PointCount > 1)
                                                                                {
                                                                                    if (surveyFigure.IsInDrawing(null))
                                                                                    {
                                                                                        numFieldLinkages++;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        // Every project that was opened is closed again
                                                                        // before the next one is opened.
                                                                        surveyProject.Close();
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else { return; }
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    // Any exception in the survey part is shown to the
                                                    // user; counting then carries on with whatever
                                                    // numFieldLinkages had reached.
                                                    MessageBox.Show(ex.Message + "´\n" + ex.StackTrace);
                                                }
                                            }
                                            else { return; }

                                            #endregion
                                            this.Refresh();
                                            toolStripStatusLabel1.Text = "Status: Reading Civil3D Objects...";
                                            if (toolStripProgressBar1 != null)
                                            {
                                                Cursor.Current = Cursors.WaitCursor;
                                                // Example: 2 groups + 1 siteless alignment + 3
                                                // profiles + 2 surfaces + 4 site alignments + 1
                                                // corridor + 0 figures + 5 parcels gives a maximum
                                                // of 18.
                                                toolStripProgressBar1.Maximum = numPointGroups + numSitelessAlignments + numSitelessProfiles + numSurfs + numAlignments + numCorridors + numFieldLinkages + numParcels;

                                                // A new list drops the objects from any earlier run.
                                                // It must exist before the readers below, since all
                                                // of them append to it.
                                                m_List_CivilObjs = new List<object>();

                                                #region civil objs
                                                // The readers use all four handles, so the reading
                                                // is skipped when any of them is null.
                                                if (m_CivilDoc != null && m_db != null && m_oAcadApp != null && m_oAeccDoc != null)
                                                {


                                                    //readObjects -> get pointgroupnames
                                                    List<string> pointGroups = null;

                                                    // Point group names are read first, so group entries
                                                    // come before surfaces and later objects in
                                                    // m_List_CivilObjs.
                                                    readCOMPointGroupNames(out pointGroups);
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;

                                                    #region Surfaces
                                                    readCOMSurfacesNames();
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    #endregion
                                                    #region Alignments
                                                    // Alignments and corridors are read after surfaces
                                                    // and before profiles, and parcels, figures and
                                                    // points come last, so m_List_CivilObjs holds the
                                                    // objects in that order.
                                                    readCivilObjects2();
                                                    readNetCorridorsNames();
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    #endregion
                                                    #region Profiles
                                                    readProfiles();
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    #endregion
                                                    #region Parcels & FL & Points
                                                    readCivilObjects3();
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    #endregion

                                                }
                                                #endregion
                                                else { return; }
                                            }
                                            else { return; }
                                        }
                                        else { return; }
                                    }
                                    else { return; }
                                }
                                else { return; }
                            }
                        }
                        #endregion
                    }
                    else { return; }
                }
                else { return; }
                #endregion
            }
            #endregion
        }
    }
}

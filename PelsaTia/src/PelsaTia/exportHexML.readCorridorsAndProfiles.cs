/*
 * Reads corridor feature lines from the open Civil 3D drawing into DataSets for the hexML export,
 * and walks every alignment to read its profiles. readNETCorridors opens one transaction and
 * visits each corridor whose name is in the caller's list. For each, it builds one DataSet holding
 * a summary table plus one table per feature line with station-keyed plan coordinates, elevations
 * and break flags, and it adds name/length and display tables to a shared "StringLines" DataSet.
 * readProfiles walks site and siteless alignments through the COM interop document and passes each
 * one to readProfile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using PelsaTia;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;


namespace PelsaTia
{
    /// <summary>
    /// This is the main form of the export function to hexML
    /// </summary>
    public partial class exportHexML : Form 
    {
        #region // Corridors
        //  ------------------------------------------------
        //  Reads all data from the Netcorridors to Dataset "m_dataSetCorridors"
        //  Civil 3D API is used
        //  ------------------------------------------------
        public void readNETCorridors(List<string> corridors)
        {
            // Replaces any corridor DataSets from an earlier call, so the list only ever holds
            // corridors read by this call.
            m_DataSetCorridors = new List<DataSet>();

            // One "StringLines" DataSet collects the length and display tables of every feature
            // line of every corridor in this call, and it is appended to m_dataSetAligs before the
            // m_db check, so it is added even when nothing can be read.
            DataSet dataSetLines = new System.Data.DataSet("StringLines");
            m_dataSetAligs.Add(dataSetLines);

            if (m_db == null)
                return;


            // All corridor, alignment and profile objects are opened read-only inside this single
            // transaction, which is committed on the normal exits below.
            using (Transaction openTransaction = m_db.TransactionManager.StartTransaction())
            {
                // attribCounter is reset per feature line and only numbers duplicate names;
                // corridorCounter is only incremented.
                int attribCounter = 0;
                int corridorCounter = 0;

                if (m_CivilDoc == null)
                    return;

                // countLineDoubles is not reset per corridor, so table names in the shared
                // StringLines DataSet stay distinct across corridors, e.g. "DisplayAttributes
                // StringLine0", "...StringLine1", and so on.
                int countLineDoubles = 0;
                // Holds every feature line name used so far in this call, across all corridors, so
                // a name is never given to two lines.
                List<string> LineNamesAlready = new List<string>();

                foreach (ObjectId oId in m_CivilDoc.CorridorCollection)
                {

                    if (oId.IsNull) continue;
                    if (!oId.IsValid) continue;
                    // Pumps the Windows message queue so the form stays responsive during a long
                    // read, and keeps the wait cursor shown.
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                   
                    // read corridor object
                    Autodesk.Civil.DatabaseServices.Corridor corridor = openTransaction.GetObject(oId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Corridor;

                    // Corridors are matched by exact name against the caller's list; a corridor
                    // that is not listed gets no DataSet.
                    if (!corridors.Contains(corridor.Name))
                    {
                        if (m_CivilDoc == null)
                            return;
                        continue;
                    }
                    
                    // create corridor dataset and table
                    DataSet dataSet = new DataSet(corridor.Name);
                    m_DataSetCorridors.Add(dataSet);

                    // The summary table is named after the corridor and receives at most one row,
                    // added after all baselines have been read.
                    DataTable table = dataSet.Tables.Add(corridor.Name);
                    table.Columns.Add("aligRefs", typeof(string));
                    table.Columns.Add("surfRefs", typeof(string));
                    table.Columns.Add("staStart", typeof(double));
                    table.Columns.Add("staEnd", typeof(double));

                    object[] rowArray = new object[4];
                        
                    // aligRefs is built as "AlignmentName=" followed by the space-separated
                    // feature line names of that baseline, repeated per baseline, for example
                    // "Main=EOP_L EOP_R Ramp=Crown".
                    string aligRefs = ""; // string containing all alignment refs of this corridor
                    rowArray[0] = "";

                    // search alignment from corridor baseline
                    for (int i = 0; i < corridor.Baselines.Count; i++)
                    {
                        Autodesk.Civil.DatabaseServices.Baseline baseline;
                        baseline = corridor.Baselines[i];
                        // A baseline is skipped when it is null, or when its alignment or profile
                        // id is null or invalid, so such a baseline adds neither an alignment name
                        // nor feature lines.
                        if (baseline == null) continue;


                        ObjectId alignmentId = baseline.AlignmentId;
                        if (alignmentId.IsNull) continue;
                        if (!alignmentId.IsValid) continue;

                        ObjectId profileId = baseline.ProfileId;
                        if (profileId.IsNull) continue;
                        if (!profileId.IsValid) continue;

                        Alignment alignment = openTransaction.GetObject(alignmentId, OpenMode.ForRead) as Alignment;
                        openTransaction.GetObject(profileId, OpenMode.ForRead);

                        string alignmentName = "";
                        alignmentName = alignment.Name;

                        // This is a substring test on the whole accumulated string, so a name that
                        // already occurs anywhere in aligRefs, even inside a longer name, is not
                        // appended again.
                        if (!aligRefs.Contains(alignmentName))
                        {
                            aligRefs += alignmentName + "=";
                        }
                        // Only baseline index 0 supplies the start and end stations; if that
                        // baseline is skipped, the station cells stay null.
                        if (i == 0)
                        {
                            rowArray[2] = baseline.StartStation;
                            rowArray[3] = baseline.EndStation;
                        }


                        // search feature line from baseline
                        for (int iFLColMap = 0; iFLColMap < baseline.MainBaselineFeatureLines.FeatureLineCollectionMap.Count; iFLColMap++)
                        {
                            Autodesk.Civil.DatabaseServices.FeatureLineCollection flc = baseline.MainBaselineFeatureLines.FeatureLineCollectionMap[iFLColMap];

                            for (int iFeatureLine = 0; iFeatureLine < flc.Count; iFeatureLine++)
                            {
                                // now we are at the attribute
                                // i.e. a single line in Alignment dialog
                                attribCounter = 0;
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;

                                // Each feature line gets a one-row table with its final name and
                                // plan length; the corridor name is appended to keep the table
                                // name readable.
                                DataTable tableLength = dataSetLines.Tables.Add("Alignment StringLine" + countLineDoubles + corridor.Name);
                                tableLength.Columns.Add("name", typeof(string));
                                tableLength.Columns.Add("Length", typeof(double));
                                object[] rowArrayLength = new object[2];

                                // Each feature line also gets a display-attribute table whose row
                                // holds the fixed defaults set below plus the plan length.
                                DataTable tableLine = dataSetLines.Tables.Add("DisplayAttributes StringLine" + countLineDoubles);
                                tableLine.Columns.Add("LineSty", typeof(string));
                                tableLine.Columns.Add("LineW", typeof(string));
                                tableLine.Columns.Add("LineColor", typeof(string));
                                tableLine.Columns.Add("LineName", typeof(string));
                                tableLine.Columns.Add("Length", typeof(double));

                                Autodesk.Civil.DatabaseServices.CorridorFeatureLine featureLine = flc[iFeatureLine];

                                string codeName = featureLine.CodeName; // name of attribute (e.g. eo_cck)

                                // Keeps the last 16 characters of a long code name: a 20-character
                                // name loses its first 4.
                                if (codeName.Length > 16)
                                {
                                    codeName = codeName.Remove(0, codeName.Length - 16);
                                }

                                // On a clash, a numeric suffix is tried from _1 upward until it is
                                // unused. If "EOP" and "EOP_1" are already taken, the third "EOP"
                                // becomes "EOP_2". The suffix is added after truncation, so the
                                // result can exceed 16 characters.
                                if (LineNamesAlready.Contains(codeName))
                                {
                                    attribCounter = attribCounter+1; // first name with counter = 1
                                    string oldCodeName = codeName;
                                    codeName = codeName + "_" + attribCounter;
                                    while (LineNamesAlready.Contains(codeName))
                                    {
                                        attribCounter = attribCounter + 1;
                                        codeName = oldCodeName + "_" + attribCounter;
                                    }
                                    LineNamesAlready.Add(codeName);
                                }
                                else
                                {
                                    LineNamesAlready.Add(codeName);
                                }

                                rowArrayLength[0] = codeName;
                                rowArrayLength[1] = 0;

                                // DISPLAY ATTRIBUTES
                                string aLineName = codeName;  //Limit to 16 characters
                                string aLineSty = "Solid";
                                string aLineW = "1";
                                string aLineColor = "0x000000";

                                // Every line gets the same default display values: solid style,
                                // width "1" and a black colour; index 4 is filled with the plan
                                // length once the vertices are read.
                                object[] rowArrayLine = new object[]{aLineSty, aLineW, aLineColor, aLineName, 0 };

                                // append found alignment name
                                aligRefs += aLineName+" ";
                                                                
                                // create DataTable 
                                DataTable tableList2D = dataSet.Tables.Add(codeName);

                                tableList2D.Columns.Add("List2D", typeof(Dictionary<double, double[]>));
                                tableList2D.Columns.Add("Profile", typeof(Dictionary<double, double>));
                                tableList2D.Columns.Add("IsBreak", typeof(Dictionary<double, bool>));

                                // The three dictionaries share one key, the planar station along
                                // the line, so a point's elevation, plan position and break flag
                                // are found under the same number.
                                Dictionary<double, double> profile = new Dictionary<double, double>();
                                Dictionary<double, double[]> list2D = new Dictionary<double, double[]>();
                                Dictionary<double, bool> isBreak = new Dictionary<double, bool>();

                                double lengthLine = 0;

                                tableList2D.Columns.Add("length", typeof(double));
                                double oldPointStation = 0;


                                // loop over vertices
                                for (int iPt = 0; iPt < featureLine.FeatureLinePoints.Count; iPt++)
                                {
                                    Autodesk.Civil.DatabaseServices.FeatureLinePoint fltPoint = featureLine.FeatureLinePoints[iPt];

                                    bool pointIsBreak = fltPoint.IsBreak;
                                    Point3d point3d = fltPoint.XYZ;

                                    // accumulate station of last break for the triangle ....
                                    if (iPt > 0)
                                    {
                                        Autodesk.Civil.DatabaseServices.FeatureLinePoint fltPointBefore= featureLine.FeatureLinePoints[iPt-1];

                                        Point3d point3dBefore = fltPointBefore.XYZ;
                                        // distnace is simply calculated in X,Y - plane
                                        double distanceHere = Math.Sqrt(Math.Pow(point3dBefore.X - point3d.X, 2) + Math.Pow(point3dBefore.Y - point3d.Y, 2));

                                        // If point 0 is a break, point 1 restarts at station 0. If
                                        // point 1 is a break, point 2 restarts at station 0. Every
                                        // other point adds its segment length to the running
                                        // station.
                                        if (iPt == 1 && fltPointBefore.IsBreak)
                                        {
                                            oldPointStation = 0;
                                        }
                                        else if (iPt == 2 && fltPointBefore.IsBreak)
                                        {
                                            oldPointStation = 0;
                                        }

                                        else
                                        {
                                            oldPointStation = oldPointStation + distanceHere;
                                        }
                                        // Rounding to 8 decimals makes two points at the same plan
                                        // position give exactly equal keys.
                                        oldPointStation = Math.Round(oldPointStation, 8);
                                    }

                                    bool catchException = false;
                                    try
                                    {
                                        // A break on point 0 or point 1 is not stored; from point
                                        // 2 on, every point is stored with its break flag.
                                        if (iPt == 0 || iPt == 1)
                                        {
                                            if (pointIsBreak)
                                            {
                                                // in strict first point. dont accept that to be a break.
                                            }
                                            else
                                            {
                                                profile.Add(oldPointStation, point3d.Z);

                                                // x und y vertauscht !!!
                                                double[] point2d = { point3d.Y, point3d.X };
                                                list2D.Add(oldPointStation, point2d);

                                                isBreak.Add(oldPointStation, pointIsBreak);
                                            }
                                        }
                                        else
                                        {
                                            profile.Add(oldPointStation, point3d.Z);

                                            // x und y vertauscht !!!
                                            double[] point2d = { point3d.Y, point3d.X };
                                            list2D.Add(oldPointStation, point2d);

                                            isBreak.Add(oldPointStation, pointIsBreak);
                                        }


                                    }
                                    catch (System.Exception)
                                    {
                                        catchException = true;
                                    }
                                    if ((iPt > 0) && !catchException)
                                    {
                                        Autodesk.Civil.DatabaseServices.FeatureLinePoint fltPointBefore = featureLine.FeatureLinePoints[iPt - 1];

                                        // A segment that starts at a break point is not counted,
                                        // so the length sums only segments that begin at non-break
                                        // vertices.
                                        if (!fltPointBefore.IsBreak)
                                        {
                                            Point3d point3dBefore = fltPointBefore.XYZ;
                                            // distnace is simply calculated in X,Y - plane
                                            double distanceHere = Math.Sqrt(Math.Pow(point3dBefore.X - point3d.X, 2) + Math.Pow(point3dBefore.Y - point3d.Y, 2));
                                            lengthLine = lengthLine + distanceHere;
                                        }
                                    }
                                } // end vertices

                                // now fill datatables
                                object[] row = new object[] { list2D, profile, isBreak, lengthLine };
                                rowArrayLength[1] = lengthLine;
                                tableLength.Rows.Add(rowArrayLength);
                                rowArrayLine[4] = lengthLine;
                                tableLine.Rows.Add(rowArrayLine);
                                tableList2D.Rows.Add(row);
                                
                                countLineDoubles++;
                            }
                        }



                    } // end baseline

                    // A corridor with no usable baseline or feature line gets no summary row.
                    if (aligRefs.Length > 0)
                    {
                        // remove last char " "
                        aligRefs = aligRefs.TrimEnd();


                        // now looking at surfaces referenced by this corridor
                        string surfNames = "";
                        string thisName = "";

                        for (int i=0; i<corridor.CorridorSurfaces.Count;i++)
                        {
                            // find name of surface
                            thisName = corridor.CorridorSurfaces[i].Name;
                            // Spaces in surface names become underscores, because the names are
                            // joined into one space-separated list.
                            thisName = thisName.Replace(" ", "_");
                            surfNames += thisName + " ";
                        }
                        // remove last char " "
                        surfNames = surfNames.TrimEnd();



                        // further values
                        // alignment name
                        rowArray[0] = aligRefs;
                        rowArray[1] = surfNames;

                        table.Rows.Add(rowArray);
                    }
                    
                    // When the progress bar is null, the transaction is committed and the method
                    // returns after the first listed corridor, so later corridors are not read.
                    if (toolStripProgressBar1 != null) 
                        toolStripProgressBar1.Increment(1);
                    else
                    {
                        openTransaction.Commit();
                        return;
                    }
                    corridorCounter++;
                    // The document field is checked again after each corridor, so the loop stops
                    // if it has been cleared in the meantime.
                    if (m_CivilDoc == null)
                        return;
                }
                openTransaction.Commit();
            }  // end transaction
        }
        #endregion

        /// <summary>
        /// Read all roadway profiles and write them to the corresponding
        /// dataset
        /// </summary>
        public void readProfiles()
        {
            // Uses the COM interop document rather than the .NET database, and does nothing when
            // it is not set.
            if (m_oAeccDoc == null)
                return;
            // read profile from alignment 
            // find Alignment within site
            for (int iSite = 0; iSite < m_oAeccDoc.Sites.Count; iSite++)
            {
                // The document field is rechecked before and after each site, so the walk stops as
                // soon as it becomes null.
                if (m_oAeccDoc == null)
                    return;
                IAeccSite oSite = m_oAeccDoc.Sites.Item(iSite);

                if (oSite != null)
                {
                    for (int iAlig = 0; iAlig < oSite.Alignments.Count; iAlig++)
                    {
                        IAeccAlignment oAlig = oSite.Alignments.Item(iAlig);
                        // Every alignment in the site is passed to readProfile with the flag set
                        // to true, in site order and then item order.
                        readProfile(oAlig, true);
                    }
                }
                if (m_oAeccDoc == null)
                    return;
            }
            // alignments without site
            if (m_oAeccDoc == null)
                return;
            // Alignments that belong to no site are read after all site alignments, in the same
            // way and with the same flag.
            for (int iA = 0; iA < m_oAeccDoc.AlignmentsSiteless.Count; iA++)
            {
                if (m_oAeccDoc == null)
                    return;
                IAeccAlignment oAlig = m_oAeccDoc.AlignmentsSiteless.Item(iA);
                readProfile(oAlig, true);
                if (m_oAeccDoc == null)
                    return;
            }
        }
    }
}
